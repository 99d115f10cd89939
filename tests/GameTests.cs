/*
 * Plays the example's levels as a player would, through Play: Load starts a level and runs one
 * frame, Seconds runs 60 frames per second of play with the given keys held, Put stands an object
 * at a point and runs a frame, and Get finds a component by object name. Assertions then read
 * positions, scales, alphas, audio, Engine and Time state, and whether Levels.Find still finds an
 * object.
 */
using System.Linq;
using UnityEditor;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>What a player or a level designer does, played on the example's Game or Main Menu level.</summary>
public class GameTests {
    [Fact]
    public void MainMenuFadesInAndSpaceStartsTheGame() {
        Load("Main Menu");
        var menu = Get<MainMenu>("Main Menu");
        Seconds(0.5f);
        Assert.InRange(menu.Logo.color.a, 0.5f, 0.99f);
        Assert.InRange(menu.blackground.color.a, 0.01f, menu.Logo.color.a);
        Assert.Equal(0, menu.text.color.a);
        Seconds(1.5f);
        // The third argument rounds both values to three decimals, so the fade only has to end
        // within about 0.0005 of full alpha.
        Assert.Equal(1, menu.text.color.a, 3);
        // One frame exactly: Seconds rounds 1/60 × 60 to 1.
        Seconds(1 / 60f, KeyCode.Space);
        Assert.Equal("Game", Engine.level);
    }

    [Fact]
    public void PlayerWalksOnHisKeysAndJumpsOnceUntilHeLands() {
        Load();
        var olaf = Get<PlayerOlaf>("Olaf");
        Seconds(1, KeyCode.D);
        Assert.Equal(3, olaf.rigidbody.velocity.x, 3);
        Assert.Equal(Quaternion.Euler(Vector3.up * 90), olaf.model.localRotation);
        Assert.All(olaf.GetComponents<AudioSource>(), a => Assert.True(a.isPlaying));
        Seconds(0.5f);
        Assert.All(olaf.GetComponents<AudioSource>(), a => Assert.False(a.isPlaying));
        Assert.Equal(0, olaf.rigidbody.velocity.x, 2);

        Seconds(0.1f, KeyCode.W);
        Seconds(0.1f);
        var rising = olaf.rigidbody.velocity.y;
        // Pressing W again in mid-air must add no lift, so the vertical speed keeps dropping by
        // about 9.81/60 per frame, as Physics.Step applies gravity.
        Seconds(1 / 60f, KeyCode.W);
        Assert.True(olaf.rigidbody.velocity.y < rising);
        Seconds(2);
        Assert.True(olaf.canJump);
        Assert.Equal(0.4f, olaf.transform.position.y, 2);
    }

    [Fact]
    public void OlafWalksIntoTheCaveAndComesBackOut() {
        Load();
        var olaf = Put<PlayerOlaf>("Olaf", 9, 0.4f);
        Seconds(1 / 60f, KeyCode.E);
        Seconds(0.75f);
        Assert.False(olaf.inputEnabled);
        // Comparing through ToString rounds each axis to two decimals, so small float drift in the
        // movement does not fail the test.
        Assert.Equal(new Vector3(9, 0.7f, 2).ToString(), olaf.transform.position.ToString());
        Assert.Equal(0.3f, olaf.transform.localScale.x, 3);
        Seconds(1.5f);
        Assert.True(olaf.inputEnabled);
        Assert.Equal(0, olaf.transform.position.z, 3);
        Assert.Equal(1, olaf.transform.localScale.x, 3);
    }

    [Fact]
    public void BjornPullsTheRock() {
        Load();
        Put<PlayerBjorn>("Bjorn", 13.8f, 0.6f);
        var rock = Get<Rock>("Rock");
        Seconds(0.5f, KeyCode.O);
        Assert.InRange(rock.transform.position.x, 14.7f, 14.9f);
    }

    [Fact]
    public void BjornBreaksTheThinIceAndOlafDoesNot() {
        Load();
        Put<PlayerOlaf>("Olaf", 29.5f, 0.4f);
        Seconds(3);
        var pieces = Get<ThinIce>("Thin Ice").thinIcePieces;
        Assert.All(pieces, p => Assert.True(p.isKinematic));

        // Olaf's three seconds on the same ice left every piece kinematic, so only Bjorn's arrival
        // starts the break; the Finds below show Snow gone within about 3.2 s and the ice itself
        // within about 6.2 s.
        Put<PlayerBjorn>("Bjorn", 29, 0.6f);
        Assert.NotNull(Levels.Find("Snow"));
        Seconds(2.2f);
        Assert.All(pieces, p => Assert.False(p.isKinematic));
        Seconds(1);
        Assert.Null(Levels.Find("Snow"));
        Assert.NotNull(Levels.Find("Thin Ice"));
        Seconds(3);
        Assert.Null(Levels.Find("Thin Ice"));
    }

    [Fact]
    public void ZDropsTheRopeWhichThenSways() {
        Load();
        var rope = Get<Rope>("Rope");
        Seconds(1 / 60f, KeyCode.Z);
        Seconds(1.5f);
        Assert.NotNull(Levels.Find("Rope Line"));
        Assert.Equal(2.5f, rope.rope.localScale.y, 3);
        Seconds(0.5f);
        Assert.Equal(2f, Turn(rope.rope), 1);
        Seconds(2);
        Assert.Equal(0f, Turn(rope.rope), 1);
    }

    /// <summary>
    /// For a rotation about z alone, the quaternion's z is sin(angle/2), so 2·asin(z) in degrees
    /// gives the angle; for example z = 0.01745 gives about 2°.
    /// </summary>
    internal static float Turn(Transform t) => (float)(2 * System.Math.Asin(t.localRotation.z) * 180 / System.Math.PI);

    [Fact]
    public void AvalancheDropsItsChunks() {
        Load();
        Put<PlayerOlaf>("Olaf", -3, 0.4f);
        var avalanche = Get<Avalanche>("Avalanche");
        Assert.True(avalanche.GetComponent<AudioSource>().isPlaying);
        // A chunk counts as dropped once its Rigidbody is no longer kinematic, since Physics.Step
        // moves only bodies that are not kinematic.
        bool[] Dropped() => avalanche.snowChunks.Select(c => !c.GetComponent<Rigidbody>().isKinematic).ToArray();
        Seconds(0.55f);
        Assert.Equal(new[] { true, false, false, false }, Dropped());
        Seconds(0.4f);
        Assert.Equal(new[] { true, true, true, false }, Dropped());
        Seconds(0.7f);
        Assert.Equal(new[] { true, true, true, true }, Dropped());
    }

    [Fact]
    public void BothPlayersAtTheExitWin() {
        Load();
        var olaf = Put<PlayerOlaf>("Olaf", -6, 0.4f);
        var victory = Get<GameUI>("Game UI").victorySprite;
        // Moving Olaf off before Bjorn arrives checks that one player alone wins nothing: Victory
        // stays unfound and Olaf keeps his input.
        Put<PlayerOlaf>("Olaf", -8, 0.4f);
        Assert.True(olaf.inputEnabled);
        Assert.Null(Levels.Find("Victory"));

        var bjorn = Put<PlayerBjorn>("Bjorn", -6, 0.6f);
        Assert.False(olaf.inputEnabled || bjorn.inputEnabled);
        Assert.Equal(0, victory.transform.localScale.x);
        Seconds(1);
        Assert.Equal(new Vector3(4, 2, 1), victory.transform.localScale);
    }

    [Fact]
    public void OlafFallingIntoThePitLoses() {
        Load();
        var olaf = Put<PlayerOlaf>("Olaf", 29.5f, -3.5f);
        Assert.False(olaf.inputEnabled);
        Assert.NotNull(Levels.Find("Defeat"));
        Assert.False(CameraFollow.Core.following);
    }

    [Fact]
    public void PPausesAndResumesAndRRestartsTheLevelRunning() {
        Load();
        Seconds(1 / 60f, KeyCode.P);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Levels.Find("Pause Panel"));
        var time = Time.time;
        Seconds(1, KeyCode.D);
        Assert.Equal(time, Time.time);
        Assert.Equal(2, Get<PlayerOlaf>("Olaf").transform.position.x);

        Seconds(1 / 60f);
        Seconds(1 / 60f, KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Levels.Find("Pause Panel"));

        Seconds(1 / 60f);
        Seconds(1 / 60f, KeyCode.P);
        // P and R together in a paused frame must leave time at scale 1, and the following second
        // of D must carry Olaf more than a unit past his start at x = 2.
        Seconds(1 / 60f, KeyCode.P, KeyCode.R);
        Assert.Equal(1, Time.timeScale);
        Seconds(1, KeyCode.D);
        Assert.True(Get<PlayerOlaf>("Olaf").transform.position.x > 3);
    }

    [Fact]
    public void CameraEasesTowardThePlayersMidpoint() {
        Load();
        var camera = Levels.Find("Camera").transform;
        Levels.Find("Olaf").transform.position = new Vector3(10, 0.4f, 0);
        Engine.Frame();
        Assert.Equal(2, camera.position.x, 3);
        Seconds(1);
        Assert.Equal(5, camera.position.x, 2);
    }

    [Fact]
    public void WindPlaysAndTheEagleCriesAgainAndAgain() {
        Load();
        Assert.True(Get<SoundManagerScript>("Sound Manager").GetComponent<AudioSource>().isPlaying);
        // Splitting on the phrase gives one more piece than it has occurrences, hence the minus
        // one; two cries give three pieces.
        var cries = Printed(() => Seconds(9.9f)).Split("eagle plays").Length - 1;
        Assert.Equal(0, cries);
        cries = Printed(() => Seconds(50.5f)).Split("eagle plays").Length - 1;
        Assert.InRange(cries, 2, 5);
    }

    [Fact]
    public void CreateTileReplacesTheSelectionWithTheAsset() {
        Load();
        Selection.activeGameObject = Levels.Find("Ice 2");
        LevelTools.CreateTile();
        var tile = Levels.Find("Ice 2").transform;
        Assert.Equal("Thin Ice", tile.parent.gameObject.name);
        Assert.Equal(new Vector3(0, -0.25f, 0), tile.localPosition);
        Assert.Equal(new Vector3(1, 0.15f, 1), tile.localScale);
        Assert.Equal(Vector3.zero, tile.GetChild(0).localScale);
        Assert.Null(tile.GetComponent<Rigidbody>());
    }
}
