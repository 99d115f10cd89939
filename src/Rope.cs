/*
 * Hidden rope that drops once, when Z is pressed or DropRope is called. It is activated, tweened
 * to dropSize height with an overshoot ease, then sways back and forth with no end.
 */
using UnityEngine;

public class Rope : MonoBehaviour {

    public Transform rope;
    public bool dropped;
    public float dropSize = 2.5f;

    /// <summary>
    /// x and z stay at 1; only y is set to dropSize when dropping.
    /// </summary>
    private Vector3 ropeSize = new Vector3(1,0,1);

    private void Awake()
    {
        rope.gameObject.SetActive(false);
    }

    void Start () {
	
	}
	
	void Update () {
        if(Input.GetKeyDown(KeyCode.Z))
        {
            DropRope();
        }
	}

    public void DropRope()
    {
        // The dropped flag keeps repeated calls from restarting the tweens.
        if(dropped)
        {
            return;
        }

        dropped = true;

        rope.gameObject.SetActive(true);
        ropeSize.y = dropSize;
        Go.to(rope, 1, new GoTweenConfig().scale(ropeSize).setEaseType(GoEaseType.BackOut));
        // Ping-pongs between the current rotation and 2 degrees about z, two seconds each way,
        // with no iteration limit.
        Go.to(rope, 2, new GoTweenConfig().localRotation(Quaternion.Euler(Vector3.forward * 2)).setEaseType(GoEaseType.SineInOut).setIterations(-1, GoLoopType.PingPong));
    }
}
