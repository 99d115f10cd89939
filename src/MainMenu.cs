/*
 * Fades in the menu's logo, background and text one after another when the scene starts, then
 * loads the Game scene when Space is pressed.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

    public SpriteRenderer Logo;
    public SpriteRenderer blackground;
    public TextMesh text;

    private IEnumerator Start()
    {
        Color c = Logo.color;
        // Each element keeps its inspector colour as the tween target, and its alpha is zeroed
        // first so the fade runs from transparent to that colour.
        Logo.color = new Color(c.r, c.g, c.b, 0);
        Go.to(Logo, 1, new GoTweenConfig().colorProp("color", c)
            .setEaseType(GoEaseType.SineOut));

        c = blackground.color;
        blackground.color = new Color(c.r, c.g, c.b, 0);
        Go.to(blackground, 1, new GoTweenConfig().colorProp("color", c)
            .setEaseType(GoEaseType.SineOut)
            .setDelay(0.4f));

        c = text.color;
        text.color = new Color(c.r, c.g, c.b, 0);
        Go.to(text, 1, new GoTweenConfig().colorProp("color", c)
            .setEaseType(GoEaseType.SineOut)
            .setDelay(0.8f));

        yield return null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Application.LoadLevel("Game");
        }
    }
}
