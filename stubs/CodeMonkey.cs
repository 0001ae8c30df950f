// Stand-in for Code Monkey's utilities, which can't be had here: only the member the game calls.
using UnityEngine;

namespace CodeMonkey.Utils
{
    public static class UtilsClass
    {
        public static Vector3 GetMouseWorldPosition() {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            worldPosition.z = 0f;
            return worldPosition;
        }
    }
}
