/*
 * Pushable obstacle whose MoveRock applies a force at a point 70% of its collider's height above
 * its pivot. The offset is computed once in Awake.
 */
using UnityEngine;

public class Rock : Obstacle {

    public Rigidbody rigidbodyRock;
    public Vector3 offsetPointOfPush;

    private void Awake()
    {
        elementType = Elements.Rock;
        rigidbodyRock = GetComponent<Rigidbody>();
        physicsCollider = GetComponent<Collider>();

        offsetPointOfPush = new Vector3(0, physicsCollider.bounds.size.y * 0.7f, 0);
    }

    public void MoveRock(Vector3 direction)
    {
        rigidbodyRock.AddForceAtPosition(direction, transform.position + offsetPointOfPush);
    }
}
