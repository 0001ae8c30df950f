/*
 * Logs and returns the mouse position in world space, read from the utility class.
 */
using UnityEngine;
using CodeMonkey.Utils;

public class MouseToScreen : MonoBehaviour
{
    public Vector3 GetMouseWorldPos() {
        Debug.Log(UtilsClass.GetMouseWorldPosition());
        return UtilsClass.GetMouseWorldPosition();
    }
}
