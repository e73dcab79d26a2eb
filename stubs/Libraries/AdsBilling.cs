// Stand-ins for the ad and billing services: Unity Ads (UnityEngine.Advertisements), the game's ad wrappers
// GMA_Ads and Unity_Ads, and its store wrappers GenericBilling and DataBilling. No ad grants anything and the
// store answers every purchase and restore as unpaid, so nothing is granted.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string appId, bool testMode) { isInitialized = true; }
    }
}

public class GMA_Ads : MonoBehaviour
{
    public bool BannerShown { get; private set; }
    public void showBanner() { BannerShown = true; }
    public void stopBanner() { BannerShown = false; }
    public void createInterstitial() { }
}

public static class Unity_Ads
{
    public static void showVideo() { Debug.Log("Unity Ads: no video available"); }
    // A rewarded video that never plays, so no coins come of it.
    public static void showVideoCoins() { Debug.Log("Unity Ads: no video available, no reward"); }
}

public class GenericBilling : MonoBehaviour
{
    public static readonly List<string> Requests = new List<string>();
    static GenericBilling() { Engine.Resetting += Requests.Clear; }
    public static void Init() { }

    static void Refuse(string product)
    {
        Requests.Add(product);
        Debug.Log("Store: purchase of " + product + " not paid");
    }

    public void purchase_lives1() { Refuse("lives1"); }
    public void purchase_lives2() { Refuse("lives2"); }
    public void purchase_lives3() { Refuse("lives3"); }
    public void purchase_lives4() { Refuse("lives4"); }
    public void purchase_lives5() { Refuse("lives5"); }
    public void purchase_lives6() { Refuse("lives6"); }
    public void purchase_ammo1() { Refuse("ammo1"); }
    public void purchase_ammo2() { Refuse("ammo2"); }
    public void purchase_ammo3() { Refuse("ammo3"); }
    public void purchase_ammo4() { Refuse("ammo4"); }
    public void purchase_ammo5() { Refuse("ammo5"); }
    public void purchase_ammo6() { Refuse("ammo6"); }
    public void purchase_lyda() { Refuse("lyda"); }
    public void purchase_FullGame() { Refuse("fullgame"); }
    public void restore_purchases() { Refuse("restore"); }
}

public static class DataBilling
{
    public static bool IsLydaPurchased { get { return false; } }
}
