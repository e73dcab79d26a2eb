/*
 * Makes a decoration see-through while an object tagged "hero" is inside its trigger, then
 * restores it when the hero leaves. Start finds the normal and ruined models among the parent's
 * children and clones the alpha materials. The trigger callbacks swap in the alpha materials and
 * set bInside. Update then fades "_Opacity" toward AlphaValue, or back to 1. Once the fade-out
 * finishes, it swaps the normal materials back in.
 */
using UnityEngine;

public class CAlphaMaterialDecoration : MonoBehaviour 
{
	public Material []	MaterialNormal;
	public Material []	MaterialAlpha;
	
	public float		AlphaValue = 0.4f;
	private float		fAlpha;
	
	private Transform	NormalChild;
	private Transform	RuinedChild;
	
	public bool	bInside{get;set;}
	
	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < this.transform.parent.childCount; i++)
		{
			Transform child = transform.parent.GetChild(i);
			
			if(child.CompareTag("decoration") && child.renderer)
				NormalChild = child;
			
			
			if(child.CompareTag("decorationRuin") && child.renderer)
				RuinedChild = child;
			
		}
		for(int i = 0; i < NormalChild.renderer.materials.Length; i++)
		{
			// Each alpha material is cloned so that opacity changes made here affect only this
			// decoration's copy, not the shared asset.
			MaterialAlpha[i] = (Material)Instantiate(MaterialAlpha[i]);
		}
		SetMaterial(MaterialNormal);
		
		fAlpha = 1.0f;
	}
	// Update is called once per frame
	void Update () 
	{
		// The fade runs at 4 units per second, so going from 1.0 to the default 0.4 takes 0.15 s.
		if(bInside)
		{
			if(fAlpha > AlphaValue)
			{
				fAlpha -= Time.deltaTime * 4.0f;
				if(fAlpha < AlphaValue)
					fAlpha = AlphaValue;
				
				SetProperty("_Opacity", fAlpha);
			}
		}
		else if(fAlpha < 1.0f)
		{
			fAlpha += Time.deltaTime * 4.0f;
			SetProperty("_Opacity", fAlpha);
			if(fAlpha >= 1.0f)
			{
				fAlpha = 1.0f;
				// The alpha materials stay on until opacity is back at 1, so the return fade is
				// visible before the swap.
				SetMaterial(MaterialNormal);
			}
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag("hero"))
		{
			bInside = true;
			SetMaterial(MaterialAlpha);
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.CompareTag("hero"))
			bInside = false;

	}
	void SetMaterial( Material [] Mat ) 
	{
		NormalChild.renderer.materials = Mat;
		// The ruined model takes only the first material of the set.
		RuinedChild.renderer.material = Mat[0];
	}
	
	void SetProperty(string Property, float value)
	{
		for(int i = 0; i < NormalChild.renderer.materials.Length; i++)
		{
			NormalChild.renderer.materials[i].SetFloat(Property, (float)value);
		}
		RuinedChild.renderer.material.SetFloat(Property, (float)value);
		
	}
}
