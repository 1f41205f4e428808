/*
 * Checks the menus and screens around play: starting from the menu, the credits and tutorial
 * pages, pausing with Escape, game over with its Try Again and Quit buttons, the HUD texts, and
 * the music connection that SoundManager reports for each screen. Play.Load leaves the game on the
 * main menu with timeScale 0, and clicking (640, 324) starts play.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
    [Fact]
    public void StartButtonStartsPlayThenTheFirstWaveAfterTheDelay() {
        Play.Load();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("MainMenu", SoundManager.connection);
        Play.Click(640, 324);
        Play.Frames(1);
        Assert.False(Play.Shown("StartButton"));
        Assert.Equal("Score: 0", Play.Text("ScoreText"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", SoundManager.connection);
        Play.Seconds(2.5f);
        // The wave text is still empty at 2.5 seconds and reads wave 1 by 3.5.
        Assert.True(string.IsNullOrEmpty(Play.Text("WaveText")));
        Play.Seconds(1);
        Assert.Equal("Wave 1 / 10", Play.Text("WaveText"));
    }

    [Fact]
    public void CreditsTurnToPageTwoThenCloseOnTaps() {
        Play.Load(RuntimePlatform.Android);
        Play.Tap(640, 216);
        Assert.True(Play.Shown("Credits"));
        Assert.False(Play.Shown("StartButton"));
        SpriteRenderer page = Play.Find("Credits").GetComponent<SpriteRenderer>();
        // Each page turn waits half a second after the previous tap; the tap on the last page
        // closes the credits and resets the sprite to CreditsPage1.
        Play.Seconds(0.5f);
        Play.Tap(640, 600);
        Assert.Equal("CreditsPage2", page.sprite.name);
        Play.Seconds(0.5f);
        Play.Tap(640, 600);
        Assert.False(Play.Shown("Credits"));
        Assert.True(Play.Shown("StartButton") && Play.Shown("CreditButton") && Play.Shown("TutorialButton"));
        Assert.Equal("CreditsPage1", page.sprite.name);
        // Reloaded on the default platform, two clicks at the credit button's point with no wait
        // between them leave the credits closed after a frame.
        Play.Load();
        Play.Click(640, 216);
        Play.Click(640, 216);
        Play.Frames(1);
        Assert.False(Play.Shown("Credits"));
        Assert.True(Play.Shown("StartButton"));
    }

    [Fact]
    public void TutorialPagesTurnOnClicksAndTheLastClickClosesIt() {
        Play.Load();
        Play.Click(640, 108);
        Assert.True(Play.Shown("Tutorial"));
        SpriteRenderer page = Play.Find("Tutorial").GetComponent<SpriteRenderer>();
        foreach (string next in new[] { "Tutorial2", "Tutorial3" }) {
            Play.Seconds(0.5f);
            Play.Click(640, 600);
            Assert.Equal(next, page.sprite.name);
        }
        Play.Seconds(0.5f);
        Play.Click(640, 600);
        Assert.False(Play.Shown("Tutorial"));
        Assert.True(Play.Shown("StartButton") && Play.Shown("TutorialButton"));
    }

    [Fact]
    public void EscapePausesPlayAndResumesItButNotOnTheMenu() {
        Play.Load();
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("Paused"));
        Play.Click(640, 324);
        Play.Seconds(4);
        Play.Key(KeyCode.Escape);
        Assert.True(Play.Shown("Paused"));
        Assert.Equal(0, Time.timeScale);
        Transform rock = Play.Enemies("Asteroid_Basic")[0].transform;
        Vector3 cat = Play.Cat, held = rock.position;
        // While paused, holding left for a second moves neither the cat nor the rock. No
        // AudioSource reports isPlaying, because AudioSource.isPlaying is false once Pause has set
        // pausedAt.
        Input.SetButton("Keyboard_Left", true);
        Play.Seconds(1);
        Assert.Equal(held, rock.position);
        Assert.Equal(cat, Play.Cat);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).isPlaying);
        Play.Key(KeyCode.Escape);
        Assert.False(Play.Shown("Paused"));
        Assert.Equal(1, Time.timeScale);
        // Left is still held after resuming, so within ten frames the cat moves left and the rock
        // falls.
        Play.Frames(10);
        Assert.True(rock.position.y < held.y);
        Assert.True(Play.Cat.x < cat.x);
    }

    [Fact]
    public void GameOverShowsItsButtonsAndTryAgainResetsTheGame() {
        Play.Start();
        GameObject ship = Play.Spawn("AlienSpaceship", -12, 6);
        Play.Until(() => GameManager.GetScore() > 0, 10);
        Play.Seconds(1);
        float shipDistance = ship.transform.position.magnitude;
        // Game over clears the basic asteroids at once, but the ship spawned at (-12, 6) is kept
        // and drifts outward, and the cat floats past radius 5.
        Play.DestroyEarth();
        Assert.True(Play.Shown("GameOver"));
        Assert.False(Play.Shown("TryAgainButton"));
        Assert.Equal("GameOver", SoundManager.connection);
        Assert.Empty(Play.Enemies("Asteroid_Basic"));
        // Try Again and Quit appear only after 2.5 seconds; the camera zooms in to between 5 and
        // 5.5 and, five seconds on, follows the floating cat.
        Play.Seconds(2.5f);
        Assert.True(Play.Shown("QuitButton") && Play.Shown("TryAgainButton"));
        Assert.True(ship.transform.position.magnitude > shipDistance);
        Assert.True(Play.Cat.magnitude > 5);
        Assert.True(Play.Shown("StarBackground(Clone)"));
        Assert.InRange(Camera.main.orthographicSize, 5, 5.5f);
        Play.Seconds(5);
        Assert.Equal(Play.Find("Cat").transform, Camera.main.transform.parent);

        // (128, 360) is Try Again's point: the reset restores score 0, life 9, the cat at (0,
        // 3.5), an unparented camera and GamePlay music, and the first wave starts again 3.5
        // seconds later.
        Play.Click(128, 360);
        Play.Frames(2);
        Assert.False(Play.Shown("GameOver"));
        Assert.Equal("Score: 0", Play.Text("ScoreText"));
        Assert.Equal(9, Play.Earth.currentLife);
        Assert.True(Vector3.Distance(new Vector3(0, 3.5f), Play.Cat) < 0.01f);
        Assert.Null(Camera.main.transform.parent);
        Assert.Equal("GamePlay", SoundManager.connection);
        Play.Seconds(1);
        Assert.Equal(3.5f, Play.Cat.magnitude, 1);
        Play.Seconds(2.5f);
        Assert.Equal("Wave 1 / 10", Play.Text("WaveText"));
        Assert.Equal(3, GameManager.GetEnemyCount());
    }

    [Fact]
    public void QuitOnTheGameOverScreenEndsTheRun() {
        Play.Start();
        Play.DestroyEarth();
        Play.Seconds(2.5f);
        // (1152, 360) is Quit's point, clicked once both buttons show after 2.5 s.
        Play.Click(1152, 360);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ScoreAndTextsShowOnTheHud() {
        Play.Start();
        GameManager.AddScore(15);
        HUD.ChangeCenterText("Ready");
        Play.Frames(1);
        Assert.Equal("Score: 15", Play.Text("ScoreText"));
        Assert.Equal("Ready", Play.Text("CenterText"));
        Play.Seconds(3);
        Assert.Equal("Wave 1 / 10", Play.Text("WaveText"));
    }

    [Fact]
    public void MusicFollowsTheScreensAndCappedSoundsPlayOnce() {
        Play.Load();
        Assert.Equal("MainMenu", SoundManager.connection);
        Play.Click(640, 324);
        Assert.Equal("GamePlay", SoundManager.connection);
        Play.Spawn("AlienSpaceship", -12, 6);
        Play.Spawn("AlienSpaceship", 12, 6);
        Play.Frames(2);
        // Two flying ships start only one Flying sound between them.
        Assert.Equal(1, Play.Count("AlienSpaceShip Flying"));
        Play.Hold("Keyboard_Attack", 0.1f);
        Assert.Equal(1, Play.Count("Cat Swipe"));
        Play.DestroyEarth();
        Assert.Equal("GameOver", SoundManager.connection);
        Assert.Equal(1, Play.Count("Earth Dies Explosion"));
    }
}
