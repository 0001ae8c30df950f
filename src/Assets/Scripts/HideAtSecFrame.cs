/*
 * Deactivates its GameObject during the first Update call, because the first branch sets the flag
 * that the second branch checks in the same pass.
 */
using UnityEngine;

public class HideAtSecFrame : MonoBehaviour
{
    private bool isSecondFrame;
    private bool isFirstFrame = true;
    
    void Start()
    {
        isFirstFrame = true;
    }


    void Update()
    {
        if (isFirstFrame) {
            isSecondFrame = true;
        }
        if (isSecondFrame) {
            gameObject.SetActive(false);
            isFirstFrame = false;
            isSecondFrame = false;
        }
    }
}
