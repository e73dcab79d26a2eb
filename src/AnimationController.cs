using UnityEngine;

// Marks the bosses that drive their own animations; the bosses fetch it.
public class AnimationController : MonoBehaviour
{
}
