/*
 * Spins its transform at rotSpeedX/Y/Z degrees per second, in local space when local is true and
 * world space otherwise. The static bPause, set by CShield, halts every instance.
 */
using UnityEngine;

public class CRotateShield : MonoBehaviour
{
	public float rotSpeedX;

	public float rotSpeedY;

	public float rotSpeedZ;

	public bool local = true;

	public static bool bPause;

	private void Start()
	{
	}

	private void Update()
	{
		if (!CRotateShield.bPause)
		{
			if (this.local)
			{
				base.transform.Rotate(new Vector3(this.rotSpeedX, this.rotSpeedY, this.rotSpeedZ) * Time.deltaTime);
			}
			if (!this.local)
			{
				base.transform.Rotate(new Vector3(this.rotSpeedX, this.rotSpeedY, this.rotSpeedZ) * Time.deltaTime, Space.World);
			}
		}
	}
}
