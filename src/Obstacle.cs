/*
 * Base component giving each obstacle an element type and a physics collider reference.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    public Elements elementType;
    public Collider physicsCollider;

    public Elements Type{
        get { return elementType; }
    }
}
