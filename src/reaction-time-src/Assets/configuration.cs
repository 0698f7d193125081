/*
 * Every frame, hides and locks the cursor, lets keys L, K and J set game speed to 0.2, 1 or 2, and
 * reloads scene 0 on F3 or seven seconds after reset becomes true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class configuration: MonoBehaviour
{
    public bool reset;
    public float t;
    // Use this for initialization
    public virtual void Start ()
    {
    }
	
	// Update is called once per frame
	public virtual void Update ()
    {

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        if ( Input.GetKeyDown ( "l" ) )
        {
            Time.timeScale = 0.2f;
        }
        if ( Input.GetKeyDown ( "k" ) )
        {
            Time.timeScale = 1;
        }
        if ( Input.GetKeyDown ( "j" ) )
        {
            Time.timeScale = 2;
        }
        if ( Input.GetKeyDown ( KeyCode.F3 ) )
        {
            SceneManager.LoadScene(0);
        }
        if ( reset == true )
        {
            // Time.deltaTime is scaled, so at speed 0.2 the seven-second wait lasts 35 real
            // seconds.
            t += Time.deltaTime;
            if ( t > 7 )
            {
                SceneManager.LoadScene ( 0 );
            }
        }
    }
}
