using UnityEngine;

// The options panel of the menu; the tutorial keeps a reference to it.
public class MenuOptions2 : MonoBehaviour
{
}
