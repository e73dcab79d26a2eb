using UnityEngine;

// Goes on the gnomes, which pick up the crystals they run into before the hero can.
public class CEnemyFinder : MonoBehaviour
{
	private int _iCrystals;

	public void addCrystals()
	{
		_iCrystals++;
	}
}
