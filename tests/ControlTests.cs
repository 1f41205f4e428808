/*
 * Drives the game through Play's input, time and query helpers and checks the cat's controls:
 * keyboard and touch walking, the whisk and its cooldown, pausing, gravity on and off the Earth's
 * surface, the camera's centring, following and zoom, and the arm scale when the cat turns. Each
 * test starts its own game with Play.Start or Play.Load, then reads positions, shown objects,
 * texts and counted sound names.
 */
using UnityEngine;
using Xunit;

public class ControlTests {
    [Fact]
    public void KeyboardWalksTheCatWhisksAndPauses() {
        Play.Start();
        Assert.False(Play.Shown("LeftTouch") || Play.Shown("RightTouch") || Play.Shown("SwipeTouch"));
        Play.Hold("Keyboard_Left", 0.5f);
        Vector3 left = Play.Cat;
        Assert.True(left.x < -1);
        // Once the key is released the cat stays within 0.01 of where it stopped, so walking
        // leaves no drift.
        Play.Seconds(0.5f);
        Assert.True(Vector3.Distance(left, Play.Cat) < 0.01f);
        Play.Hold("Keyboard_Right", 0.5f);
        Assert.True(Play.Cat.x > left.x + 1);
        Input.SetButton("Keyboard_Attack", true);
        Play.Frames(2);
        Assert.True(Play.Shown("Slash(Clone)"));
        Assert.Equal(1, Play.Count("Cat Swipe"));
        Input.SetButton("Keyboard_Attack", false);
        Play.Hold("Keyboard_Pause", 0);
        Assert.True(Play.Shown("Paused"));
        Assert.Equal(0, Time.timeScale);
        Play.Hold("Keyboard_Pause", 0);
        Assert.False(Play.Shown("Paused"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WhiskWaitsForItsCooldownAndDropsEarlierPresses() {
        Play.Start();
        Play.Hold("Keyboard_Attack", 0);
        Assert.Equal(1, Play.Count("Cat Swipe"));
        // The press at 0.3 s is dropped, not queued: a second later the count is still one, while
        // the press at about 1.3 s counts. Holding for two seconds then adds three more swipes,
        // five in all.
        Play.Seconds(0.3f);
        Play.Hold("Keyboard_Attack", 0);
        Play.Seconds(1);
        Assert.Equal(1, Play.Count("Cat Swipe"));
        Play.Hold("Keyboard_Attack", 0);
        Assert.Equal(2, Play.Count("Cat Swipe"));
        Play.Seconds(1);
        Play.Hold("Keyboard_Attack", 2);
        Assert.Equal(5, Play.Count("Cat Swipe"));
    }

    [Fact]
    public void TouchButtonsWalkAndWhiskAndHideOnPauseAndGameOver() {
        // On Android the touch buttons only show after the tap at (640, 324), the point MenuTests
        // clicks to start play.
        Play.Load(RuntimePlatform.Android);
        Assert.False(Play.Shown("LeftTouch"));
        Play.Tap(640, 324);
        Assert.True(Play.Shown("LeftTouch") && Play.Shown("RightTouch") && Play.Shown("SwipeTouch"));
        Input.SetTouch(new Vector2(100, 100), TouchPhase.Began);
        Play.Seconds(0.5f);
        Input.SetTouch(new Vector2(100, 100), TouchPhase.Ended);
        Play.Frames(1);
        Vector3 left = Play.Cat;
        Assert.True(left.x < -1);
        Play.Seconds(0.5f);
        Assert.True(Vector3.Distance(left, Play.Cat) < 0.01f);
        Play.Tap(1200, 100);
        Play.Frames(1);
        Assert.Equal(1, Play.Count("Cat Swipe"));
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("LeftTouch"));
        Play.Key(KeyCode.Escape);
        Assert.True(Play.Shown("LeftTouch"));
        Play.DestroyEarth();
        Assert.False(Play.Shown("LeftTouch") || Play.Shown("SwipeTouch"));
    }

    [Fact]
    public void GravityKeepsTheCatUprightOnTheSurfaceAndOffItTheCatFloats() {
        Play.Start();
        Transform cat = Play.Find("Cat").transform;
        Animator animator = cat.GetComponent<Animator>();
        Play.Hold("Keyboard_Left", 1);
        // To one decimal place the cat walks on radius 3.5, with its up vector within 5 degrees of
        // the line from the origin.
        Assert.Equal(3.5f, Play.Cat.magnitude, 1);
        Assert.True(Vector3.Angle(cat.up, Play.Cat) < 5);
        Assert.False(animator.GetBool("Floating"));
        float angle = Play.Angle(Play.Cat);
        // Moved out to radius 6 on the same line, the cat floats: walking left for 0.3 s keeps its
        // angle within half a degree while it falls inward, and once it has landed the same key
        // turns it by more than 5 degrees.
        cat.position = Play.Cat.normalized * 6;
        Play.Frames(1);
        Assert.True(animator.GetBool("Floating"));
        Input.SetButton("Keyboard_Left", true);
        Play.Seconds(0.3f);
        Assert.InRange(Play.Angle(Play.Cat), angle - 0.5f, angle + 0.5f);
        Assert.True(Play.Cat.magnitude < 6);
        Play.Until(() => !animator.GetBool("Floating"), 3);
        Play.Seconds(0.3f);
        Assert.Equal(3.5f, Play.Cat.magnitude, 1);
        Assert.True(Play.Angle(Play.Cat) > angle + 5);
    }

    [Fact]
    public void CameraCentresTheEarthFollowsAFarCatAndZooms() {
        Play.Start();
        Camera camera = Camera.main;
        Assert.Equal(8, camera.orthographicSize);
        camera.transform.position = new Vector3(3, 2, -10);
        Play.Seconds(1);
        Assert.True(((Vector2)camera.transform.position).magnitude < 0.05f);
        GameObject cat = Play.Find("Cat");
        // From the starting size of 8, a stunned cat far out at radius 10 becomes the camera's
        // parent, and ZoomIn and ZoomOut then reach about 5 and 12 within 1.1 s.
        cat.SendMessage("Stun");
        cat.transform.position = new Vector3(0, 10);
        Play.Seconds(0.5f);
        Assert.Equal(cat.transform, camera.transform.parent);
        camera.SendMessage("ZoomIn");
        Play.Seconds(1.1f);
        Assert.InRange(camera.orthographicSize, 5, 5.1f);
        camera.SendMessage("ZoomOut");
        Play.Seconds(1.1f);
        Assert.InRange(camera.orthographicSize, 11.9f, 12);
    }

    [Fact]
    public void ArmsKeepTheirScaleWhenTheCatTurns() {
        Play.Start();
        Play.Hold("Keyboard_Left", 0.2f);
        // Facing left flips the cat's X scale to -1, while ArmLeft's local X scale stays at 1.
        Assert.Equal(-1, Play.Find("Cat").transform.localScale.x);
        Assert.Equal(1, Play.Find("ArmLeft").transform.localScale.x);
    }
}
