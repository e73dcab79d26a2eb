using UnityEngine;

public class Login : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LoginAccept() {
        Loading.LoadLevel("menu2");
    }
}
