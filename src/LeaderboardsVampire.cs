/*
 * A thin front for GooglePlayVampire: each method forwards its call unchanged. Awake keeps one
 * instance alive across scene loads, using its own static flag.
 */
using UnityEngine;

public class LeaderboardsVampire : MonoBehaviour 
{
	#region variables privadas
    private static bool _bCreated;
	#endregion

   #region eventos principales
    void Awake()
    {
        if (_bCreated == true) { Destroy(gameObject); }
        else
        {
            DontDestroyOnLoad(gameObject);
            _bCreated = true;
        }
    }
    
    #endregion

    #region metodos publicos estaticos
    public static void conectar()
    {
        GooglePlayVampire.conectar();
    }

    /// <summary>
    /// Unlike the other methods this is an instance method, so callers need a reference to the
    /// component.
    /// </summary>
    public void abrirPuntuaciones()
    {
        GooglePlayVampire.abrirPuntuaciones();
    }
	
	public static void gestionMarcadores(int puntuacion, int mundo)
	{
    	GooglePlayVampire.gestionMarcadores(puntuacion, mundo);
	}

    public static int getHighestScore(int world)
    {
        return GooglePlayVampire.getHighestScore(world);
    }

    /// <summary>
    /// Forwards to getScorePlayer, which returns the player's own score rather than the top one.
    /// </summary>
    public static int getPlayerHighestScore(int world)
    {
        return GooglePlayVampire.getScorePlayer(world);
    }

    public static void updateLeaderboards()
    {
        GooglePlayVampire.updateLeaderBoards();
    }
	#endregion
}
