/*
 * These tests drive the battle scene with a script of commands and then check both the text log
 * and the live scene objects. Commands include wait N, show an object, key or jc input, Run.Skip,
 * Run.Shake and Run.Press. Run.Scene runs a whole script and returns the log. Run.Start returns a
 * game handle and a log writer, so a test can run the script in steps and assert state between
 * them. Setup callbacks pass one enemy state to Run.Only and can lower database values before a
 * run. Ordering rules are checked by comparing the indexes of sound lines in the log.
 */
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle scene.</summary>
public class BattleTests
{
    /// <summary>
    /// Finds a scene object by name with Game.Find and returns its component of type T, so a test
    /// can read live state after a run.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    [Fact]
    public void PreBattleMovieIsPausedUntilSkippedThenTheGameStarts()
    {
        // This run has no Run.Skip, so after 10 waits the skip text should be showing, the reticle
        // hidden, time frozen and the timer still at zero.
        var output = Run.Scene("battle", "wait 10\nshow SkipText_Japanese\nshow Reticle\n");
        Assert.Contains("[show] SkipText_Japanese active=True", output);
        Assert.Contains("[show] Reticle active=False", output);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Get<TimeCount>("Timer").elapsedTime);

        // With Run.Skip first, 50 waits are enough for the battle UI to appear, time to run at 1
        // and the timer to pass half a second.
        output = Run.Scene("battle", Run.Skip + "wait 50\nshow Reticle\nshow PlayerHpBar\nshow SkipText_Japanese\n");
        Assert.Contains("[show] Reticle active=True", output);
        Assert.Contains("[show] SkipText_Japanese active=False", output);
        // The show line is matched as one exact string, so any change to its number format or to
        // the field order breaks this check.
        Assert.Contains("[show] PlayerHpBar active=True pos=(0.00, 0.00, 0.00) rot=(0.00, 0.00, 0.00) anchored=(0.00, 0.00) alpha=1", output);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<TimeCount>("Timer").elapsedTime > 0.5f);
        Assert.False(Game.Find("PreBattleMovieStage").activeSelf);
    }

    [Fact]
    public void MovieEndsByItsTimelineSignalInEnglish()
    {
        // There is no skip here, so the movie must end by itself within 400 waits while English
        // mode is on.
        var output = Run.Scene("battle", "wait 400\nshow SkipText_English\nshow Reticle\n", setup: () => PlayerSaveData.isEnglishMode = true);
        Assert.Contains("[show] SkipText_English active=False", output);
        Assert.Contains("[show] Reticle active=True", output);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PlayerRunsJumpsAndAvoidsOnTheKeyboard()
    {
        // With joycon off, the script holds D for 2 frames, then W for 20, taps LeftShift, waits
        // 150 frames and taps Space, with a show after each step.
        var output = Run.Scene("battle", "wait 400\nkey D down\nwait 2\nshow HHH_Player02\nkey D up\nwait 2\nkey W down\nwait 20\nshow HHH_Player02\nkey W up\n" +
            "key LeftShift down\nwait 1\nkey LeftShift up\nwait 10\nshow HHH_Player02\nwait 150\nkey Space down\nwait 1\nkey Space up\nwait 5\nshow HHH_Player02\n", joycon: false);
        // Skip(1) drops the first show, taken while D was held, so shows[0], shows[1] and shows[2]
        // follow the W, LeftShift and Space steps.
        var shows = output.Split('\n').Where(l => l.StartsWith("[show] HHH_Player02")).Skip(1).ToArray();
        Assert.Contains("StickDirection=2", output.Split('\n').First(l => l.StartsWith("[show] HHH_Player02")));
        Assert.Contains("ActionNum=2 StickDirection=0", shows[0]);
        // After 20 frames of W the height is 0.08 and the z position falls between 4.00 and 6.99.
        Assert.Matches(@"pos=\(0\.\d\d, 0\.08, [4-6]\.\d\d\)", shows[0]);
        Assert.Contains("ActionNum=3", shows[1]);
        Assert.Contains("isGround=False", shows[1]);
        Assert.Contains("ActionNum=6", shows[2]);
        var lines = output.Split('\n');
        // IndexOf gives -1 for a missing line, so requiring jump > 0 also checks that the line is
        // present; the chain then forces the order jump, land, avoid.
        int jump = System.Array.IndexOf(lines, "[sound] SFX 6"), land = System.Array.IndexOf(lines, "[sound] SFX 7"), avoid = System.Array.IndexOf(lines, "[sound] SFX 8");
        Assert.True(jump > 0 && land > jump && avoid > land);
        Assert.Equal(26, Game.Find("HHH_Player02").layer);
    }

    [Fact]
    public void CameraTurnsWithTheStickResetsToTheEnemyAndTellsThePunchRange()
    {
        var output = Run.Scene("battle", Run.Skip + "show Reticle\njc R stick 1 0\nwait 4\njc R stick 0 0\nshow ScreenRoot\n" +
            "jc R stick 1 0\nwait 30\njc R stick 0 0\nwait 1\nshow Reticle\nkey Q down\nwait 1\nkey Q up\nwait 30\nshow ScreenRoot\n",
            setup: () => Run.Only(EnemyController.State.Idle));
        // roots[0] is the camera after 4 frames of right stick; roots[1] is after the longer turn
        // and the Q reset.
        var roots = output.Split('\n').Where(l => l.StartsWith("[show] ScreenRoot")).ToArray();
        Assert.Contains("sprite=ReticleCanPunch", output.Split('\n').First(l => l.StartsWith("[show] Reticle")));
        // Over the enemy the aim assist halves the turn: 4 steps of 3 x 0.5.
        Assert.Contains("rot=(0.00, 6.00, 0.00)", roots[0]);
        Assert.Contains("sprite=ReticleCannotPunch", output.Split('\n').Last(l => l.StartsWith("[show] Reticle")));
        // After the Q reset, yaw and roll are back to 0.00 and only a non-negative pitch remains.
        Assert.Matches(@"rot=\(\d+\.\d\d, 0\.00, 0\.00\)", roots[1]);

        // Reset from high in a jump: the camera looks down at the enemy and keeps that pitch.
        output = Run.Scene("battle", Run.Skip + Run.Press("R", "DPAD_RIGHT") + "wait 20\nkey Q down\nwait 1\nkey Q up\nwait 60\nshow ScreenRoot\n",
            setup: () => Run.Only(EnemyController.State.Idle));
        // The pitch after a reset mid-jump must fall between 1.00 and 9.99.
        Assert.Matches(@"ScreenRoot .*rot=\([1-9]\.\d\d, 0\.00, 0\.00\)", output);
    }

    [Fact]
    public void PunchDamagesTheEnemyAndAMissComesBack()
    {
        // A single left shake on an idle enemy should play cue 12, send an impulse to Hand_L and
        // leave the enemy at hp=1970.
        var output = Run.Scene("battle", Run.Skip + Run.Shake("L") + "wait 150\nshow Enemy\nshow Hand_L\n", setup: () => Run.Only(EnemyController.State.Idle));
        Assert.Contains("[sound] SFX 12", output);
        Assert.Contains("[impulse] Hand_L", output);
        Assert.Contains("hp=1970", output);
        Assert.Equal(HandController_02.State.Idle, Get<HandController_02>("Hand_L").state);
        // After 150 waits the hand must be back exactly at its HandPos_L anchor and idle.
        Assert.Equal(Game.Find("HandPos_L").transform.position, Game.Find("Hand_L").transform.position);

        // Turning the right stick for 60 frames before shaking aims away from the enemy, so this
        // punch misses; the separate log writer lets the test check states partway through.
        var game = Run.Start("battle", out var missed, () => Run.Only(EnemyController.State.Idle));
        game.Run(Run.Skip + "jc R stick 1 0\nwait 60\njc R stick 0 0\n" + Run.Shake("R") + "wait 108\n");
        // The hand is in Back at 108 frames after the shake, and in Idle 25 frames later.
        Assert.Equal(HandController_02.State.Back, Get<HandController_02>("Hand_R").state);
        game.Run("wait 25\n");
        Assert.Equal(HandController_02.State.Idle, Get<HandController_02>("Hand_R").state);
        // Cue 12 appears in the hit run above, so its absence here shows the punch missed.
        Assert.DoesNotContain("[sound] SFX 12", missed.ToString());
    }

    [Fact]
    public void GrabsAPillarRockAndThrowsItAtTheEnemy()
    {
        var output = Run.Scene("battle", Run.Skip + "wait 250\njc L stick 0 -1\nwait 25\njc L stick 0 0\njc R stick 0 -1\nwait 20\njc R stick 0 0\n" +
            Run.Press("R", "SHOULDER_1") + "wait 80\njc R stick 0 1\nwait 20\njc R stick 0 0\n" + Run.Shake("R") + "wait 100\nshow Enemy\n",
            setup: () => Run.Only(EnemyController.State.RockPillar));
        var lines = output.Split('\n').ToList();
        // IndexOf with a start index only searches after the throw, so an earlier cue 26 cannot
        // satisfy the check.
        int caught = lines.IndexOf("[sound] SFX 14"), thrown = lines.IndexOf("[sound] SFX 53"), hit = lines.IndexOf("[sound] SFX 26", thrown);
        Assert.True(caught > 0 && thrown > caught && hit > thrown);
        // The hp drops by 50 here, against 30 for the bare punch in the test above.
        Assert.Contains("hp=1950", output);
        Assert.Contains("部位ダメージ：500", output);
    }

    /// <summary>
    /// Each row gives an enemy action, any extra input needed to be hit and the player hp expected
    /// after 300 waits; the BodyPress row moves forward for 150 frames first.
    /// </summary>
    [Theory]
    [InlineData(EnemyController.State.Punch, "", 930f)]
    [InlineData(EnemyController.State.ChargePunch, "", 850f)]
    [InlineData(EnemyController.State.BodyPress, "jc L stick 0 1\nwait 150\njc L stick 0 0\n", 850f)]
    [InlineData(EnemyController.State.StoneThrowing, "", 900f)]
    [InlineData(EnemyController.State.RockPillar, "", 900f)]
    public void EachEnemyActionHurtsThePlayer(EnemyController.State action, string moves, float hp)
    {
        var output = Run.Scene("battle", Run.Skip + moves + "wait 300\n", setup: () => Run.Only(action));
        Assert.Contains("攻撃に当たった", output);
        Assert.Contains("[sound] SFX 55", output);
        Assert.Equal(hp, Get<PlayerController>("HHH_Player02").GetHp());
    }

    [Fact]
    public void RepeatedHitsMakeTheEnemyBackJumpAndHpThirdsKnockItBack()
    {
        // Six shakes alternate L and R, 130 frames apart.
        string punches = string.Concat(Enumerable.Range(0, 6).Select(i => Run.Shake(i % 2 == 0 ? "L" : "R") + "wait 130\n"));
        var output = Run.Scene("battle", Run.Skip + "jc L stick 0 1\nwait 60\njc L stick 0 0\n" + punches + "wait 200\nshow Enemy\n", setup: () => Run.Only(EnemyController.State.Idle));
        Assert.Contains("actionNum=10", output);
        Assert.Contains("[sound] SFX 50", output);
        Assert.Contains("[sound] SFX 51", output);
        // Only the last Enemy show is checked, and it must not be at (0.00, 0.00, 60.00).
        Assert.DoesNotContain("pos=(0.00, 0.00, 60.00)", output.Split('\n').Last(l => l.StartsWith("[show] Enemy")));

        output = Run.Scene("battle", Run.Skip + Run.Shake("L") + "wait 60\nshow Enemy\n", setup: () =>
        {
            Run.Only(EnemyController.State.Idle);
            // With maxHp at 90, one 30-point punch leaves 60, two thirds of the bar, and
            // actionNum=11 is then expected.
            Scenes.enemyDatabase.maxHp = 90;
        });
        Assert.Contains("actionNum=11", output);
    }

    [Fact]
    public void JustAvoidanceSlowsTimeTurnsTheCameraAndGivesADrillPunch()
    {
        // Against a punching enemy, a DPAD_DOWN press 40 frames in is expected to trigger the just
        // avoid.
        var game = Run.Start("battle", out var output, () => Run.Only(EnemyController.State.Punch));
        game.Run(Run.Skip + "wait 40\n" + Run.Press("R", "DPAD_DOWN") + "wait 30\n");
        Assert.Contains("ジャスト回避発動", output.ToString());
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Get<PlayerController>("HHH_Player02").hasDrillPunchTicket);
        game.Run("wait 60\n");
        Assert.True(Get<CameraController_01>("Main Camera").isRotateTarget);
        // The drill punch should log 10 hits and take the enemy from 2000 to 1920.
        game.Run(Run.Shake("L") + "wait 200\n");
        Assert.Contains("合計ヒット数：10", output.ToString());
        Assert.Equal(1920f, Get<EnemyController>("Enemy").GetHp());
    }

    [Fact]
    public void BrokenCoverLeadsToThePunchRushAndBack()
    {
        // The rush input is ten alternating shakes 12 frames apart.
        string rush = string.Concat(Enumerable.Range(0, 10).Select(i => Run.Shake(i % 2 == 0 ? "L" : "R") + "wait 12\n"));
        var output = Run.Scene("battle", Run.Skip + Run.Shake("L") + "wait 130\n" + Run.Shake("R") + "wait 150\nshow PunchRushStage\nwait 150\nshow CountDownText\nshow Reticle\n" +
            rush + "wait 500\nshow PunchRushStage\nshow WeaknessCover\n", setup: () =>
        {
            Run.Only(EnemyController.State.Idle);
            // The lowered cover hp lets two punches break the cover.
            Scenes.enemyDatabase.rockCoverMaxHp = 100;
        });
        var lines = output.Split('\n').ToList();
        // The cues must come in the order crack, break, then the BGM block change.
        int cracked = lines.IndexOf("[sound] SFX 45"), broken = lines.IndexOf("[sound] SFX 46"), block = lines.IndexOf("[sound] BGM 1 next block 1");
        Assert.True(cracked > 0 && broken > cracked && block > broken);
        Assert.Contains("[show] PunchRushStage active=True", output);
        Assert.Contains("text=\"Go\"", output);
        Assert.Contains("[show] Reticle active=False", output);
        Assert.Contains("[sound] SFX 62", output);
        Assert.Contains("[sound] SFX 61", output);
        Assert.Contains("DummyFunction", output);
        Assert.Contains("Down入った", output);
        Assert.Contains("[show] PunchRushStage active=False", output);
        float hp = Get<EnemyController>("Enemy").GetHp();
        // The bound is 2000 - 60 - 500 - 90 = 1350, and the message reports the actual hp if the
        // check fails.
        Assert.True(hp <= 2000 - 60 - 500 - 30 * 3, "hp " + hp);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HpGaugesDrainWithDamage()
    {
        Run.Scene("battle", Run.Skip + Run.Shake("L") + "wait 100\n", setup: () => Run.Only(EnemyController.State.Idle));
        // EnemyHpBar has three child images, and the one at index 2 is the gauge that drains.
        var gauges = Game.Find("EnemyHpBar").GetComponentsInChildren<Image>();
        Assert.Equal(3, gauges.Length);
        // One punch leaves 1970 of 2000, about 0.985, which is inside this range.
        Assert.InRange(gauges[2].fillAmount, 0.9f, 0.99f);
        Assert.Equal(1f, Game.Find("PlayerHpBar").GetComponentsInChildren<Image>()[2].fillAmount);
    }

    [Fact]
    public void VictoryShowsTheRecordsAndGoesBackToTheTitle()
    {
        var output = Run.Scene("battle", Run.Skip + Run.Shake("L") + "wait 200\nshow VictoryUI\nshow Record1\nshow Record2\nshow EnemyHpBar\n" +
            Run.Press("R", "DPAD_DOWN") + "wait 60\n" + Run.TitleToSelect + "show BestTime\n", setup: () =>
        {
            Run.Only(EnemyController.State.Idle);
            // With maxHp at 30, the first punch defeats the enemy.
            Scenes.enemyDatabase.maxHp = 30;
        });
        Assert.Contains("ヴェルゼン死亡", output);
        Assert.Contains("[sound] SFX 35", output);
        Assert.Contains("[sound] pause SFX", output);
        Assert.Contains("[show] VictoryUI active=True", output);
        Assert.Matches("Record1 .*text=\"0:0[1-3]\\.\\d\\d\\d\"", output);
        Assert.Contains("text=\"5:00.000\"", output);
        Assert.Contains("[show] EnemyHpBar active=False", output);
        Assert.Contains("[scene] loading title", output);
        // The trailing newline makes this match the whole log line, not a longer line that starts
        // the same way.
        Assert.Contains("[sound] stop BGM 1\n", output);
        Assert.Contains("[scene] loading select", output);
        Assert.Matches("BestTime .*text=\"0:0[1-3]\\.\\d\\d\\d\"", output);
    }

    [Fact]
    public void LosingShowsTheLoseScreenAndGoesBackToTheTitle()
    {
        var output = Run.Scene("battle", Run.Skip + "wait 300\nshow LoseUI\n" + Run.Press("R", "DPAD_DOWN") + "wait 60\n" + Run.TitleToSelect, setup: () =>
        {
            Run.Only(EnemyController.State.Punch);
            // With maxHp at 50, the punching enemy can defeat the player within 300 waits.
            Scenes.playerDatabase.maxHp = 50;
        });
        Assert.Contains("[sound] SFX 36", output);
        Assert.Contains("[show] LoseUI active=True", output);
        Assert.Contains("[scene] loading title", output);
        Assert.Contains("[scene] loading select", output);

        // A hit that lands late in an avoid, past its short windows, still ends in defeat.
        output = Run.Scene("battle", Run.Skip + "wait 40\n" + Run.Press("R", "DPAD_DOWN") + "wait 300\n", setup: () =>
        {
            Run.Only(EnemyController.State.Punch);
            Scenes.playerDatabase.maxHp = 50;
            // The evade and just-evade windows are shortened so the avoid started at 40 waits
            // gives no protection.
            Scenes.playerDatabase.evadeWindowTime = 0.05f;
            Scenes.playerDatabase.justEvadeWindowTime = 0.01f;
        });
        Assert.Contains("[sound] SFX 36", output);
    }

    [Fact]
    public void SoundsStartTheBgmAndEachSourceGoesAfterFiveSeconds()
    {
        var game = Run.Start("battle", out var output, () => Run.Only(EnemyController.State.Idle));
        game.Run(Run.Skip + Run.Shake("L") + "wait 60\n");
        // The log must open with the scene line, then the input-manager line, then BGM 1, in that
        // order.
        Assert.StartsWith("[scene] battle\nJoyconInputManagerあるよ\n[sound] BGM 1\n", output.ToString());
        var audio = Game.Find("AudioManager").transform;
        // Cue names are read from the CriAtomSource on each AudioManager child; the punch should
        // have added one playing cue 12.
        var cues = Enumerable.Range(0, audio.childCount).Select(i => audio.GetChild(i).GetComponent<CriWare.CriAtomSource>().cueName).ToList();
        Assert.Contains("12", cues);
        game.Run("wait 260\n");
        // After 260 more waits, every sound child must have been removed.
        Assert.Equal(0, audio.childCount);
    }
}
