/*
 * Checks the narrower rules that play rests on, each on a freshly loaded Game level with players
 * placed by Put and keys held through Seconds: which target an action takes, what each player does
 * at each spot, that the ice and rope events happen only once, whose input a defeat cuts, and that
 * pausing freezes tweens and lets Escape quit.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches that play rests on.</summary>
public class RuleTests {
    [Theory]
    [InlineData("Olaf", KeyCode.E)]
    [InlineData("Bjorn", KeyCode.O)]
    public void ActionTakesOnlyTheFirstThingInReach(string name, KeyCode action) {
        Load();
        var tree = Get<Rigidbody>("Pine Tree");
        Put<PlayerController>(name, 4, 0.6f);
        Seconds(0.5f, action);
        Assert.True(tree.isKinematic);

        // With Cave A moved beside the tree, the player at 6.5 has both within reach; the tree
        // falling while input stays on shows the action went to the tree and not into the cave,
        // whose entry cuts input as the cave test in GameTests shows.
        Levels.Find("Cave A").transform.position = new Vector3(7, 0.7f, 0);
        var player = Put<PlayerController>(name, 6.5f, 0.6f);
        Seconds(0.5f, action);
        Assert.False(tree.isKinematic);
        Assert.True(player.inputEnabled);
    }

    [Fact]
    public void OlafClimbsTheCliffAndDropsTheRope() {
        Load();
        var olaf = Put<PlayerOlaf>("Olaf", 23, 0.4f);
        Seconds(1.5f, KeyCode.E);
        Assert.Equal(new Vector3(25, 2.4f, 0).ToString(), olaf.transform.position.ToString());
        Assert.True(olaf.inputEnabled);

        Put<PlayerOlaf>("Olaf", 18, 0.4f);
        Seconds(1 / 60f, KeyCode.E);
        Assert.True(Get<Rope>("Rope").dropped);
    }

    [Fact]
    public void BjornCrushesTreesBreaksIceClimbsRopesAndTakesCaves() {
        Load();
        var bjorn = Put<PlayerBjorn>("Bjorn", 5.2f, 0.6f);
        var tree = Get<Rigidbody>("Pine Tree");
        Seconds(0.5f, KeyCode.O);
        Assert.False(tree.isKinematic);
        Assert.True(tree.transform.position.x > 6.1f);

        Put<PlayerBjorn>("Bjorn", 27.4f, 0.6f);
        Seconds(2.2f, KeyCode.O);
        Assert.False(Get<ThinIce>("Thin Ice").thinIcePieces[0].isKinematic);

        Put<PlayerBjorn>("Bjorn", 17.4f, 0.6f);
        Seconds(2.2f, KeyCode.O);
        Assert.Equal(new Vector3(19, 2.1f, 0).ToString(), bjorn.transform.position.ToString());

        Put<PlayerBjorn>("Bjorn", 9, 0.6f);
        Seconds(2.2f, KeyCode.O);
        // Entering at 9 and standing at 12 at full height with input back, 2.2 s later, shows the
        // cave carried Bjorn through and restored his scale.
        Assert.Equal(new Vector3(12, 0.6f, 0).ToString(), bjorn.transform.position.ToString());
        Assert.Equal(1, bjorn.transform.localScale.y, 3);
        Assert.True(bjorn.inputEnabled);
    }

    [Fact]
    public void ThinIceBreaksOnlyOnce() {
        Load();
        Put<PlayerBjorn>("Bjorn", 29, 0.6f);
        Put<PlayerBjorn>("Bjorn", 26, 0.6f);
        Seconds(3);
        Assert.Null(Levels.Find("Snow"));
        Put<PlayerBjorn>("Bjorn", 29, 0.6f);
        Assert.Null(Levels.Find("Snow"));
    }

    [Fact]
    public void TheRopeDropsOnlyOnce() {
        Load();
        var rope = Get<Rope>("Rope").rope;
        Seconds(1 / 60f, KeyCode.Z);
        Seconds(1);
        Seconds(1 / 60f, KeyCode.Z);
        Seconds(59 / 60f);
        // Both this test and the rope test in GameTests reach this point 121 frames after the
        // first Z (1 + 60 + 1 + 59 here, 1 + 90 + 30 there), so the same 2° sway shows the second
        // Z did not restart the drop.
        Assert.Equal(2f, GameTests.Turn(rope), 1);
    }

    [Fact]
    public void DefeatCutsBjornsInputWhenOlafIsNotKnown() {
        Load();
        var bjorn = Put<PlayerBjorn>("Bjorn", 29.5f, -3.5f);
        Assert.False(bjorn.inputEnabled);
        Assert.True(Get<PlayerOlaf>("Olaf").inputEnabled);
    }

    [Fact]
    public void PauseFreezesTweensAndEscapeQuitsOnlyWhilePaused() {
        Load();
        Seconds(1 / 60f, KeyCode.Escape);
        Assert.False(Engine.quit);
        var rope = Get<Rope>("Rope").rope;
        Seconds(0.25f, KeyCode.Z);
        Seconds(1 / 60f, KeyCode.P);
        var scale = rope.localScale;
        Seconds(1);
        // The struct comparison is exact on every axis, so any tween step while paused fails this.
        Assert.Equal(scale, rope.localScale);
        Seconds(1 / 60f, KeyCode.Escape);
        Assert.True(Engine.quit);
    }
}
