/*
 * Base of the enemies' behaviors (IA1, IA2, IA3, Big, Spider): one state method per enemy state, which the
 * enemy calls from its Update, and the navigation flags that the enemy's pathfinding messages set and the
 * wandering behaviors read and clear. The helpers draw the points the behaviors walk to.
 */
using UnityEngine;

public abstract class CBehavior
{
	protected bool _bDebug;
	protected bool _bNavigationArrive;
	protected bool _bNavigationCantReach;
	protected bool _bWaitOnIdle;

	protected CBehavior(CEnemy hEnemy)
	{
	}

	public abstract void initUpdate();
	public abstract void updateBornToKill();
	public abstract void updateWalk(GameObject goTarget);
	public abstract void updateChase(GameObject goTarget);
	public abstract void updateAttack1(GameObject goTarget);
	public abstract void updateAttack2(GameObject goTarget);
	public abstract void updateAttack3(GameObject goTarget);
	public abstract void stopNavigation();

	// The taunt: nothing to do unless the behavior has one.
	public virtual void updateIdle(GameObject goTarget)
	{
	}

	public void navigationArrive()
	{
		_bNavigationArrive = true;
	}

	public void navigationCantReach()
	{
		_bNavigationCantReach = true;
	}

	public void navigationFailed()
	{
		_bNavigationCantReach = true;
	}

	// A random point of the circle around vCenter, at vCenter's height.
	protected Vector3 newPointInsideCircle(Vector3 vCenter, float fRadius, bool bDebug)
	{
		Vector2 v = Random.insideUnitCircle * fRadius;
		Vector3 vPoint = new Vector3(vCenter.x + v.x, vCenter.y, vCenter.z + v.y);
		if (bDebug) Debug.DrawLine(vCenter, vPoint, Color.yellow, 1f);
		return vPoint;
	}

	// A random point of the fBase by fHeight rectangle centred on vCenter.
	protected Vector3 newPointInsideSquare(Vector3 vCenter, float fBase, float fHeight, bool bDebug)
	{
		Vector3 vPoint = new Vector3(vCenter.x + Random.Range(-fBase, fBase) * 0.5f, vCenter.y, vCenter.z + Random.Range(-fHeight, fHeight) * 0.5f);
		if (bDebug) Debug.DrawLine(vCenter, vPoint, Color.yellow, 1f);
		return vPoint;
	}

	// A flank point beside the aim, fDeviation away across the line from the enemy to the target; side 0
	// is the enemy's left, side 1 its right.
	protected Vector3 newPointToDirectAttack(Vector3 vAim, Vector3 vEnemy, Vector3 vTarget, float fDeviation, int iSide, bool bDebug)
	{
		Vector3 vDir = vTarget - vEnemy;
		vDir.y = 0f;
		vDir.Normalize();
		Vector3 vSide = Vector3.Cross(Vector3.up, vDir) * (iSide == 0 ? -fDeviation : fDeviation);
		Vector3 vPoint = vAim + vSide;
		if (bDebug) Debug.DrawLine(vEnemy, vPoint, Color.red, 1f);
		return vPoint;
	}

	public static Vector3 truncateVelocity(Vector3 vVelocity, float fMax)
	{
		return vVelocity.magnitude > fMax ? vVelocity.normalized * fMax : vVelocity;
	}
}
