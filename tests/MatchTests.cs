/*
 * Plays the Match scene and checks its rules end to end: kick-off timing, saved menu settings, AI
 * strikers, nitro, jumps and camera, ball pushes, goals, pause, the final panels, money doubling
 * and leaving. Each test drives the scene with text commands (click, wait, key, release, touch,
 * pref, scene). It reads results from named objects, printed text, saved preferences and rigidbody
 * velocities. KickOff and Goals chain these commands, and TournamentWon builds on both.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Tapping ResumeGame starts the countdown; two seconds is past the whistle, which comes
    /// between 1.4 and 1.6 seconds, as the first test checks.
    /// </summary>
    static readonly string[] KickOff = { "click CanvasController ResumeGame", "wait 2" };

    /// <summary>
    /// Each goal waits 2 seconds, declines the replay with NoReplay, then waits 1 second so the
    /// next touch finds the ball set out again.
    /// </summary>
    static Play Goals(Play play, string gate, int count)
    {
        for (int i = 0; i < count; i++)
            play.Run($"touch {gate} OnTriggerEnter Ball(Clone)", "wait 2", "click CanvasController NoReplay", "wait 1");
        return play;
    }

    /// <summary>
    /// Three away goals reach the default target of 3, at $500 each, giving the $1500 checked
    /// below.
    /// </summary>
    static Play TournamentWon() => Goals(new Play("Match").Run(KickOff), "AwayGate", 3);

    static CanvasController Canvas => Play.Get<CanvasController>("CanvasController");

    [Fact]
    public void TournamentKickOffWaitsForTheTapThenTheWhistle()
    {
        // Before the tap the time scale stays 0 and no car has control, even after three seconds.
        Play play = new Play("Match").Run("wait 3");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("MyCar").Length);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("EnemyCar").Length);
        Assert.Equal("SCORE 3 GOALS TO WIN MATCH", Play.Text("Hint"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Play.Get<RCC_CarControllerV3>("MyCar(Clone)").canControl);

        // Control is still off 1.4 seconds after the tap and on at 1.6, for the player, the team
        // mate and both enemies.
        play.Run("click CanvasController ResumeGame", "wait 1.4");
        Assert.False(Play.Get<RCC_CarControllerV3>("MyCar(Clone)").canControl);
        play.Run("wait 0.2");
        Assert.True(Play.Get<RCC_CarControllerV3>("MyCar(Clone)").canControl);
        Assert.All(GameObject.FindGameObjectsWithTag("EnemyCar"), car => Assert.True(car.GetComponent<ForwardAi>().canControl));
        Assert.True(Play.Get<ForwardAi>("TeamMate(Clone)").canControl);
    }

    [Fact]
    public void FriendlyKickOffAppliesTheSavedSettings()
    {
        // Opponents 3 gives three cars a side, ScoreMode 5 the goal target, Map 2 the shown map,
        // FriendlyAway 4 the enemy body material, Sound 0 a muted listener and Control 2
        // accelerometer steering.
        new Play("Menu").Run("pref Mode 1", "pref Opponents 3", "pref ScoreMode 5", "pref FriendlyAway 4", "pref Map 2",
            "pref Sound 0", "pref Control 2", "scene Match", "click CanvasController ResumeGame");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("MyCar").Length);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("EnemyCar").Length);
        Assert.Equal("SCORE 5 GOALS TO WIN MATCH", Play.Text("Hint"));
        Assert.True(Play.Shown("Map2") && !Play.Shown("Map0"));
        Renderer body = GameObject.FindGameObjectWithTag("EnemyCar").transform.Find("Chassis").Find("CarMiniBody").GetComponent<Renderer>();
        Assert.Equal("Country4", body.sharedMaterial.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
    }

    [Fact]
    public void StrikersDriveAtTheBallAfterTheWhistle()
    {
        new Play("Match").Run(KickOff);
        GameObject enemy = GameObject.FindGameObjectWithTag("EnemyCar"), ball = GameObject.Find("Ball(Clone)");
        Vector3 toBall = ball.transform.position - enemy.transform.position;
        Vector3 velocity = enemy.GetComponent<Rigidbody>().velocity;
        Assert.InRange(Play.Dot(velocity, toBall) / Play.Flat(toBall), 9.9f, 10.1f);
    }

    [Fact]
    public void NitroJumpAndCameraFollowThePlayersControls()
    {
        // One second of holding F must bring the speed near 12.5, and three more seconds just
        // above 30.
        Play play = new Play("Match").Run(KickOff).Run("key F", "wait 1");
        Rigidbody car = Play.Body("MyCar(Clone)");
        Assert.InRange(car.velocity.magnitude, 12.2f, 12.8f);
        play.Run("wait 3");
        Assert.InRange(car.velocity.magnitude, 30f, 30.25f);

        // Holding LeftControl for 1.5 seconds and then releasing it must leave an upward speed
        // near 7.5.
        play.Run("release F", "key LeftControl", "wait 1.5", "release LeftControl", "wait 0.02");
        Assert.InRange(car.velocity.y, 7.4f, 7.6f);

        play.Run("wait 0.2");
        Vector3 before = car.velocity;
        Vector3 toBall = Vector3.Normalize(GameObject.Find("Ball(Clone)").transform.position - car.transform.position);
        // Jump must add about 15 to the velocity along the unit direction toward the ball.
        play.Run("click CanvasController Jump");
        Assert.InRange(Play.Dot(car.velocity - before, toBall), 14.9f, 15.1f);

        VehicleCamera view = Play.Get<VehicleCamera>("Main Camera");
        // ChangeCamera cycles the follow distance through 2 (with SideCamera shown), 4, then back
        // to 6.
        play.Run("click CanvasController ChangeCamera");
        Assert.True(view.distance == 2 && Play.Shown("SideCamera"));
        play.Run("click CanvasController ChangeCamera");
        Assert.True(view.distance == 4 && !Play.Shown("SideCamera"));
        play.Run("click CanvasController ChangeCamera");
        Assert.Equal(6, view.distance);

        // The buttons must match the keys: Nitro like F, PreJump then Jump like LeftControl; an
        // uncharged Jump four seconds later gives about 5 upward.
        play = new Play("Match").Run(KickOff).Run("click CanvasController Nitro", "wait 1");
        car = Play.Body("MyCar(Clone)");
        Assert.InRange(car.velocity.magnitude, 12.2f, 12.8f);
        play.Run("click CanvasController NitroOff", "click CanvasController PreJump", "wait 1.5", "click CanvasController Jump");
        Assert.InRange(car.velocity.y, 7.4f, 7.6f);
        play.Run("wait 4", "click CanvasController Jump");
        Assert.InRange(car.velocity.y, 4.9f, 5.1f);
    }

    [Fact]
    public void CarsPushTheBallTowardTheGateTheyAttack()
    {
        Play play = new Play("Match").Run(KickOff).Run("key F", "wait 3");
        Rigidbody ball = Play.Body("Ball(Clone)");
        Vector3 before = ball.velocity;
        // A player car's hit must push the ball toward the away gate and an enemy's toward the
        // home gate, as a positive dot product with the way to that gate.
        play.Run("touch Ball(Clone) OnCollisionEnter MyCar(Clone)");
        Assert.True(Play.Dot(ball.velocity - before, Canvas.awayGate.transform.position - ball.transform.position) > 0);

        before = ball.velocity;
        play.Run("touch Ball(Clone) OnCollisionEnter EnemyCar(Clone)");
        Assert.True(Play.Dot(ball.velocity - before, Canvas.homeGate.transform.position - ball.transform.position) > 0);

        play.Run("wait 0.02");
        Assert.False(ball.GetComponent<Shooting>().trail[0].enabled);
        // Player hits go on until the ball passes 20, or 50 hits; one frame later the first trail,
        // off after the slower hits, is on.
        for (int i = 0; i < 50 && ball.velocity.magnitude <= 20; i++) play.Run("touch Ball(Clone) OnCollisionEnter MyCar(Clone)");
        play.Run("wait 0.02");
        Assert.True(ball.GetComponent<Shooting>().trail[0].enabled);
    }

    [Fact]
    public void GoalsScoreThrowTheCarsAndKickOffAgain()
    {
        Play play = new Play("Match").Run(KickOff);
        GameObject ball = GameObject.Find("Ball(Clone)");
        // The second touch repeats the goal with the same ball; only one $500 line may print, so a
        // goal counts once.
        play.Run("touch AwayGate OnTriggerEnter Ball(Clone)");
        Host.Touch(GameObject.Find("AwayGate"), "OnTriggerEnter", ball);
        Assert.Single(play.Printed.Split('\n'), line => line.StartsWith("HUD text $500 over AwayGate"));
        Assert.False(ball.activeSelf);
        Assert.All(GameObject.FindGameObjectsWithTag("EnemyCar").Concat(GameObject.FindGameObjectsWithTag("MyCar")),
            car => Assert.InRange(Play.Flat(car.GetComponent<Rigidbody>().velocity), 36.9f, 37.2f));

        // The score text changes between 0.45 and 0.55 seconds after the goal, along with $500
        // saved and a red net.
        play.Run("wait 0.45");
        Assert.Equal("0", Play.Text("HomeScore"));
        play.Run("wait 0.1");
        Assert.Equal("1", Play.Text("HomeScore"));
        Assert.Equal(500, PlayerPrefs.GetInt("MoneyEarned"));
        Assert.Equal(Color.red, Canvas.net.color);

        // Declining the replay puts the player car back at (-86, 0, -5) with a ball; a home-gate
        // goal then scores away and pays nothing.
        play.Run("wait 1.5");
        Assert.True(Play.Shown("ReplayPanel"));
        play.Run("click CanvasController NoReplay", "wait 1");
        Assert.Equal(new Vector3(-86, 0, -5), GameObject.Find("MyCar(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("Ball(Clone)"));

        play.Run("touch HomeGate OnTriggerEnter Ball(Clone)", "wait 0.6");
        Assert.Equal("1", Play.Text("AwayScore"));
        Assert.Equal(500, PlayerPrefs.GetInt("MoneyEarned"));
    }

    [Fact]
    public void PauseShowsTheMatchTypeAndScores()
    {
        Play play = Goals(new Play("Match").Run(KickOff), "AwayGate", 1).Run("click CanvasController PauseGame");
        Assert.Equal("Tournament", Play.Text("PauseMatchType"));
        Assert.Equal("1", Play.Text("PauseHomeScore"));
        Assert.Equal("0", Play.Text("PauseAwayScore"));
        Assert.Equal(0, Time.timeScale);
        play.Run("click CanvasController ResumeGame");
        Assert.False(Play.Shown("PausePanel"));

        new Play("Menu").Run("pref Mode 1", "pref Opponents 1", "scene Match", "click CanvasController PauseGame");
        Assert.Equal("Friendly Match", Play.Text("PauseMatchType"));
    }

    [Fact]
    public void MatchEndsOnTheWinOrLosePanel()
    {
        // The win shows Round Won and $1500, saves one win, switches to the finish camera and
        // parks the car at (0, 0, 50).
        TournamentWon();
        Assert.Equal("Round Won", Play.Text("RoundWon"));
        Assert.Equal("$1500", Play.Text("WinMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("Win"));
        Assert.True(Play.Shown("FinishCamera") && !Play.Shown("CarCamera"));
        Assert.Equal(new Vector3(0, 0, 50), GameObject.Find("MyCar(Clone)").transform.position);

        // With a one-goal target, conceding against one opponent loses and keeps SimpleWin at 4;
        // scoring against two wins and raises it to 5.
        Play play = new Play("Menu").Run("pref Mode 1", "pref Opponents 1", "pref ScoreMode 1", "pref SimpleWin 4", "scene Match");
        Goals(play.Run(KickOff), "HomeGate", 1);
        Assert.Equal("You lose", Play.Text("RoundLost"));
        Assert.Equal(4, PlayerPrefs.GetInt("SimpleWin"));

        play = new Play("Menu").Run("pref Mode 1", "pref Opponents 2", "pref ScoreMode 1", "pref SimpleWin 4", "scene Match");
        Goals(play.Run(KickOff), "AwayGate", 1);
        Assert.Equal("You Win", Play.Text("RoundWon"));
        Assert.Equal(5, PlayerPrefs.GetInt("SimpleWin"));
    }

    [Fact]
    public void WatchedVideoDoublesTheMoney()
    {
        TournamentWon().Run("click CanvasController DoubleMyCoin");
        Assert.Equal("$3000", Play.Text("WinMoney"));
        Assert.Equal(3000, PlayerPrefs.GetInt("MoneyEarned"));
        Assert.False(Canvas.coindouble.interactable || Canvas.coindouble2.interactable);
    }

    [Fact]
    public void LeavingShowsAnInterstitialUnlessTheVideoWasWatched()
    {
        // Restart prints an interstitial and reloads build index 1 at the tap screen; after a
        // watched video, BackToMenu prints none.
        Play play = new Play("Match").Run(KickOff).Run("click CanvasController Restart");
        Assert.Contains("interstitial shown", play.Printed);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.True(Play.Shown("TapToStart"));

        play = TournamentWon().Run("click CanvasController DoubleMyCoin");
        int before = play.Printed.Length;
        play.Run("click CanvasController BackToMenu");
        Assert.DoesNotContain("interstitial shown", play.Printed.Substring(before));
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
