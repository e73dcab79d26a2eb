// The level scenes.
using UnityEngine;

namespace Host
{
    public static class LevelScenes
    {
        public static void Register() { }
    }
}
