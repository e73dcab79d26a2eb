// The scenes before the menu: the logo (which holds what lives across scenes), the intro movie, the login
// and the loading screen that shows the backend's progress.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static class BootScenes
    {
        public const string First = "Logo";

        public static void Register()
        {
            Engine.RegisterScene("Logo", Logo);
            Engine.RegisterScene("Intro", Intro);
            Engine.RegisterScene("Login", Login);
            Engine.RegisterScene("Loading", Loading);
        }

        static void Logo()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();

            Profile();

            // The backend: the starter writes the keys before the SDK starts, so it comes first.
            ParseStarter starter = Go("ParseStarter").Add<ParseStarter>();
            ParseInitializeBehaviour parseInit = Go("ParseInitialize").Add<ParseInitializeBehaviour>();
            ParseManager parseManager = Go("ParseManager").Tag("parseManager").Add<ParseManager>();
            starter.parseInit = parseInit;
            starter.parseManager = parseManager;
            starter.typeUsers = ParseStarter.TYPE_USER.USERS;
            starter.usersAllGame = false;
            starter.usersStartCoins = 5000;
            starter.usersAppId = "users-application";
            starter.usersDotNet = "users-dotnet-key";
            starter.publishersAllGame = true;
            starter.publishersCoins = 20000;
            starter.publishersAppId = "publishers-application";
            starter.publishersDotNet = "publishers-dotnet-key";
            starter.developersAllGame = true;
            starter.developersCoins = 100000;
            starter.developersAppId = "developers-application";
            starter.developersDotNet = "developers-dotnet-key";

            Go("LivesTimer").Add<LivesTimer>();
            Go("GooglePlayVampire").Add<GooglePlayVampire>();
            Go("LeaderboardsVampire").Add<LeaderboardsVampire>();

            // The logo's clip calls loadNextScene when it ends, as its animation event does.
            GameObject logo = Go("Logo");
            logo.Add<LogoControl>().nextScene = "Intro";
            Animation anim = logo.Anim("LogoIntro", 3f);
            anim.GetClip("LogoIntro").AddEvent(new AnimationEvent { time = 3f, functionName = "loadNextScene" });
            anim.clip = anim.GetClip("LogoIntro");
            anim.playAutomatically = true;
        }

        // The profile that lives across scenes, with its table of hero levels.
        public static CProfile Profile()
        {
            CProfile hProfile = Go("Profile").Add<CProfile>();
            hProfile.configLevel = new CProfile.Levels[20];
            for (int i = 0; i < hProfile.configLevel.Length; i++)
                hProfile.configLevel[i] = new CProfile.Levels { nLevel = i, price = 100 * i, rewardLife = 50, exp = 100 * i };
            hProfile.iCurrentWorld = 1;
            hProfile.iCurrentLevel = 1;
            return hProfile;
        }

        static void Intro()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();
            VideoScene video = Go("Video").Add<VideoScene>();
            video.nextScene = "Login";
            video.loadingObject = Sprite(Go("UI Root"), "Loading", "loading", false).gameObject;
        }

        static void Login()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();
            GameObject root = Go("UI Root");
            Label(root, "LabelTitle", "LOGIN");
            Button(root, "ButtonLogin", "button_login").Add<Login>();
        }

        static void Loading()
        {
            Go("Main Camera").Tag("MainCamera").Add<Camera>();
            GameObject root = Go("UI Root");
            LoadingSceneManager manager = root.Add<LoadingSceneManager>();
            manager.buttonExit = Clip("button_exit");
            GameObject bar = Go("ProgressBar", root);
            manager.progressBar = bar.Add<UIProgressBar>();
            manager.progressBar.foregroundWidget = Sprite(bar, "Foreground", "bar");
        }
    }
}
