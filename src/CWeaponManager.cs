using UnityEngine;

// Holds the hero's weapons, one per bullet type (CWeapon.WEAPON_TYPE), the blasts and the shields, and
// pauses what flies or guards: bullets, bones, tree shots, shields and stream weapons.
public class CWeaponManager : MonoBehaviour
{
	public int maxLevel = 10;
	public GameObject[] goWeapons;
	public GameObject[] goBlasts;
	public GameObject[] goShields;

	void Awake()
	{
		// The level manager reads every weapon's bullet type in its Start, so they start here.
		foreach (GameObject goWeapon in goWeapons)
		{
			goWeapon.GetComponent<CWeapon>().start();
		}
	}

	public CWeapon getWeapon(int i)
	{
		if (i < 0 || i >= goWeapons.Length) return null;
		return goWeapons[i].GetComponent<CWeapon>();
	}

	public void pause()
	{
		setPause(true);
	}

	public void resume()
	{
		setPause(false);
	}

	private void setPause(bool bPause)
	{
		Bullet.bPause = bPause;
		CShield.bPause = bPause;
		CBulletBone.bPause = bPause;
		CBulletTree.bPause = bPause;
		foreach (CTrigger trigger in FindObjectsOfType(typeof(CTrigger)))
		{
			if (bPause) trigger.pause();
			else trigger.resume();
		}
	}
}
