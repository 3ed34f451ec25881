/*
 * Drives the Practice scene through the Play harness. It covers the paused start and the ball
 * serve on each arena, shot counting, targets and goal money, misses and respawns, and the end
 * panel. It also covers car controls, the camera, replay, restart, leaving and the arrow
 * animation. The seed given to Play decides which of the four arenas appears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PracticeTests
{
    /// <summary>
    /// Resumes from the paused start and lets 0.1 s pass so the car and ball exist.
    /// </summary>
    static readonly string[] Started = { "click PracticeManager Resume", "wait 0.1" };

    [Fact]
    public void PracticeStartsStillThenServesTheBallOnTheArenaPicked()
    {
        // Entering Practice resets MoneyEarned to 0, and SelectedCar 1 spawns Car2(Clone) as the
        // only MyCar. Time stays stopped with no ball until Resume.
        Play play = new Play("Menu").Run("pref MoneyEarned 700", "pref SelectedCar 1", "scene Practice", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("MoneyEarned"));
        Assert.Single(GameObject.FindGameObjectsWithTag("MyCar"));
        Assert.NotNull(Play.Get<ShotScript>("Car2(Clone)"));
        Assert.Equal(0, Time.timeScale);
        Assert.Null(GameObject.Find("Ball(Clone)"));
        // Pausing while still stopped shows the score as $0 and keeps timeScale at 0.
        play.Run("click PracticeManager Pause");
        Assert.Equal("Score", Play.Text("PauseType"));
        Assert.Equal("$0", Play.Text("PauseScore"));
        Assert.Equal(0, Time.timeScale);
        // After the car leaves the line it respawns as Car2(Clone) again, so the chosen car is
        // kept.
        play.Run("click PracticeManager Resume", "touch OutOfLine OnTriggerEnter Car2(Clone)", "wait 1.6");
        Assert.True(Play.Shown("Car2(Clone)") && !Play.Shown("Car(Clone)"));

        var arenas = new HashSet<int>();
        // Seeds are tried until each of arenas 0 to 3 has been seen once, and repeated arenas are
        // skipped.
        for (int seed = 1; arenas.Count < 4; seed++)
        {
            play = new Play("Practice", seed);
            int arena = Enumerable.Range(0, 4).Single(i => Play.Shown("Arena" + i));
            if (!arenas.Add(arena)) continue;
            play.Run(Started);
            Assert.False(Play.Shown("PausePanel") || Play.Shown("TapToStart"));
            Rigidbody ball = Play.Body("Ball(Clone)");
            Vector3 spot = Play.Get<PracticeManager>("PracticeManager").ballTransform[arena].position;
            // Flat ignores height, so only the ball's ground position is compared with the arena's
            // spot.
            Assert.True(Play.Flat(ball.transform.position - spot) < 0.2f);
            // Counting the 0.1 s in Started, only arena 3's ball moves at 0.1 s and 3.9 s. By 4.1
            // s arenas 1 to 3 are moving, while arena 0's ball stays still.
            Assert.Equal(arena == 3, Play.Flat(ball.velocity) > 0);
            play.Run("wait 3.8");
            Assert.Equal(arena == 3, Play.Flat(ball.velocity) > 0);
            play.Run("wait 0.2");
            Assert.Equal(arena != 0, Play.Flat(ball.velocity) > 0);
        }
    }

    [Fact]
    public void ShotsTargetsAndTheGoalCount()
    {
        Play play = new Play("Practice").Run(Started);
        // Two touches count as one shot, so the counter drops from 10 only to 9.
        play.Run("touch Ball(Clone) OnCollisionEnter Car(Clone)", "touch Ball(Clone) OnCollisionEnter Car(Clone)");
        Assert.Equal("9", Play.Text("ShotsRemaining"));

        // Target25 adds 250 to the plain score text.
        play.Run("touch Target25 OnTriggerExit Ball(Clone)");
        Assert.Equal("250", Play.Text("Score"));

        play.Run("wait 0.1");
        // The goal sets the dollar score to $500, not 750, so the target points are not counted in
        // it. A second goal makes it $1000.
        Assert.Contains("HUD text $500 over PracticeGoal", play.Next("touch PracticeGoal OnTriggerEnter Ball(Clone)"));
        Assert.Equal("$500", Play.Text("Score"));
        Assert.Equal(Color.red, Play.Get<Renderer>("PracticeGoal").sharedMaterial.color);
        play.Run("touch PracticeGoal OnTriggerEnter Ball(Clone)");
        Assert.Equal("$1000", Play.Text("Score"));
    }

    [Fact]
    public void MissesServeAgainOnceAndTheLastShotEndsThePractice()
    {
        Play play = new Play("Practice").Run(Started);
        foreach (string miss in new[] { "touch NoobTrigger OnTriggerEnter Ball(Clone)", "touch WallCollider OnCollisionEnter Ball(Clone)", "touch OutOfLine OnTriggerEnter Car(Clone)" })
        {
            GameObject car = GameObject.Find("Car(Clone)"), ball = GameObject.Find("Ball(Clone)");
            // Each kind of miss fires twice, 0.5 s apart. Both car and ball are replaced by 1.55
            // s, and the same car is still there 0.6 s later, so the second miss causes no second
            // respawn.
            play.Run(miss, "wait 0.5", miss, "wait 1.05");
            GameObject newCar = GameObject.Find("Car(Clone)");
            Assert.True(newCar != car && GameObject.Find("Ball(Clone)") != ball);
            Assert.NotNull(newCar.GetComponent<ShotScript>());
            play.Run("wait 0.6");
            Assert.Same(newCar, GameObject.Find("Car(Clone)"));
        }

        // Seed 13 gives arena 2. After a miss, the re-served ball reaches the same flat speed to
        // three decimals.
        play = new Play("Practice", 13).Run(Started).Run("wait 4");
        Assert.True(Play.Shown("Arena2"));
        float once = Play.Flat(Play.Body("Ball(Clone)").velocity);
        play.Run("touch NoobTrigger OnTriggerEnter Ball(Clone)", "wait 5.6");
        Assert.Equal(once, Play.Flat(Play.Body("Ball(Clone)").velocity), 3);

        foreach (int best in new[] { 300, 2000 })
        {
            // One goal and then ten car misses end the practice at $500. The best score shown is
            // the larger of the stored best and $500.
            play = new Play("Menu").Run($"pref BestPracticeScore {best}", "scene Practice").Run(Started);
            play.Run("touch PracticeGoal OnTriggerEnter Ball(Clone)");
            for (int shot = 0; shot < 10; shot++) play.Run("touch OutOfLine OnTriggerEnter Car(Clone)", "wait 1.6");
            Assert.True(Play.Shown("EndPanel"));
            Assert.Equal("$500", Play.Text("FinalScore"));
            Assert.Equal(best > 500 ? "$2000" : "$500", Play.Text("BestScore"));
        }
    }

    [Fact]
    public void ControlsReplayAndLeaving()
    {
        Play play = new Play("Practice").Run(Started).Run("click PracticeManager Jump");
        Rigidbody car = Play.Body("Car(Clone)");
        // A jump sets upward speed near 5, and a second Jump while airborne leaves it unchanged.
        Assert.InRange(car.velocity.y, 4.9f, 5.1f);
        play.Run("wait 0.2");
        float rising = car.velocity.y;
        play.Run("click PracticeManager Jump");
        Assert.Equal(rising, car.velocity.y);
        // Holding PreJump for 1.5 s raises the jump to about 7.5. A plain jump after that is back
        // to about 5, so the charge is not kept.
        play.Run("wait 2", "click PracticeManager PreJump", "wait 1.5", "click PracticeManager Jump");
        Assert.InRange(car.velocity.y, 7.4f, 7.6f);
        play.Run("wait 4", "click PracticeManager Jump");
        Assert.InRange(car.velocity.y, 4.9f, 5.1f);

        play.Run("click PracticeManager Nitro", "wait 1");
        // Nitro brings the flat speed to 12.2–12.8, and it is still in that band a second after
        // NitroOff.
        Assert.InRange(Play.Flat(car.velocity), 12.2f, 12.8f);
        play.Run("click PracticeManager NitroOff", "wait 1");
        Assert.InRange(Play.Flat(car.velocity), 12.2f, 12.8f);

        VehicleCamera view = Play.Get<VehicleCamera>("Main Camera");
        // Select is lazy, so the three ChangeCamera clicks happen only when ToArray enumerates,
        // giving distances 2, 4 and 6 in turn.
        var distances = Enumerable.Range(0, 3).Select(i => { play.Run("click PracticeManager ChangeCamera"); return view.distance; });
        Assert.Equal(new[] { 2f, 4f, 6f }, distances.ToArray());

        Assert.Contains("playing the last recording", play.Next("click PracticeManager Replay"));
        // Restart and BackToMenu each print an interstitial line. Restart returns to TapToStart,
        // and BackToMenu makes Menu the active scene.
        Assert.Contains("interstitial shown", play.Next("click PracticeManager Restart"));
        Assert.True(Play.Shown("TapToStart"));
        Assert.Contains("interstitial shown", play.Next("click PracticeManager BackToMenu"));
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ArrowStepsAThirdEachSecond()
    {
        // Resume is used without Started's wait. The offset reads 0.33 at 0.7 s and at 1.65 s, and
        // reaches 0.67 only by 1.7 s.
        Play play = new Play("Practice").Run("click PracticeManager Resume", "wait 0.7");
        Material arrow = Play.Get<Renderer>("Arrow").sharedMaterial;
        Assert.Equal(0.33, arrow.mainTextureOffset.x, 2);
        play.Run("wait 0.95");
        Assert.Equal(0.33, arrow.mainTextureOffset.x, 2);
        play.Run("wait 0.05");
        Assert.Equal(0.67, arrow.mainTextureOffset.x, 2);
    }
}
