/*
 * Keeps one UI instance in which P toggles pause by setting Time.timeScale and showing the pause
 * panel; while paused, Escape quits and R reloads the Game scene. Victory and Defeat pop their
 * sprites in by tweening scale from zero back to the authored size.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
    public static GameUI Core;
    public SpriteRenderer victorySprite;
    public SpriteRenderer defeatSprite;
    public Transform pausePanel;
    public bool gamePaused;

    void Awake() {
        if (Core == null) {
            Core = this;
        } else {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.P)) {
            if (gamePaused) {
                UnpauseGame();
            } else {
                PauseGame();
            }
        }

        if (gamePaused) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Application.Quit();
            }

            if (Input.GetKeyDown(KeyCode.R)) {
                // timeScale is static and outlives the scene load, so it is reset to 1 first or
                // the reloaded scene would start frozen.
                Time.timeScale = 1f;
                Application.LoadLevel("Game");
            }
        }
    }

    public void PauseGame() {
        gamePaused = true;
        Time.timeScale = 0f;
        pausePanel.gameObject.SetActive(true);
    }

    public void UnpauseGame() {
        gamePaused = false;
        Time.timeScale = 1f;
        pausePanel.gameObject.SetActive(false);
    }

    public void Victory() {
        victorySprite.gameObject.SetActive(true);
        // The authored scale is captured before zeroing so the tween has a target: it grows back
        // to it over 0.5 s after a 0.25 s delay, overshooting slightly with BackOut.
        Vector3 scale = victorySprite.transform.localScale;
        victorySprite.transform.localScale = Vector3.zero;

        Go.to(victorySprite.transform, 0.5f, new GoTweenConfig().scale(scale).setEaseType(GoEaseType.BackOut).setDelay(0.25f));
    }

    public void Defeat() {
        defeatSprite.gameObject.SetActive(true);
        Vector3 scale = defeatSprite.transform.localScale;
        defeatSprite.transform.localScale = Vector3.zero;

        Go.to(defeatSprite.transform, 0.5f, new GoTweenConfig().scale(scale).setEaseType(GoEaseType.BackOut).setDelay(0.25f));
    }
}
