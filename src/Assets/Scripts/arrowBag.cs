/*
 * Mirrors Inventory's arrow count on 16 child arrow models. moreArrow and lessArrow are one-shot
 * flags consumed here, each changing arrowAmmo by one and showing or hiding the model at that
 * index; F10 fills to 16.
 */
using System;
using UnityEngine;

[Serializable]
public class arrowBag : MonoBehaviour
{
	public Inventory invScript;
	public GameObject[] arrowsGO;
	
	public virtual void Start()
	{
		invScript = GetComponentInParent<Inventory>();
		arrowsGO = new GameObject[16];
		for(int i = 0; i < 16; i++)
			arrowsGO[i] = transform.Find("Arrow bag/Arrow" + (i+1)).gameObject;
	}

	public virtual void Update()
	{
		//F10 Key(ALL ARROWS)
		if(Input.GetKeyDown(KeyCode.F10))
		{
			invScript.arrowAmmo = 16;
			for(int i = 0; i < 16; i++)
				arrowsGO[i].SetActive(true);
		}
		
		if(invScript.moreArrow)
		{
			invScript.arrowAmmo += 1;
			// Ammo n shows model n-1, so going from 3 to 4 activates arrowsGO[3].
			arrowsGO[invScript.arrowAmmo-1].SetActive(true);
			
			invScript.moreArrow = false;
		}
		
		if(invScript.lessArrow)
		{
			invScript.arrowAmmo -= 1;
			arrowsGO[invScript.arrowAmmo].SetActive(false);
			
			invScript.lessArrow = false;
		}
	}
}
