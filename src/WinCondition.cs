/*
 * Records each player that enters the trigger, and once both have been recorded, it disables their
 * input and declares victory.
 */
using UnityEngine;

public class WinCondition : MonoBehaviour {

    public PlayerOlaf olaf;
    public PlayerBjorn bjorn;

    void OnTriggerEnter (Collider other) {
        if (other.gameObject.GetComponent<PlayerOlaf>() != null) {
            olaf = other.gameObject.GetComponent<PlayerOlaf>();
        }
        if (other.gameObject.GetComponent<PlayerBjorn>() != null){
            bjorn = other.gameObject.GetComponent<PlayerBjorn>();
        }
        // Recorded players are never cleared, so both players need not be inside at the same time.
        if ((olaf != null) && (bjorn != null)){
            olaf.inputEnabled = false;
            bjorn.inputEnabled = false;

            GameUI.Core.Victory ();
        }
    }
}
