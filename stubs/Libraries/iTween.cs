// Stand-in for the iTween asset (global namespace): Hash builds the argument table and ShakeRotation shakes
// the object's rotation by up to "amount" degrees for "time" seconds, then puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 m_Amount;
    float m_Left;
    Quaternion m_Start;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_Amount = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
        t.m_Left = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        t.m_Start = target.transform.localRotation;
    }

    void Update()
    {
        m_Left -= Time.deltaTime;
        if (m_Left <= 0f) { transform.localRotation = m_Start; Destroy(this); return; }
        transform.localRotation = m_Start * Quaternion.Euler(Random.Range(-m_Amount.x, m_Amount.x), Random.Range(-m_Amount.y, m_Amount.y), Random.Range(-m_Amount.z, m_Amount.z));
    }
}
