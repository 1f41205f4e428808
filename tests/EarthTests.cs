/*
 * Checks the Earth: its spin, its diffuse texture and life pie as damage mounts, regeneration, the
 * explosion below zero, and the Earth object that stays at the origin and passes hurts and
 * asteroid impacts on to the EarthController.
 */
using UnityEngine;
using Xunit;

public class EarthTests {
    [Fact]
    public void EarthSpinsShowsItsDamageAndRegenerates() {
        Play.Start();
        EarthController earth = Play.Earth;
        Material material = earth.earthRenderer.material;
        Quaternion spin = earth.earthRenderer.transform.rotation;
        Play.Frames(10);
        Assert.NotEqual(spin, earth.earthRenderer.transform.rotation);
        Assert.Equal("green", material.GetTexture("_Diffuse").name);
        Play.Find("Earth").SendMessage("Hurt", 4);
        // Hurt 4 takes life from 9 to 5: the texture turns yellow and, after a frame, pie slice 4
        // is healthy while slice 6 is unhealthy.
        Assert.Equal("yellow", material.GetTexture("_Diffuse").name);
        Play.Frames(1);
        Assert.Equal(earth.healthy, earth.lifePie[4].color);
        Assert.Equal(earth.unHealthy, earth.lifePie[6].color);
        Play.Find("Earth").SendMessage("Hurt", 3);
        Assert.Equal("red", material.GetTexture("_Diffuse").name);
        Assert.Equal(2, earth.currentLife);
        // At life 2, one point comes back between 5.9 and 6.1 seconds.
        Play.Seconds(5.9f);
        Assert.Equal(2, earth.currentLife);
        Play.Seconds(0.2f);
        Assert.Equal(3, earth.currentLife);
        Assert.Equal(1, Play.Count("Earth Regenerates"));
    }

    [Fact]
    public void EarthExplodesOnlyBelowZero() {
        Play.Start();
        Play.Find("Earth").SendMessage("Hurt", 1);
        Play.Frames(1);
        Play.Find("Earth").SendMessage("Hurt", 8);
        Play.Frames(2);
        // Zero life is not yet game over; only the next hurt, down to -1, explodes the Earth, and
        // no regeneration follows.
        Assert.Equal(0, Play.Earth.currentLife);
        Assert.False(Play.Shown("GameOver"));
        Play.Find("Earth").SendMessage("Hurt", 1);
        Play.Frames(2);
        Assert.True(Play.Shown("GameOver"));
        Assert.False(Play.Shown("Atmosphere"));
        Assert.True(Play.Shown("Fragments"));
        Play.Seconds(10);
        Assert.Equal(-1, Play.Earth.currentLife);
    }

    [Fact]
    public void EarthBodyStaysInPlaceAndPassesHurtsAndCollisionsOn() {
        Play.Start();
        Transform body = Play.Find("Earth").transform;
        body.position = new Vector3(2, 0);
        Play.Frames(1);
        Assert.Equal(Vector3.zero, body.position);
        // Sent as a Vector3, the hurt costs two lives here, from nine to seven.
        body.SendMessage("Hurt", new Vector3(3, 0, 2));
        Assert.Equal(7, Play.Earth.currentLife);
        Play.Spawn("Asteroid_Basic", 3.4f, 0);
        Play.Frames(2);
        Assert.Equal(6, Play.Earth.currentLife);
        Assert.Equal(1, Play.Count("Earth Impact"));
        Assert.True(Play.Shown("PeopleShatter(Clone)"));
    }
}
