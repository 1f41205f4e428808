/*
 * Plays through the enemy waves and checks their order and pacing, the basic and rubber asteroids,
 * the alien ship's laser, and the dog boss with its tractor beam, its defeat and the level end.
 * Scores read through GameManager show what each kill is worth: 10 for a cracked basic asteroid,
 * 20 for a rubber bounce and 50 for the ship.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests {
    [Fact]
    public void WavesRunInLevelOrderEachOnceTheLastWaveIsGone() {
        Play.Start();
        Spawner spawner = Play.Find("Spawner").GetComponent<Spawner>();
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "Wave " + i), spawner.pulseCollection.GetWaveNames());
        Play.Until(() => Play.Text("WaveText") == "Wave 1 / 10", 4);
        Assert.Equal(3, GameManager.GetEnemyCount());
        Play.Until(() => GameManager.GetEnemyCount() == 0, 20);
        // The next wave follows between 2.5 and 3.5 seconds after the last enemy is gone.
        Play.Seconds(2.5f);
        Assert.Equal("Wave 1 / 10", Play.Text("WaveText"));
        Play.Seconds(1);
        Assert.Equal("Wave 2 / 10", Play.Text("WaveText"));
        Assert.Equal(3, GameManager.GetEnemyCount());
    }

    [Fact]
    public void SkipWavesStartsAtALaterWave() {
        Play.Start(skipWaves: 2);
        Play.Seconds(3.5f);
        Assert.Equal("Wave 3 / 10", Play.Text("WaveText"));
        Assert.Single(Play.Enemies("AlienSpaceship"));
    }

    [Fact]
    public void BasicAsteroidSpinsInAndCracksOnTheArmOrTheEarth() {
        Play.Start();
        Play.Until(() => Play.Enemies("Asteroid_Basic").Length == 1, 4);
        Transform rock = Play.Enemies("Asteroid_Basic")[0].transform;
        Vector3 position = rock.position;
        Quaternion rotation = rock.rotation;
        Play.Frames(10);
        Assert.True(rock.position.magnitude < position.magnitude);
        Assert.NotEqual(rotation, rock.rotation);
        // The first crack scores 10 while the Earth is still at 9; a later asteroid cracks on the
        // Earth itself, costing one life and one Earth Impact.
        Play.Until(() => GameManager.GetScore() == 10, 10);
        Assert.Equal(1, Play.Count("Basic Asteroid Crack"));
        Assert.Equal(9, Play.Earth.currentLife);
        Play.Until(() => Play.Earth.currentLife == 8, 10);
        Assert.Equal(2, Play.Count("Basic Asteroid Crack"));
        Assert.Equal(1, Play.Count("Earth Impact"));
    }

    [Fact]
    public void RubberAsteroidBouncesBackThroughOtherEnemiesAndLeavesTheView() {
        Play.Start(skipWaves: 1);
        Play.Until(() => Play.Count("Rubber Asteroid Bounce") == 1, 12);
        GameObject rubber = Play.Enemies("Asteroid_Rubber")[0];
        Assert.Equal(20, GameManager.GetScore());
        Assert.Equal(new Vector2(0, 1), rubber.GetComponent<AsteroidRubber>().direction);
        GameObject rock = Play.Spawn("Asteroid_Basic", 0, 7);
        GameObject ship = Play.Spawn("AlienSpaceship", 0, 9.5f);
        Play.Seconds(1);
        // Bounced straight out along (0, 1), the rubber asteroid destroys the rock at radius 7 and
        // the ship at 9.5 on its way: 20 + 10 + 50 = 80. It is then gone without hurting the
        // Earth.
        Assert.False(rock);
        Play.Until(() => !ship, 1);
        Assert.Equal(80, GameManager.GetScore());
        Play.Until(() => !rubber, 3);
        Assert.Equal(9, Play.Earth.currentLife);
    }

    [Fact]
    public void SideArmsDeflectRubberAsteroidsByTheirAngle() {
        Play.Start();
        AsteroidRubber left = Play.Spawn("Asteroid_Rubber", -1, 4.6f).GetComponent<AsteroidRubber>();
        AsteroidRubber right = Play.Spawn("Asteroid_Rubber", 1, 4.6f).GetComponent<AsteroidRubber>();
        // leftBack and rightBack point from each spawn point towards the origin, so their
        // negatives point outward. The rock at x = -1 leaves on the outward line turned +30
        // degrees, the one at x = 1 on it turned -30 degrees, and the two bounces score 2 × 20 =
        // 40.
        Vector2 leftBack = -new Vector2(-1, 4.6f).normalized, rightBack = -new Vector2(1, 4.6f).normalized;
        Play.Frames(2);
        Assert.True(left.isBouncing && right.isBouncing);
        Assert.True(Vector2.Distance(Quaternion.Euler(0, 0, 30) * -leftBack, left.direction) < 0.01f);
        Assert.True(Vector2.Distance(Quaternion.Euler(0, 0, -30) * -rightBack, right.direction) < 0.01f);
        Assert.Equal(40, GameManager.GetScore());
    }

    [Fact]
    public void AlienShipChargesAndShootsTheEarthUntilTheCatDestroysIt() {
        Play.Start(skipWaves: 2);
        Play.Until(() => Play.Enemies("AlienSpaceship").Length == 1, 4);
        Transform ship = Play.Enemies("AlienSpaceship")[0].transform;
        Play.Until(() => Play.Count("AlienSpaceship Charging Laser") == 1, 15);
        Vector3 stop = ship.position;
        float life = 0;
        // life holds the Earth's life up to the frame before the shot starts, so the shot is
        // checked to cost exactly one life, and the ship must stay where it stopped to charge.
        Play.Until(() => {
            if (Play.Count("AlienSpaceship Shooting Laser") == 0) life = Play.Earth.currentLife;
            return Play.Count("AlienSpaceship Shooting Laser") == 1;
        }, 4.5f);
        Assert.Equal(life - 1, Play.Earth.currentLife);
        Assert.Equal(stop, ship.position);
        int score = GameManager.GetScore();
        Input.SetButton("Keyboard_Left", true);
        Play.Until(() => !ship, 5);
        // With left held, the ship is destroyed within five seconds and is worth 50 points.
        Assert.Equal(score + 50, GameManager.GetScore());
    }

    [Fact]
    public void BossEntersTauntsCirclesAboveTheCatAndStunsIt() {
        Play.Start(skipWaves: 9);
        Play.Until(() => Play.Enemies("Boss_Dog").Length == 1, 4);
        Play.Frames(1);
        // The music switches to BossTheme a frame after the boss appears, and by its taunt the
        // camera has zoomed out past 11.5.
        Assert.Equal("BossTheme", SoundManager.connection);
        Play.Until(() => Play.Count("Dog Taunt") == 1, 10);
        Assert.True(Camera.main.orthographicSize > 11.5f);
        Play.Hold("Keyboard_Left", 1);
        Transform boss = Play.Enemies("Boss_Dog")[0].transform;
        Play.Until(() => Play.Count("Dog Tractor Beam Lifts Cat") == 1, 10);
        // The beam lifts the cat only with the boss within 5 degrees of it by Play.Angle, and a
        // second later the cat is within 0.3 of the boss's StunPoint.
        Assert.InRange(Play.Angle(boss.position) - Play.Angle(Play.Cat), -5, 5);
        Play.Seconds(1);
        Assert.True(Vector3.Distance(Play.Cat, boss.Find("StunPoint").position) < 0.3f);
        Assert.NotEmpty(Play.Enemies("Asteroid_Basic"));
    }

    [Fact]
    public void BossHurtWhileChargingGoesBackToCirclingWithoutTheStun() {
        Play.Start(skipWaves: 9);
        Play.Until(() => Play.Count("Dog Tractor Beam") == 1, 20);
        BossDog boss = Play.Enemies("Boss_Dog")[0].GetComponent<BossDog>();
        boss.SendMessage("Hurt");
        // A hurt during the beam's charge takes life to 2 and cancels the lift: for two seconds
        // there is no lift sound and the cat stays on radius 3.5.
        Assert.Equal(2, boss.life);
        Play.Seconds(2);
        Assert.Equal(0, Play.Count("Dog Tractor Beam Lifts Cat"));
        Assert.Equal(3.5f, Play.Cat.magnitude, 1);
    }

    [Fact]
    public void BouncedRubberDefeatsTheBossAndTheLevelEnds() {
        Play.Start(skipWaves: 9);
        Play.Until(() => Play.Count("Dog Taunt") == 1, 10);
        GameObject boss = Play.Enemies("Boss_Dog")[0];
        boss.GetComponent<BossDog>().life = 1;
        Play.Find("Earth").SendMessage("Hurt", 2);
        Play.Spawn("Asteroid_Rubber", 0, 5.2f);
        // With the boss's life set to 1, the bounced rubber asteroid defeats it; a second one adds
        // only its 20 bounce points and no second defeat.
        Play.Seconds(1);
        Assert.Equal(1, Play.Count("The Dog Defeated"));
        int score = GameManager.GetScore();
        Play.Spawn("Asteroid_Rubber", 0, 5.2f);
        Play.Seconds(1);
        Assert.Equal(score + 20, GameManager.GetScore());
        Assert.Equal(1, Play.Count("The Dog Defeated"));
        Assert.False(Play.Shown("LevelComplete"));
        // LevelComplete appears between one and four seconds after the defeat, with GameComplete
        // music, the Earth back from 7 to 9, the cat dancing and the wave text hidden. Two seconds
        // later the camera is back near size 8 and both end buttons show.
        Play.Seconds(3);
        Assert.True(Play.Shown("LevelComplete"));
        Assert.Equal("GameComplete", SoundManager.connection);
        Assert.Equal(9, Play.Earth.currentLife);
        Assert.True(Play.Shown("EarthCompleted"));
        Assert.True(Play.Find("Cat").GetComponent<Animator>().GetBool("Dancing"));
        Assert.False(Play.Shown("WaveText"));
        Assert.False(Play.Shown("TryAgainButton"));
        Play.Seconds(2);
        Assert.InRange(Camera.main.orthographicSize, 8, 8.1f);
        Assert.True(Play.Shown("QuitButton") && Play.Shown("TryAgainButton"));
        Play.Until(() => !boss, 10);
    }
}
