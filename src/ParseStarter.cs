/*
 * Selects one of three inspector-set configurations by typeUsers: users, publishers or developers.
 * It copies that configuration's Parse application ID and .NET key into the Parse initializer. It
 * also copies the all-game flag and starting coins into the manager.
 */
using UnityEngine;
using Parse;

public class ParseStarter : MonoBehaviour {
	public ParseInitializeBehaviour parseInit;
	public ParseManager parseManager;
	public enum TYPE_USER{USERS, PUBLISHERS, DEVELOPERS};
	public TYPE_USER typeUsers;
	
	public bool usersAllGame;
	public int usersStartCoins;
	
	public bool publishersAllGame;
	public int publishersCoins;
		
	public bool developersAllGame;
	public int developersCoins;
		
	public string usersAppId;
	public string usersDotNet;
	
	public string publishersAppId;
	public string publishersDotNet;
	
	public string developersAppId;
	public string developersDotNet;
	
	/// <summary>
	/// Running in Awake means these values are in place before any Start method in the scene runs.
	/// </summary>
	void Awake(){
		switch(typeUsers){
			case TYPE_USER.USERS:
				parseInit.applicationID = usersAppId;
				parseInit.dotnetKey = usersDotNet;
				parseManager.allGame = usersAllGame;
				parseManager.startCoins = usersStartCoins;
				break;
			case TYPE_USER.DEVELOPERS:
				parseInit.applicationID = developersAppId;
				parseInit.dotnetKey = developersDotNet; 
				parseManager.allGame = developersAllGame;
				parseManager.startCoins = developersCoins;
				break;
			case TYPE_USER.PUBLISHERS:
				parseInit.applicationID = publishersAppId;
				parseInit.dotnetKey = publishersDotNet;	
				parseManager.allGame = publishersAllGame;
				parseManager.startCoins = publishersCoins;
				break;
		}
			
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
