/*
 * Keeps one camera instance that, each late frame, eases toward the midpoint of two targets by a
 * smooth times deltaTime share of the gap; clearing following freezes it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public static CameraFollow Core;
    public Transform targetA;
    public Transform targetB;
    public float smooth = 15f;
    public bool following = true;

    void Awake() {
        if (Core == null) {
            Core = this;
        } else {
            Destroy(gameObject);
        }
    }
    private void LateUpdate() {
        if (following) {
            transform.position = Vector3.Lerp(transform.position, (targetA.position + targetB.position) / 2f, smooth * Time.deltaTime);
        }
    }
}
