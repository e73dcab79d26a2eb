using UnityEngine;

public class Login : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LoginAccept() {
        if (ParseManager.Instance != null) ParseManager.Instance.loadLevel("menu2");
        else Loading.LoadLevel("menu2");
    }
}
