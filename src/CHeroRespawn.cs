/*
 * Unity component that only stores a game mode and a level, with no behaviour.
 */
using UnityEngine;

public class CHeroRespawn : MonoBehaviour{
	public CGameManager.MODES mode;
	public CGameManager.LEVELS level;

}
