using UnityEngine; 
using System.Collections;

public class Loading : MonoBehaviour
{
	//progressbar to show the progression
	public UIProgressBar ProgressBar;
    //instance of AsyncOperation : Asynchronous Loading
	private AsyncOperation async = null;
	private static string Level;

    //coroutine from the unity API that IEnumerators enable to run
	IEnumerator Start()
	{
        //ThreadPriority set to low to let the game run smoothly
		Application.backgroundLoadingPriority = ThreadPriority.Low;
        //begins the async Operation 
		async = Application.LoadLevelAsync(Level);
        //wait until the async operation is finished before running the main thread logic
		yield return async;
	}

	//update
	void Update() {
        //keep track of the async operation
		ProgressBar.value = async.progress;
	}

    //LoadLevel function to launch the given level
    //always called before load level to start the loading precedure
	public static void LoadLevel(string LevelToLoad) {
		Level = LevelToLoad;
		Application.LoadLevel("Loading");
	}
}
