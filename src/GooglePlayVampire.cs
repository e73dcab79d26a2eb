/*
 * Static helpers around the Google Play plugin's connection and manager singletons. They connect,
 * submit a world's best score, open the leaderboard UI, request top scores, and read the top and
 * player scores. Only world 1 maps to a leaderboard ID, so for worlds 2 and 3 submissions do
 * nothing and reads return 0. Every call that reaches the manager first checks
 * GooglePlayConnection.CheckState and does nothing, or returns 0, when the check fails.
 */
using UnityEngine;

public class GooglePlayVampire : MonoBehaviour 
{	
    #region Leaderboards ID's
	private const string LEADERBOARD_SURV_WORLD1 = "YOUR_LEADERBOARD_ID";
	private const string LEADERBOARD_SURV_WORLD2 = "RELLENAR CON EL ID DEL MUNDO 2";
	private const string LEADERBOARD_SURV_WORLD3 = "RELLENAR CON EL ID DEL MUNDO 3";
	#endregion
	
	#region variables privadas
    private static bool _bCreated;
	#endregion

    #region eventos principales
    void Awake()
    {
        // The first instance is kept across scene loads; any later copy, such as one in a reloaded
        // scene, destroys itself.
        if (_bCreated == true) { Destroy(gameObject); }
        else
        {
            DontDestroyOnLoad(gameObject);
            _bCreated = true;
        }
    }
    void Start() { }

	#endregion

    #region metodos publicos estaticos
    /// <summary>
    /// Connects only when the plugin is not yet initialized, then submits the current world's max
    /// points. gestionMarcadores skips that submission unless the state check passes.
    /// </summary>
    public static void conectar()
    {
        // Play Connection
        if (!SA_Singleton<GooglePlayConnection>.instance.isInitialized)
            SA_Singleton<GooglePlayConnection>.instance.connect();
		
		// Imprimimos la puntuacion maxima, por si fuera necesario.
		gestionMarcadores(CProfile.Instance.getMaxPoints(CProfile.Instance.getCurrentWorld()), CProfile.Instance.getCurrentWorld());
    }

    public static void abrirPuntuaciones()
    {
		if(GooglePlayConnection.CheckState() == true)
		{
			// Imprimimos la puntuacion maxima, por si fuera necesario.
			gestionMarcadores(CProfile.Instance.getMaxPoints(CProfile.Instance.getCurrentWorld()), CProfile.Instance.getCurrentWorld());
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
		}
    }
	
	public static void gestionMarcadores(int puntuacion, int mundo)
	{
		if(GooglePlayConnection.CheckState() == true)
		{
			switch(mundo)
			{
				case(1):
				SA_Singleton<GooglePlayManager>.instance.submitScoreById( LEADERBOARD_SURV_WORLD1, puntuacion );
				break;
				
				case(2):
				break;
				
				case(3):
				break;
			}
		}
	}

    public static void updateLeaderBoards()
    {
		if(GooglePlayConnection.CheckState() == true)
		{
   	 		// Requests just the single top all-time global entry of the world 1 board.
   	 		SA_Singleton<GooglePlayManager>.instance.loadTopScores(LEADERBOARD_SURV_WORLD1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
		}
    }

    /// <summary>
    /// Reads the rank 1 all-time global score from the board the manager already holds. Returns 0
    /// when not connected, for any world other than 1, or when the board or score is missing.
    /// </summary>
    public static int getHighestScore(int world)
    {
        int nRes = 0;
        GPLeaderBoard gpLeaderBoard = null;
        GPScore gpScoreTemp = null;

        if (GooglePlayConnection.CheckState() == true)
        {
            switch (world)
            {
                case (1):
                    gpLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_SURV_WORLD1);
                    break;

                case (2):
                    break;

                case (3):
                    break;
            }

            if (gpLeaderBoard != null)
            {
                gpScoreTemp = gpLeaderBoard.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
                if (gpScoreTemp != null)
                {
                    nRes = (int)gpScoreTemp.score;
                }
            }
        }

        return nRes;
    }

    /// <summary>
    /// Same as getHighestScore, but reads the current player's own all-time global score.
    /// </summary>
    public static int getScorePlayer(int world)
    {
        int nRes = 0;
        GPLeaderBoard gpLeaderBoard = null;
        GPScore gpScoreTemp = null;

        if(GooglePlayConnection.CheckState() == true)
		{
			switch(world)
			{
				case(1):
				gpLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_SURV_WORLD1);
				break;
				
				case(2):
				break;
				
				case(3):
				break;
			}
		
            if (gpLeaderBoard != null)
            {
				gpScoreTemp = gpLeaderBoard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
				if(gpScoreTemp != null)
				{
					nRes = (int)gpScoreTemp.score;
				}
            }
        }

        return nRes;
    }
	#endregion
}
