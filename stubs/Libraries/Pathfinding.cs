// Stand-in for the pathfinding asset (global namespace): agents go straight toward their goal, steered at
// SteeringAgentComponent's top speed and acceleration through the rigidbody, and tell their object when they
// arrive or cannot go, by the messages the enemies handle. There are no obstacles to plan around.
using UnityEngine;

public class PathAgentComponent : MonoBehaviour { }

public class SteeringAgentComponent : MonoBehaviour
{
    public float m_maxSpeed = 3f;
    public float m_accelerationRate = 10f;
    public float m_arrivalDistance = 0.5f;
    public Vector3 destinationPos;
    public Vector3 newVelocity;
    bool m_Steering;

    public Vector3 getVelocity() { return newVelocity; }

    public void SteerTo(Vector3 goal)
    {
        destinationPos = goal;
        m_Steering = true;
    }

    public void StopSteering()
    {
        m_Steering = false;
        newVelocity = Vector3.zero;
        if (rigidbody != null) rigidbody.velocity = Vector3.zero;
    }

    public bool IsSteering { get { return m_Steering; } }

    // Returns true once the agent stands at its destination.
    internal bool Step(float dt)
    {
        if (!m_Steering) return false;
        Vector3 d = destinationPos - transform.position;
        d.y = 0f;
        if (d.magnitude <= m_arrivalDistance) { StopSteering(); return true; }
        Vector3 desired = d.normalized * m_maxSpeed;
        newVelocity = Vector3.MoveTowards(newVelocity, desired, m_accelerationRate * dt);
        if (rigidbody != null && !rigidbody.isKinematic) rigidbody.velocity = new Vector3(newVelocity.x, rigidbody.velocity.y, newVelocity.z);
        else transform.position += newVelocity * dt;
        return false;
    }
}

public class NavigationAgentComponent : MonoBehaviour
{
    GameObject m_TargetObject;
    Vector3 m_TargetPosition;
    bool m_Active;
    float m_Replan;
    float m_ReplanLeft;
    bool m_PathSent;
    SteeringAgentComponent m_Steering;

    SteeringAgentComponent Steering { get { if (m_Steering == null) m_Steering = GetComponent<SteeringAgentComponent>(); return m_Steering; } }

    public bool MoveToGameObject(GameObject gameObject, float replanInterval)
    {
        if (gameObject == null) { SendMessage("OnPathRequestFailed", SendMessageOptions.DontRequireReceiver); return false; }
        bool sameGoal = m_Active && m_TargetObject == gameObject;
        m_TargetObject = gameObject;
        m_Replan = replanInterval;
        if (!sameGoal) Begin(gameObject.transform.position);
        return true;
    }

    public bool MoveToPosition(Vector3 targetPosition, float replanInterval)
    {
        m_TargetObject = null;
        m_Replan = replanInterval;
        Begin(targetPosition);
        return true;
    }

    void Begin(Vector3 goal)
    {
        m_TargetPosition = goal;
        m_Active = true;
        m_PathSent = false;
        m_ReplanLeft = m_Replan;
        if (Steering != null) Steering.SteerTo(goal);
    }

    public void CancelActiveRequest()
    {
        m_Active = false;
        m_TargetObject = null;
    }

    void Update()
    {
        if (!m_Active || Steering == null) return;
        if (!m_PathSent)
        {
            m_PathSent = true;
            SendMessage("OnPathRequestSucceeded", SendMessageOptions.DontRequireReceiver);
        }
        if (m_TargetObject != null)
        {
            if (!m_TargetObject.activeInHierarchy)
            {
                m_Active = false;
                Steering.StopSteering();
                SendMessage("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
                return;
            }
            m_ReplanLeft -= Time.deltaTime;
            if (m_ReplanLeft <= 0f)
            {
                m_ReplanLeft = m_Replan;
                m_TargetPosition = m_TargetObject.transform.position;
                Steering.SteerTo(m_TargetPosition);
            }
        }
        if (!Steering.IsSteering) Steering.SteerTo(m_TargetPosition);
        if (Steering.Step(Time.deltaTime))
        {
            m_Active = false;
            SendMessage("OnSteeringRequestSucceeded", SendMessageOptions.DontRequireReceiver);
            SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
        }
    }
}
