/*
 * Palette asset from which BoardGrid picks a random colour for each spawned piece.
 */
using UnityEngine;

[CreateAssetMenu]
public class ChessColors : ScriptableObject
{
    public Color[] colors;
}
