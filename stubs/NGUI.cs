// Stand-in for the NGUI asset (global namespace): widgets keep their text, sprite, colour, alpha and size,
// tweens move their value to the target over their duration, and NGUITools adds and destroys children. It
// draws nothing; members are the ones the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        // Only records the targets and offsets. The real SetAnchor also resets and updates the
        // anchors, so the rect moves and resizes to them at once.
        leftAnchor.Set(0f, left); rightAnchor.Set(1f, right); bottomAnchor.Set(0f, bottom); topAnchor.Set(1f, top);
    }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    /// <summary>
    /// Takes any value, zero or negative included. The real width and height setters keep the size
    /// at least the widget's minimum.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    // The art is blank, so there is no native size to snap to: the size stays as set.
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] UIAtlas mAtlas;
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
}

// Clicks go through only while the button and its collider are enabled, as in NGUI.
public class UIButton : UIButtonColor
{
    [SerializeField] string mNormalSprite = "";

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            GameObject target = tweenTarget != null ? tweenTarget : gameObject;
            UISprite sprite = target.GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        // Only switches the collider, or the component when there is none. The real setter also
        // puts the button into its normal or disabled colour state.
        set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] protected float mValue = 1f;
    public UIWidget foregroundWidget;
    /// <summary>
    /// Only stores the clamped value. The real bar also updates its foreground and fires its
    /// onChange delegates when the value changes.
    /// </summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    [SerializeField] float mSize = 1f;
    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;
}

public class UICamera : MonoBehaviour
{
    public static UICamera FindCameraForLayer(int layer)
    {
        Camera cam = NGUITools.FindCameraForLayer(layer);
        return cam != null ? cam.GetComponent<UICamera>() : null;
    }
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        Camera any = null;
        foreach (Camera c in (Camera[])Object.FindObjectsOfType(typeof(Camera)))
        {
            if ((c.cullingMask & (1 << layer)) == 0) continue;
            if (c.GetComponent<UICamera>() != null) return c;
            if (any == null) any = c;
        }
        return any;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        // A Transform passed here goes to Object.Destroy as it is. The real NGUITools.Destroy
        // swaps a Transform for its GameObject first and destroys that.
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}

// The tweens run on real time, as NGUI's do by default, and switch themselves off when they arrive.
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    float mFactor;
    float mAmountPerDelta = 1f;
    float mDelayLeft;

    public float amountPerDelta
    {
        get
        {
            float d = duration > 0f ? 1f / duration : 1000f;
            if (Mathf.Abs(mAmountPerDelta) != d) mAmountPerDelta = mAmountPerDelta < 0 ? -d : d;
            return mAmountPerDelta;
        }
    }

    void Start() { mDelayLeft = delay; }

    void Update()
    {
        if (mDelayLeft > 0f) { mDelayLeft -= ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; return; }
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -mAmountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            // Switches off without calling anything. The real tweener also fires its onFinished
            // delegates when a Once tween ends.
            enabled = false;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta) * (forward ? 1f : -1f);
        mDelayLeft = delay;
        enabled = true;
        Update();
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.style = Style.Once;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.mDelayLeft = comp.delay;
        comp.enabled = true;
        return comp;
    }

    protected void Finish(float duration)
    {
        if (duration <= 0f) { Sample(1f, true); enabled = false; }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }
    protected override void OnUpdate(float f, bool finished) { value = Mathf.Lerp(from, to, f); }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        t.from = t.value; t.to = alpha;
        t.Finish(duration);
        return t;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }
    protected override void OnUpdate(float f, bool finished) { value = Color.Lerp(from, to, f); }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor t = Begin<TweenColor>(go, duration);
        t.from = t.value; t.to = color;
        t.Finish(duration);
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = t.value; t.to = pos;
        t.Finish(duration);
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = t.value; t.to = scale;
        t.Finish(duration);
        return t;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override void OnUpdate(float f, bool finished)
    {
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
    }
}

public class TweenTransform : UITweener
{
    public Transform from, to;
    Vector3 mPos, mScale;
    Quaternion mRot;
    protected override void OnUpdate(float f, bool finished)
    {
        if (to == null) return;
        Vector3 p = from != null ? from.position : mPos;
        Quaternion r = from != null ? from.rotation : mRot;
        Vector3 s = from != null ? from.localScale : mScale;
        transform.position = p * (1f - f) + to.position * f;
        transform.rotation = Quaternion.Slerp(r, to.rotation, f);
        transform.localScale = s * (1f - f) + to.localScale * f;
    }
    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform t = Begin<TweenTransform>(go, duration);
        t.mPos = go.transform.position; t.mRot = go.transform.rotation; t.mScale = go.transform.localScale;
        t.from = from; t.to = to;
        t.Finish(duration);
        return t;
    }
}

// NGUI's "Add Unit HUD" example: a HUD element that follows its target.
public class UnitHUD : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0f, 2f, 0f);
    void LateUpdate()
    {
        if (target == null) return;
        Camera cam = Camera.main;
        if (cam != null) transform.localPosition = cam.WorldToScreenPoint(target.position + offset);
    }
}
