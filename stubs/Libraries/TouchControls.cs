// Stand-in for the touch-stick asset (global namespace): a stick reads the Input stand-in's axes that it is
// mapped to, counts as pressed while they are held, and gives nothing while disabled or blocked on an axis.
using UnityEngine;

public abstract class TouchableControl : MonoBehaviour
{
    public void Enable() { enabled = true; }
    public void Disable() { enabled = false; }
}

public class TouchStick : TouchableControl
{
    public string axisHorzName = "Horizontal";
    public string axisVertName = "Vertical";
    public bool disableX;
    public bool disableY;

    public bool Pressed() { return enabled && (Input.GetAxisRaw(axisHorzName) != 0f || Input.GetAxisRaw(axisVertName) != 0f); }

    internal bool Maps(string axis, out float value)
    {
        value = 0f;
        if (axis == axisHorzName) { if (enabled && !disableX) value = Input.GetAxis(axis); return true; }
        if (axis == axisVertName) { if (enabled && !disableY) value = Input.GetAxis(axis); return true; }
        return false;
    }
}

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks = new TouchStick[0];
}

public static class CFInput
{
    // The stick mapped to the axis answers for it; other axes come from the Input stand-in.
    public static float GetAxis(string axisName)
    {
        foreach (TouchController tc in (TouchController[])Object.FindObjectsOfType(typeof(TouchController)))
            foreach (TouchStick s in tc.sticks)
            {
                float v;
                if (s != null && s.Maps(axisName, out v)) return v;
            }
        return Input.GetAxis(axisName);
    }
}
