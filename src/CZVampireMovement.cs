/*
 * Plays a vampire idle routine, one of eleven scripted animations at a time. Each animation is a
 * coroutine that shows the model, plays its clips with optional smoke bursts, then stops and hides
 * it. Between routines, Update waits ten seconds unless a routine is queued, then picks a random
 * routine from 1 to 10 that differs from the last one. The coroutines talk to Update only through
 * playingAnim, nextAnimation and lastAnimation. Each sets playingAnim while running, clears or
 * queues nextAnimation, and records its own number in lastAnimation.
 */
using UnityEngine;
using System.Collections;

public class CZVampireMovement : MonoBehaviour {
    Animation animation;
    /// <summary>
    /// The highest routine number. Random.Range with an int upper bound excludes that bound, so the
    /// code adds 1 wherever this is used.
    /// </summary>
    const int maxAnimation = 10;
    /// <summary>
    /// A value of -1 means nothing is queued, or nothing has been played yet.
    /// </summary>
    int nextAnimation, lastAnimation;
    bool playingAnim;
    Renderer vampRenderer;

    /// <summary>
    /// Needs at least eight entries, because the routines use indices 0 to 7.
    /// </summary>
    public Transform[] smokePos;
    public GameObject smoke;

    float currentTime;
    void Awake()
    {
        animation = gameObject.transform.GetComponent<Animation>();
        nextAnimation = -1;
        lastAnimation = -1;
        vampRenderer = transform.FindChild("CH_ZVampire_Wii").renderer;
    }

    void Start()
    {
        playingAnim = false;
        currentTime = 10.0f;
        // Replaces the prefab reference with a single scene instance that every smoke burst
        // reuses.
        smoke = (GameObject)Instantiate(smoke);
        smoke.SetActive(false);
        // This first pick can be 0, Intro, which Update itself never picks.
        AnimationsPlay(Random.Range(0, maxAnimation + 1));
    }

    void Update()
    {
        if (!playingAnim)
        {
            // The ten-second pause is skipped when a routine is queued; ToSleep queues Intro, so
            // Intro follows it at once.
            if (currentTime > 0.0f && nextAnimation == -1)
            {
                currentTime -= Time.deltaTime;
            }
            else
            {
                if (nextAnimation == -1)
                {
                    // Rerolls until the pick differs from lastAnimation. After Intro,
                    // lastAnimation is 0, which a roll of 1 to 10 never matches, so the first pick
                    // stands.
                    do
                    {
                        nextAnimation = Random.Range(1, maxAnimation + 1);
                    }
                    while (nextAnimation == lastAnimation);
                }
                AnimationsPlay(nextAnimation);
                // This reset sets the pause that begins once the new routine clears playingAnim.
                currentTime = 10.0f;
            }
        }
    }

    void AnimationsPlay(int nAnimation)
    {
        // Every routine hides the renderer when it ends, so the model is shown again before each
        // one starts.
        vampRenderer.enabled = true;
        switch (nAnimation)
        {
            case 0:
                StartCoroutine(Intro());
                break;
            case 1:
                StartCoroutine(HidingBehindTree());
                break;
            case 2:
                StartCoroutine(HidingBehindCross());
                break;
            case 3:
                StartCoroutine(HidingBehindTombstone());
                break;
            case 4:
                StartCoroutine(HeatingHands());
                break;
            case 5:
                StartCoroutine(RestOnFence());
                break;
            case 6:
                StartCoroutine(HangingFromTree());
                break;
            case 7:
                StartCoroutine(Dance());
                break;
            case 8:
                StartCoroutine(GrassNap());
                break;
            case 9:
                StartCoroutine(ToSleep());
                break;
            case 10:
                StartCoroutine(WatchingTrapArm());
                break;
            default:
                ToSleep();
                break;
        }
    }

    public void playAnimation(string anim, bool loop = false, float speed = 1.0f, float fAnimationTime = 0)
    {
		// Wrap mode, speed and start time are set on the state after the cross-fade begins. An
		// fAnimationTime of 0 plays the clip from its first frame.
		animation.CrossFade( anim, 0.2f );

        if (loop)
        {
            animation[anim].wrapMode = WrapMode.Loop;
        }
        else
        {
            animation[anim].wrapMode = WrapMode.Once;
        }

        animation[anim].speed = speed;
        animation[anim].time = fAnimationTime;
    }

    void SetNextAnimation(int next)
    {
        nextAnimation = next;
    }

    void SetLastAnimation(int last)
    {
        lastAnimation = last;
    }

    float getRandomAnimationTime()
    {
        // How long the looped routines hold their loop: any time from 10 to 20 seconds.
        return Random.Range(10.0f, 20.0f);
    }

    IEnumerator Intro()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(0);
        // The looping nap is held for a random time, then the WakingUp clip plays once through.
        playAnimation("PantheonNap", true);
        yield return new WaitForSeconds(getRandomAnimationTime());
        playAnimation("WakingUp");
        yield return new WaitForSeconds(animation["WakingUp"].length);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator HidingBehindTree()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(1);
        playAnimation("HidingBehindTree");
        yield return new WaitForSeconds(animation["HidingBehindTree"].length);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator HidingBehindCross()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(2);
        playAnimation("HidingBehindCross");
        yield return new WaitForSeconds(animation["HidingBehindCross"].length);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator HidingBehindTombstone()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(3);
        playAnimation("HidingBehindTombstone");
        yield return new WaitForSeconds(animation["HidingBehindTombstone"].length);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator WatchingTrapArm()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(10);
        // Smoke bursts at the same point when the looped clip starts and again after it stops.
        CUtil.playParticles(smoke, smokePos[0].position);
        playAnimation("WatchingTrapArm", true);
        yield return new WaitForSeconds(getRandomAnimationTime());
        animation.Stop();
        CUtil.playParticles(smoke, smokePos[0].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator HeatingHands()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(4);
        CUtil.playParticles(smoke, smokePos[1].position);
        playAnimation("HeatingHands");
        yield return new WaitForSeconds(animation["HeatingHands"].length);
        CUtil.playParticles(smoke, smokePos[1].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator RestOnFence()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(5);
        CUtil.playParticles(smoke, smokePos[2].position);
        playAnimation("RestOnFence", true);
        yield return new WaitForSeconds(getRandomAnimationTime());
        playAnimation("FenceToFlower");
        yield return new WaitForSeconds(animation["FenceToFlower"].length);
        // Ends with smoke at a different point from the one used at the start: index 3 instead of
        // 2.
        CUtil.playParticles(smoke, smokePos[3].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator HangingFromTree()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(6);
        CUtil.playParticles(smoke, smokePos[4].position);
        playAnimation("HangingFromTree", true);
        yield return new WaitForSeconds(getRandomAnimationTime());
        CUtil.playParticles(smoke, smokePos[4].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator Dance()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(7);
        CUtil.playParticles(smoke, smokePos[5].position);
        playAnimation("Dance");
        yield return new WaitForSeconds(animation["Dance"].length);
        CUtil.playParticles(smoke, smokePos[5].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator GrassNap()
    {
        playingAnim = true;
        SetNextAnimation(-1);
        SetLastAnimation(8);
        CUtil.playParticles(smoke, smokePos[6].position);
        playAnimation("GrassNap", true);
        yield return new WaitForSeconds(getRandomAnimationTime());
        animation.Stop();
        CUtil.playParticles(smoke, smokePos[6].position);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }

    IEnumerator ToSleep()
    {
        playingAnim = true;
        // Queues 0, Intro, so Update plays it straight after this routine with no ten-second wait.
        SetNextAnimation(0);
        SetLastAnimation(9);
        CUtil.playParticles(smoke, smokePos[7].position);
        playAnimation("ToSleep");
        yield return new WaitForSeconds(animation["ToSleep"].length);
        animation.Stop();
        vampRenderer.enabled = false;
        playingAnim = false;
    }
}
