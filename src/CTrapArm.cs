/*
 * Holds a single static pause flag, shared by every trap arm.
 */
using UnityEngine;

public class CTrapArm : MonoBehaviour
{
	public static bool bPause;
}
