using UnityEngine;

// A crystal placed as an object; the crystal pickup event fetches it from the picked object.
public class CCrystal : MonoBehaviour
{
}
