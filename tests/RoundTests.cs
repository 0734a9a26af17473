/*
 * Drives rounds through Play scripts of touches, waits and clicks, then checks the game state. It
 * covers the start delay and free fish, steering, eating and collecting, and game over with its
 * records. It also covers the scoring and shark rules of skins 91 and 84, input and pause guards,
 * mission progress and a mute that outlasts a relaunch. Play.Launch(false) starts again from the
 * save the previous launch wrote.
 */
using System;
using Obdevel;
using UnityEngine;
using Xunit;

public class RoundTests
{
    static BoidController Player
    {
        get { return BoidController.m_playerBoidController; }
    }

    // Moves the fish onto the player's first fish and runs a frame.
    static string Meet(Component p_fish)
    {
        p_fish.transform.position = Player.m_boids[0].transform.position;
        return Play.Run("wait 0.1");
    }

    /// <summary>
    /// Gives the user a skin, selects it from the skin list and pauses so the choice is saved. It
    /// then relaunches from that save and holds a touch for 3.5 s, which in the tests below leaves
    /// a round running.
    /// </summary>
    static void StartWith(int p_skin)
    {
        Play.Launch();
        Game.User.m_skins.Add(p_skin);
        Play.Run("click Skin" + p_skin + " Select", "pause");
        Play.Launch(false, "touch down", "wait 3.5", "touch up");
    }

    [Fact]
    public void ARoundCountsDownTurnsGrowsCollectsAndEndsWhenTheSchoolIsEaten()
    {
        // Free fish are still absent 1.9 s after the touch goes down, and there are 12 once
        // another 0.2 s, the release and one more second have passed.
        Play.Launch(true, "touch down", "wait 1.9");
        BoidController free = Play.Find<BoidController>("FreeFish");
        Assert.Empty(free.m_boids);
        Play.Run("wait 0.2", "touch up", "wait 1");
        Assert.Equal(12, free.m_boids.Count);

        float angle = LeftRightMove._currentAngle;
        Play.Run("click Controls OnPointerDown true", "wait 1", "click Controls OnPointerUp true");
        // Adding 360 before the modulo keeps the drop in 0..360 even when the angle wraps past
        // zero. A second of pressing turns the heading by 150 to 170 degrees, and a second after
        // release changes nothing.
        Assert.InRange((angle - LeftRightMove._currentAngle + 360) % 360, 150, 170);
        angle = LeftRightMove._currentAngle;
        Play.Run("wait 1");
        Assert.Equal(angle, LeftRightMove._currentAngle);

        BoidFlocking fish = free.m_boids[0];
        string printed = Meet(fish);
        Assert.Contains(fish, Player.m_boids);
        Assert.Equal(4, GameController.Score);
        Assert.Equal(1, Game.User.MissionCurrent.m_progression);

        printed += Meet(Array.Find(UnityEngine.Object.FindObjectsOfType<CircleCollider2D>(), c => c.name == "Coin(Clone)"));
        Assert.Equal(1, Game.User.m_currency);
        Assert.Contains("[sound] Item", printed);
        Assert.Contains("[sound] Currency", printed);

        // When the school is eaten, the game-over popup opens and the score is reported. The
        // round's 4 becomes the best score and counts as one game, both overall and for the
        // mission.
        printed = Play.Eaten() + Play.Run("screen");
        Assert.True(GameController.IsGameOver);
        Assert.Contains("popups: GameOver", printed);
        Assert.Contains("Reported score", printed);
        Assert.Equal(4, Game.User.m_bestScore);
        Assert.Equal(1, Game.User.m_gameCounter);
        Assert.Equal(1, Game.User.MissionCurrent.m_gameCount);
    }

    [Fact]
    public void Skin91CountsFiveKillsToTenSecondsOfSharkModeMutedWholeAndKeepsItsOwnRecord()
    {
        StartWith(91);
        BoidController puffers = Play.Find<BoidController>("Puffers");
        puffers.Generate(3, Game.Data.m_defaultGameSkin.m_pufferFish);
        string printed = "";
        for (int i = 0; i < 5; i++)
        {
            Assert.False(GameController.SharkMode);
            printed += Meet(puffers.m_boids[0]);
        }
        // The fifth kill turns shark mode on. The shark loop sound starts, the hostile sharks are
        // cleared and the player's first fish is scaled to 2.5.
        Assert.True(GameController.SharkMode);
        Assert.Contains("[sound] Shark (loop)", printed);
        Assert.Empty(Play.Find<BoidController>("Sharks").m_boids);
        Assert.Equal(Vector3.one * 2.5f, Player.m_boids[0].transform.localScale);

        Meet(puffers.m_boids[0]);
        Assert.Equal(60, GameController.Score);
        Assert.Equal(0, GameController.KillCount);

        // Muting inside the ten seconds means no sound is printed when shark mode ends and one
        // shark comes back. The 60 then counts as this skin's own record, not the normal best.
        printed = Play.Run("click AudioSystem ToggleMute", "wait 10");
        Assert.False(GameController.SharkMode);
        Assert.DoesNotContain("[sound]", printed);
        Assert.Single(Play.Find<BoidController>("Sharks").m_boids);

        Play.Eaten();
        Assert.Equal(60, Game.User.m_bestScoreSpecial2);
        Assert.Equal(0, Game.User.m_bestScore);
    }

    [Fact]
    public void Skin84EatsFreeFishForOneTwoThreeAndKeepsItsOwnRecord()
    {
        StartWith(84);
        BoidController puffers = Play.Find<BoidController>("Puffers");
        Meet(puffers.m_boids[0]);
        Meet(puffers.m_boids[0]);
        // With skin 84, two puffers make 3, the big fish brings the score to 6 and the sardine to
        // 10. The sardine is eaten rather than joining, and it adds no mission progress.
        Assert.Equal(3, GameController.Score);
        Meet(Play.Find<BoidController>("BigFish").m_boids[0]);
        Assert.Equal(6, GameController.Score);
        BoidFlocking sardine = Play.Find<BoidController>("FreeFish").m_boids[0];
        sardine.transform.position = Player.flockCenter + Vector3.up * 20;
        Play.Run("wait 0.1");
        Meet(sardine);
        Assert.DoesNotContain(sardine, Player.m_boids);
        Assert.Equal(10, GameController.Score);
        Assert.Equal(0, Game.User.MissionCurrent.m_progression);
        Play.Eaten();
        Assert.Equal(10, Game.User.m_bestScoreSpecial1);
        Assert.Equal(0, Game.User.m_bestScore);
    }

    [Fact]
    public void GuardsOnTurnsTouchesPauseAndTheLastFish()
    {
        Play.Launch(true, "open Shop", "touch down", "touch up");
        Assert.False(GameController.Started);

        // Pressing one side and releasing with the other argument leaves the turn going: half a
        // second later the heading has moved more than 60 degrees.
        Play.Launch(true, "touch down", "wait 3.5", "touch up", "click Controls OnPointerDown false", "click Controls OnPointerUp true");
        float angle = LeftRightMove._currentAngle;
        Play.Run("wait 0.5");
        Assert.True((LeftRightMove._currentAngle - angle + 360) % 360 > 60);

        Play.Run("click PauseMenu Pause");
        Vector3 center = Player.flockCenter;
        // While paused, the pause title is on screen and the flock center stays put through a
        // second of waiting. After resuming, it moves again.
        Assert.Contains("PauseTitle", Play.Run("wait 1", "screen"));
        Assert.Equal(center, Player.flockCenter);
        Play.Run("click GameController Resume", "wait 0.5");
        Assert.NotEqual(center, Player.flockCenter);

        // One fish set on a shark leaves two in the school, and the round keeps running.
        Player.m_boids[0].transform.position = Play.Find<BoidController>("Sharks").m_boids[0].transform.position;
        Play.Run("wait 1");
        Assert.Equal(2, Player.m_boids.Count);
        Assert.False(GameController.IsGameOver);
    }

    [Fact]
    public void MissionSucceedsInTheInfoBarAndGivesWayToTheNextAfterTheGame()
    {
        Play.Launch(true, "touch down", "wait 3.5", "touch up");
        Game.User.MissionCurrent.m_progression = 4;
        Meet(Play.Find<BoidController>("FreeFish").m_boids[0]);
        // With progression set to 4, one more sardine shows the mission in the info bar. After
        // game over it reads 5/5, and Next moves on to a score mission.
        Assert.Contains("InfoText: Catch 5 Sardine", Play.Run("screen"));
        Assert.Contains("MissionProgress: 5/5", Play.Eaten() + Play.Run("screen"));
        Play.Run("click MissionController Next");
        Assert.Equal(MissionGoal.Score, Game.User.MissionCurrent.Data.m_goal);
    }

    [Fact]
    public void MuteIsKeptInTheSave()
    {
        Assert.Contains("[sound] Music", Play.Launch(true, "click AudioSystem ToggleMute"));
        // The first launch prints the music before muting. The relaunch from the save then plays a
        // round and a catch without printing any sound.
        Assert.DoesNotContain("[sound]", Play.Launch(false, "touch down", "wait 3.5", "touch up") + Meet(Play.Find<BoidController>("FreeFish").m_boids[0]));
        Assert.True(Game.User.m_mute);
    }
}
