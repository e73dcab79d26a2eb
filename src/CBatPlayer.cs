/*
 * Picks one of eight head textures from the profile's hero type and colour. It then puts that
 * texture on a bat and removes this component, so it acts once.
 */
using UnityEngine;

public class CBatPlayer : MonoBehaviour
{
	public Texture urielGreen;
	public Texture urielBlue;
	public Texture urielRed;
	public Texture urielYellow;
	
	public Texture lydaGreen;
	public Texture lydaBlue;
	public Texture lydaRed;
	public Texture lydaYellow;
	
	public void changeBatHead (GameObject goProfile, GameObject[] _goBats)
	{
		// Uriel blue is the fallback when the type is neither Uriel nor Lyda.
		Texture textureToSet = urielBlue;
		//HERO TYPES
		if (goProfile.GetComponent<CProfile> ().getType () == CHeroManager.HERO_TYPES.TYPE_URIEL) {
			textureToSet = urielBlue;
			//HERO COLORS
			switch (goProfile.GetComponent<CProfile> ().getColor ()) {
			
			case CHeroManager.HERO_COLORS.COLOR_BLUE:
				textureToSet = urielBlue;
				break;
			case CHeroManager.HERO_COLORS.COLOR_GREEN:
				textureToSet = urielGreen;
				break;
			case CHeroManager.HERO_COLORS.COLOR_RED:
				textureToSet = urielRed;
				break;
			case CHeroManager.HERO_COLORS.COLOR_YELLOW:
				textureToSet = urielYellow;
				break;
			}
		} else if (goProfile.GetComponent<CProfile> ().getType () == CHeroManager.HERO_TYPES.TYPE_LYDA) {
			// A Lyda colour that matches no case keeps Lyda blue.
			textureToSet = lydaBlue;
			//HERO COLORS
			switch (goProfile.GetComponent<CProfile> ().getColor ()) {
			
			case CHeroManager.HERO_COLORS.COLOR_BLUE:
				textureToSet = lydaBlue;
				break;
			case CHeroManager.HERO_COLORS.COLOR_GREEN:
				textureToSet = lydaGreen;
				break;
			case CHeroManager.HERO_COLORS.COLOR_RED:
				textureToSet = lydaRed;
				break;
			case CHeroManager.HERO_COLORS.COLOR_YELLOW:
				textureToSet = lydaYellow;
				break;
			}
		}
		
		// Only the first bat changes. The texture goes into material slot 1 of its last child's
		// renderer, so that child needs at least two materials.
		_goBats [0].transform.GetChild (_goBats [0].transform.childCount - 1).renderer.materials [1].mainTexture = textureToSet;
		// Removes only this component, not its GameObject.
		Destroy (this);
	}
}
