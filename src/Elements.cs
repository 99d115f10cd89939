/*
 * Declares eight element kinds, with integer values zero to seven.
 */
using UnityEngine;

public enum Elements {
    SmallGuy,
    BigGuy,
    Platform,
    Cliff,
    PineTree,
    Rock,
    Cave,
    ThinIce
}
