/*
 * Obstacle that holds a link to the paired cave used as its exit.
 */
using UnityEngine;

public class Cave : Obstacle {

    public Cave otherCave;
}
