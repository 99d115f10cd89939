/*
 * Obstacle that stores a reference to a paired cliff object.
 */
using UnityEngine;

public class Cliff : Obstacle {

    public Cliff otherCliff;
}
