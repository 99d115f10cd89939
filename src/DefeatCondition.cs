/*
 * Ends the round when a player enters this trigger: it records that player, disables its input,
 * shows the defeat sprite and stops the camera following.
 */
using UnityEngine;

public class DefeatCondition : MonoBehaviour {
    public PlayerOlaf olaf;
    public PlayerBjorn bjorn;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.GetComponent<PlayerOlaf>() != null) {
            olaf = other.gameObject.GetComponent<PlayerOlaf>();
        }
        if (other.gameObject.GetComponent<PlayerBjorn>() != null) {
            bjorn = other.gameObject.GetComponent<PlayerBjorn>();
        }
        // The recorded fields persist, so once a player has been seen, any later collider entering
        // also repeats the defeat steps; if both are recorded, only Olaf's input is disabled.
        if (olaf != null || bjorn != null) {
            if (olaf != null) {
                olaf.inputEnabled = false;
            } else {
                bjorn.inputEnabled = false;
            }
            GameUI.Core.Defeat();
            CameraFollow.Core.following = false;
        }
    }
}
