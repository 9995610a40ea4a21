/*
 * Serializable wheel sector data holding an integer selection chance that defaults to 100.
 */
using UnityEngine;

[System.Serializable]
public class FortuneWheelSector
{
    [Tooltip("Chance that this sector will be randomly selected")]
    public int Probability = 100;
}
