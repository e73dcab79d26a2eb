// The scenes outside the game's flow: the fair kiosk's exit and timeout screen, and a first level seen
// through the developers' free camera, screenshot key and overdraw view.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class DevScenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Kiosk", Kiosk);
            Engine.RegisterScene("DevView", DevView);
        }

        static void Kiosk()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();
            GameObject kiosk = Go("Kiosk");
            kiosk.Add<TGSExit>();
            // The fair's closing time, the same day as the logo's.
            TGSTimeout timeout = kiosk.Add<TGSTimeout>();
            timeout.year = 2014;
            timeout.month = 12;
            timeout.day = 1;
            timeout.hour = 12;
        }

        static void DevView()
        {
            LevelScenes.BuildLevel(1, 1);
            GameObject tools = Go("DevTools");
            tools.Add<Camera>();
            tools.Add<FreeCamera>();
            tools.Add<Screenshot>();
            tools.Add<OverdrawView>();
        }
    }
}
