/*
 * Shop panel that holds one quantity label per purchasable power-up type. Each time it is enabled,
 * it asks the power-up manager's slot interface to refresh the counts. It never writes these
 * labels itself: slot components reach this panel through the manager's shop reference and write
 * their own counts into the matching label.
 */
using UnityEngine;

public class ShopPowerUps : MonoBehaviour {
	
	//Power up manager
	private SlotsPowerUps powerUpInterface;
	private CPowerUpManager _hPowerUpManager;
	
	//weapons
	public UILabel killerQuantity;
	public UILabel bombQuantity;
	
	//Power ups
	public UILabel clockQuantity;
	public UILabel speedQuantity;
	public UILabel heartQuantity;
	public UILabel heart2Quantity;
	
	//Coins
	public UILabel fluteQuantity;
	public UILabel growdownQuantity;
	public UILabel growupQuantity;
	public UILabel meatQuantity;
	
	//Jump
	public UILabel energyQuantity;
	
	//Rune
	public UILabel runefireQuantity;
	public UILabel runeiceQuantity;
	
	//Dynamite
	public UILabel dynamiteQuantity;
	public UILabel dynamite2Quantity;
	
	//Shield
	public UILabel shield1Quantity;
	
	void Awake()
	{
		_hPowerUpManager = CGameManager.instancePowerUpManager();
		powerUpInterface = _hPowerUpManager.powerUpInterface;
	}
	
	public void refreshQuantity()
	{
		
		powerUpInterface.refreshQuantity();
	}
	
	void OnEnable()
	{
		// Fetches the manager again only if the stored reference is still null, so the refresh
		// below has an interface to call.
		if(_hPowerUpManager == null)
		{
			_hPowerUpManager = CGameManager.instancePowerUpManager();
			powerUpInterface = _hPowerUpManager.powerUpInterface;
		}
		
		refreshQuantity();
		
	}
	
	void Update()
	{
		
	}
}
