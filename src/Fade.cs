using UnityEngine;

// A black screen over the scene: FadeOut darkens it, FadeIn clears it, FadeInScene opens a scene from
// black. It tweens the alpha of the widget on its object.
public class Fade : MonoBehaviour
{
	public float fDuration = 0.5f;

	public void FadeOut()
	{
		TweenAlpha.Begin(gameObject, fDuration, 1f);
	}

	public void FadeIn()
	{
		TweenAlpha.Begin(gameObject, fDuration, 0f);
	}

	public void FadeInScene()
	{
		GetComponent<UIWidget>().alpha = 1f;
		FadeIn();
	}
}
