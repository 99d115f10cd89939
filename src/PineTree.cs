/*
 * Keeps a tree frozen and non-colliding until CrushTree is called. CrushTree then turns its
 * physics on and pushes it near its top so the force tips it over.
 */
using UnityEngine;

public class PineTree : Obstacle {

    public Rigidbody rigidbodyPineTree;
    public Vector3 offsetPointOfPush;

    private void Awake()
    {
        elementType = Elements.PineTree;
        rigidbodyPineTree = GetComponent<Rigidbody>();
        physicsCollider = GetComponent<Collider>();

        // The push point sits 90% of the collider's height above the pivot, so a tree 10 units
        // tall is pushed 9 units up.
        offsetPointOfPush = new Vector3(0, physicsCollider.bounds.size.y * 0.9f, 0);

        if(rigidbodyPineTree != null)
        {
            rigidbodyPineTree.isKinematic = true;
            rigidbodyPineTree.detectCollisions = false;
        } else
        {
            Debug.Log("No rigidbody found!");
        }

        if(physicsCollider != null)
        {
            physicsCollider.enabled = false;
        }
        else
        {
            Debug.Log("No physics collider found!");
        }
    }

	public void CrushTree(Vector3 force)
    {
        // Undoes the frozen state set in Awake before applying the force at the offset point.
        physicsCollider.enabled = true;
        rigidbodyPineTree.isKinematic = false;
        rigidbodyPineTree.detectCollisions = true;
        rigidbodyPineTree.AddForceAtPosition(force, transform.position + offsetPointOfPush);
    }

}
