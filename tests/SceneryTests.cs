/*
 * Checks the scene's decoration through the Play driver. Each test starts a fresh game, takes
 * objects by name, runs frames and checks motion, drawing order, self-removal or repainting.
 */
using UnityEngine;
using Xunit;

public class SceneryTests {
    [Fact]
    public void PlanetsDriftInTurnTheCometLoopsAndTheBackdropTurns() {
        Play.Start();
        Transform first = Play.Find("Planet0").transform, second = Play.Find("Planet1").transform;
        Transform comet = Play.Find("Comet").transform, backdrop = Play.Find("Backdrop").transform;
        float firstX = first.position.x, secondX = second.position.x, cometX = comet.position.x;
        Play.Seconds(1);
        Assert.True(first.position.x > firstX);
        // The second planet is still after one second, so the planets move one at a time rather
        // than together.
        Assert.Equal(secondX, second.position.x);
        Assert.True(comet.position.x > cometX);
        Assert.True(Vector3.Angle(Vector3.up, backdrop.up) > 1);
        // The comet must come back near its start within 20 s, which shows that it loops.
        Play.Until(() => comet.position.x < cometX + 0.1f, 20);
        Play.Until(() => second.position.x > secondX, 40);
        // Once the second planet moves, the first one must hold still for ten frames.
        float stopped = first.position.x;
        Play.Frames(10);
        Assert.Equal(stopped, first.position.x);
    }

    [Fact]
    public void EffectsDrawInFrontAndRemoveThemselves() {
        Play.Start();
        // The test expects crack and explosion clones to exist once the score reaches 10.
        Play.Until(() => GameManager.GetScore() == 10, 10);
        GameObject crack = Play.Find("AsteroidCrack(Clone)"), explosion = Play.Find("Explosion(Clone)");
        Play.Frames(1);
        Assert.Equal("Foreground", crack.GetComponent<Renderer>().sortingLayerName);
        Assert.Equal("Foreground", explosion.GetComponent<Renderer>().sortingLayerName);
        Play.Seconds(1);
        Assert.False(crack);
        // A destroyed Unity object compares as false, so these asserts pass only if each effect
        // removed itself within a second.
        Assert.False(explosion);
    }

    [Fact]
    public void LifeMeterRepaintsItsSlicesEveryFrame() {
        Play.Start();
        LifeMeter meter = Play.Find("LifeMeter").GetComponent<LifeMeter>();
        // Blackening a slice means only a repaint in the next frame can restore the healthy color.
        meter.lifePie[0].color = new Color(0, 0, 0);
        Play.Frames(1);
        Assert.Equal(meter.healthy, meter.lifePie[0].color);
    }
}
