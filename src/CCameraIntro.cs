using UnityEngine;
using System.Collections;

// Camera moves of the level camera. When a survival run ends, the camera stops following the dead hero
// and rises over the arena while the score panel counts.
public class CCameraIntro : MonoBehaviour
{
	public float fGameOverTime = 2f;
	public Vector3 vGameOverRise = new Vector3(0f, 6f, -4f);

	public IEnumerator GameOverSurvival()
	{
		CSinglePlayerCamera follow = GetComponent<CSinglePlayerCamera>();
		if (follow != null) follow.enabled = false;

		Vector3 from = transform.position;
		Vector3 to = from + vGameOverRise;
		float t = 0f;
		while (t < fGameOverTime)
		{
			t += Time.deltaTime;
			transform.position = Vector3.Lerp(from, to, t / fGameOverTime);
			yield return null;
		}
	}
}
