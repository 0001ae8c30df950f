/*
 * Piece behaviour. It holds a PlayMaker state machine reference and a child visual whose sprite
 * colour identifies the piece, and it walks along a list of waypoints. SetMovingVectors starts a
 * walk, Update advances it each frame, and IsMoving lets callers wait until the last waypoint is
 * reached.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class Chess : MonoBehaviour
{
    [SerializeField] private PlayMakerFSM fsm;
    [SerializeField] private Transform chessVisual;
    private bool isMoving;
    private Vector3[] movingVectors;
    /// <summary>
    /// Index of the waypoint currently being approached.
    /// </summary>
    private int movingIndex;
    [SerializeField] private float moveSpeed = 100f;

    private void Start() {
        isMoving = false;
    }

    public bool IsMoving() {
        return isMoving;
    }

    public void SetMovingVectors(Vector3[] vectors) {
        // Cloned so later changes to the caller's array do not alter a walk in progress. Resetting
        // the index starts again from the first waypoint.
        movingVectors = (Vector3[])vectors.Clone();
        movingIndex = 0;
        isMoving = true;
    }

    // Walks toward each vector in turn at a steady speed, and stops on the last
    private void Update() {
        if (!isMoving) {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, movingVectors[movingIndex], moveSpeed * Time.deltaTime);
        if (transform.position == movingVectors[movingIndex]) {
            movingIndex++;
            isMoving = movingIndex < movingVectors.Length;
        }
    }

    public void DestroySelf() {
        Debug.Log("Chess on " + transform.position.ToString() + " has been destroyed");
        Destroy(gameObject);
    }

    public override string ToString() {
        return "chess";
    }
    public void SetVisualColor(Color color) {
        chessVisual.GetComponent<SpriteRenderer>().color = color;
    }

    public Color GetVisualColor() {
        return chessVisual.GetComponent<SpriteRenderer>().color;
    }
}
