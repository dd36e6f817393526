/*
 * Shared helpers and end-to-end tests that play through the scene: launch, spawning, throwing,
 * enemy attacks, the boss and its reward, failure and pause. PlayFlowTest sits between GameTest
 * and the test classes. Relaunch writes the level and tutorial flag to PlayerPrefs before
 * restarting, Until steps the engine frame by frame until a condition holds, and Kill and KillWave
 * clear enemies with head shots. Each test moves time with Scene.Run or Until and checks the
 * views, DataManager and EnemyManager after each step.
 */
using System;
using System.Linq;
using LF.Unity;
using UnityEngine;
using Xunit;

/// <summary>Helpers shared by the play tests: saved state, waiting on the frame step, killing enemies.</summary>
public abstract class PlayFlowTest : GameTest
{
    protected static EnemyManager Enemies => EnemyManager.Instance;

    // Relaunches with a saved level; the attack tutorial is done unless guide is true.
    protected void Relaunch(int level, int seed = 1, bool guide = false)
    {
        // GuideAttack 1 marks the tutorial as done, and keepPrefs carries both keys through the
        // reset.
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("GuideAttack", guide ? 0 : 1);
        Restart(seed, keepPrefs: true);
    }

    // Runs frames until the condition holds; returns the seconds it took.
    protected static float Until(Func<bool> condition, float max = 30)
    {
        // Time advances in whole Scene.Frame steps up to max, which is 30 s by default. The
        // condition is checked again after the loop so that a timeout fails with a message. The
        // returned seconds are what tests use to measure delays.
        float t = 0;
        while (!condition() && t < max)
        {
            Engine.Step(Scene.Frame);
            t += Scene.Frame;
        }
        Assert.True(condition(), "condition not met within " + max + " s");
        return t;
    }

    // Head shots until the enemy dies (a helmet takes the first).
    protected void Kill(RoleBase role)
    {
        // The index is looked up before each throw because kills shift RoleList. Five tries cover
        // a helmet taking the first shot, and the assert fails if the enemy still lives.
        for (int n = 0; n < 5 && !role.IsDead; n++) ThrowAndHit(Enemies.RoleList.IndexOf(role), "head");
        Assert.True(role.IsDead);
    }

    // Kills the wave as it spawns until the boss appears.
    protected RoleBase KillWave()
    {
        // The condition does the work itself: each evaluation kills the first living enemy or,
        // with none alive, runs 0.5 s so the next can spawn, and Until adds a frame in between.
        // The 120 s limit leaves room for a whole wave.
        Until(() =>
        {
            if (S.StartView.BossHpObj.activeSelf) return true;
            if (Enemies.RoleList.Count > 0) Kill(Enemies.RoleList[0]);
            else Scene.Run(0.5f);
            return S.StartView.BossHpObj.activeSelf;
        }, 120);
        return Enemies.RoleList.Single(r => r.IsBoss);
    }
}

public class PlayTests : PlayFlowTest
{
    [Fact]
    public void LaunchShowsSavedProgressAndConfig()
    {
        // Saved level 5, gold 123 and best score 77 must appear on the start screen after a
        // relaunch, with the next level shown as 5 + 1 and the spear's name and level-1 damage
        // read from config.
        PlayerPrefs.SetInt("Level", 5);
        PlayerPrefs.SetInt("Gold", 123);
        PlayerPrefs.SetInt("MaxScore", 77);
        Restart(1, keepPrefs: true);

        var start = S.StartView;
        Assert.True(start.gameObject.activeSelf);
        Assert.False(S.PlayView.gameObject.activeSelf);
        Assert.Equal(("5", "6", "123", "MAX SCORE:77"), (start.CurLevelTxt.text, start.NextLevelTxt.text, start.GoldTxt.text, start.MaxScoreTxt.text));
        var spear = Scene.Cell<WeaponCell>(S.EquipmentView.WeaponView.CellObj, 1);
        Assert.Equal(("Spear", "Damage 50"), (spear.NameTxt.text, spear.DescTxt.text));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void StartLevelSpawnsWaveFirstAloneThenUpToFour()
    {
        // Level 7 has 6 enemies. The first spawns alone and nothing joins it within 8 s; after it
        // dies, four are alive at once. After a second kill the last enemy fills the freed slot,
        // so 4 alive plus 2 destroyed account for all 6.
        Relaunch(7);
        StartLevel();
        Assert.True(S.PlayView.gameObject.activeSelf);
        Assert.Single(Enemies.RoleList);
        Scene.Run(8);
        Assert.Single(Enemies.RoleList);

        Kill(Enemies.RoleList[0]);
        Scene.Run(20);
        Assert.Equal(4, Enemies.RoleList.Count);
        Kill(Enemies.RoleList[0]);
        Scene.Run(5);
        Assert.Equal(4, Enemies.RoleList.Count);
        Assert.Equal(Data.TotalEnemyCountByLevel, Enemies.RoleList.Count + Enemies.RoleDestroyList.Count);
        Assert.Equal(6, Data.TotalEnemyCountByLevel);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void DragThrowsSpearWithForceOfPullAndDeadZoneThrowsNothing()
    {
        StartLevel();
        Scene.Drag(new Vector3(1024, 768), new Vector3(1004, 738)); // 36 px: inside the dead zone
        Assert.Null(S.NewestWeapon("Weapon"));

        Scene.Drag(new Vector3(1024, 768), new Vector3(924, 768)); // 100 px left: throws right
        var spear = S.NewestWeapon("Weapon").GetComponent<Rigidbody2D>();
        // A 100 px pull gives 40000 + (100 - 50) × 200 = 50000, so the speed is force / mass ×
        // fixedDeltaTime. The spear flies opposite the pull, along x, with almost no vertical
        // speed.
        float force = 40000 + (100 - 50) * 200;
        Assert.Equal(force / spear.mass * Time.fixedDeltaTime, spear.velocity.magnitude, 1);
        Assert.True(spear.velocity.x > 0 && Mathf.Abs(spear.velocity.y) < 1);

        // At 500 px the formula would give 40000 + 450 × 200 = 130000, which is above the cap.
        Scene.Run(0.4f);
        Scene.Drag(new Vector3(1024, 768), new Vector3(524, 768)); // 500 px: capped at 100000
        Assert.Equal(100000 * Time.fixedDeltaTime, S.NewestWeapon("Weapon").GetComponent<Rigidbody2D>().velocity.magnitude, 1);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void HeadShotKillsScoresPaysAndCounts()
    {
        // At level 1 a head kill scores 1 × 4 and pays 10 gold, saved to PlayerPrefs at once. With
        // the level's 3 enemies, one kill puts progress at 1/3.
        StartLevel();
        var enemy = Enemies.RoleList[0];
        ThrowAndHit(0, "head");

        Assert.True(enemy.IsDead);
        Assert.Empty(Enemies.RoleList);
        Assert.Equal((4, 10), (Data.CurScore, Data.Gold));
        Assert.Equal((1, 1), (Data.EnemyCountHeatshot, Data.EnemyCountDefeat));
        Assert.Equal(10, PlayerPrefs.GetInt("Gold"));
        Assert.True(S.StartView.HeadShotTrans.gameObject.activeSelf);
        Assert.Equal(1f / 3, Enemies.Progress, 3);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void ArcherAndCasterShootAtPlayerAfterTheirDelays()
    {
        // Seed 3 at level 4 makes the first enemy an archer. Its first arrow must appear between
        // 1.5 + 1 + 0.6 s and 1.5 + 2 + 0.6 s after the level starts, with small slack on each
        // side, and fly left toward the player.
        Relaunch(4, seed: 3);
        S.StartView.StartGame();
        Until(() => Enemies.RoleList.Count > 0);
        var archer = Enemies.RoleList[0];
        Assert.IsType<ArcherRole>(archer);
        float age = Until(() => S.NewestWeapon("WeaponEnemy") != null);
        Assert.InRange(age, 1.5f + 1 + 0.6f - 0.05f, 1.5f + 2 + 0.6f + 0.1f);
        var arrow = S.NewestWeapon("WeaponEnemy");
        Assert.IsType<WeaponArrow>(arrow);
        Assert.True(arrow.GetComponent<Rigidbody2D>().velocity.x < 0);

        // Killed while holding the full draw, the archer and the caster let nothing go.
        Until(() => archer.GetComponent<ArcherControl>().IsInvoking("LaunchWeapon"));
        Kill(archer);
        Assert.Single(S.GameRoot.GetComponentsInChildren<WeaponArrow>());
        RoleBase caster = null;
        // The caster is awaited among later spawns for up to 20 s. Its spear is told apart by the
        // WeaponEnemy tag and its Role, and its delay window uses 1.3 s where the archer's uses
        // 1.5.
        Until(() => (caster = Enemies.RoleList.FirstOrDefault(r => r is CasterRole)) != null, 20);
        float casterAge = Until(() => S.GameRoot.GetComponentsInChildren<WeaponSpear>().Any(w => w.CompareTag("WeaponEnemy") && w.Role == caster));
        Assert.InRange(casterAge, 1.3f + 1 + 0.6f - 0.05f, 1.3f + 2 + 0.6f + 0.1f);
        var spear = S.GameRoot.GetComponentsInChildren<WeaponSpear>().Single(w => w.Role == caster);
        Assert.True(spear.GetComponent<Rigidbody2D>().velocity.x < 0);
        Until(() => caster.GetComponent<CasterControl>().IsInvoking("LaunchWeapon"));
        Kill(caster);
        Assert.Single(S.GameRoot.GetComponentsInChildren<WeaponSpear>(), w => w.Role == caster);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void BossAfterWaveThenBoxRewardWinsAndNextLevelStarts()
    {
        // Level 2's boss is Archer Chief with 300 hp: the first head shot (200) leaves 100/300,
        // and the second kills it and shows the boss box.
        Relaunch(2);
        StartLevel();
        var boss = KillWave();
        Assert.Equal("Archer Chief", S.StartView.BossNameTxt.text);
        Assert.Equal(1f, S.StartView.BossHpImg.fillAmount);

        ThrowAndHit(Enemies.RoleList.IndexOf(boss), "head");
        Assert.Equal(100f / 300, S.StartView.BossHpImg.fillAmount, 3);
        ThrowAndHit(Enemies.RoleList.IndexOf(boss), "head");
        Assert.True(S.BoxBoss.gameObject.activeSelf);

        // The first tap opens the reward, and Reveal plus 0.6 s play it out. The second tap closes
        // it and wins the level: Level rises to 3 and is saved, sent as event Level003 and
        // reported to the level leaderboard. The next button appears only after a further 0.6 s.
        S.TapBox();
        Assert.False(S.BoxBoss.gameObject.activeSelf);
        Assert.True(S.BoxReward.ContentObj.activeSelf);
        S.Reveal();
        Scene.Run(0.6f);
        S.TapBox();
        Assert.False(S.BoxReward.ContentObj.activeSelf);
        Assert.Equal(3, Data.Level);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Contains(EventTracker.Tracked, e => e.Name == "Level003");
        Assert.Equal(3, Social.Scores[GameCenterManager.Level]);
        Assert.True(S.PlayView.SuccessImg.gameObject.activeSelf);
        Assert.False(S.PlayView.SuccessBtnObj.activeSelf);
        Scene.Run(0.6f);
        Assert.True(S.PlayView.SuccessBtnObj.activeSelf);

        S.PlayView.OnClickNext();
        Scene.Run(0.1f);
        Assert.False(S.PlayView.SuccessImg.gameObject.activeSelf);
        Assert.False(S.StartView.BossHpObj.activeSelf);
        Assert.Equal("3", S.StartView.CurLevelTxt.text);
        Assert.Single(Enemies.RoleList);
        Assert.False(Enemies.RoleList[0].IsBoss);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void PlayerKilledShowsFailPanelThenContinueOrRestart()
    {
        // At level 2 the first kill scores 2 × 4 = 8 and is 1 of 3 enemies, hence score 8, best 8
        // and 33%. The player then dies to an enemy weapon striking the head.
        Relaunch(2);
        StartLevel();
        Kill(Enemies.RoleList[0]);
        Until(() => S.NewestWeapon("WeaponEnemy") != null);
        S.Struck("head");

        Assert.True(PlayerMgr.Instance.PlayerContrl.IsDead);
        Assert.False(GameControl.Instance.IsStart);
        Assert.True(S.PlayView.SettlementViewObj.activeSelf);
        Assert.Equal(("8", "8", "33%"), (S.PlayView.CurScoreTxt.text, S.PlayView.MaxScoreTxt.text, S.PlayView.ProgressTxt.text));

        // Continuing revives the player with a protective cover and keeps the level, score and
        // progress. Restarting afterwards keeps the level but zeros the score, the progress and
        // the progress bar's width.
        S.PlayView.ReEnterLevel(true);
        Scene.Run(0.1f);
        var player = PlayerMgr.Instance.PlayerContrl;
        Assert.False(player.IsDead);
        Assert.NotNull(player.GetComponentInChildren<WeaponEffect8ProtectiveCover>());
        Assert.False(S.PlayView.SettlementViewObj.activeSelf);
        Assert.True(GameControl.Instance.IsStart);
        Assert.Equal((2, 8), (Data.Level, Data.CurScore));
        Assert.Equal(1f / 3, Enemies.Progress, 3);

        S.PlayView.ReEnterLevel(false);
        Scene.Run(0.1f);
        Assert.Equal((2, 0), (Data.Level, Data.CurScore));
        Assert.Equal(0, Enemies.Progress);
        Assert.Equal(0, S.StartView.LevelProgressTrans.sizeDelta.x);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void PauseStopsTimeResumeResetAndHome()
    {
        StartLevel();
        Kill(Enemies.RoleList[0]);
        // With timeScale at 0, ten seconds of frames after the kill spawn nothing; after resuming,
        // 4.5 s brings the next enemy.
        S.PlayView.ShowPauseView();
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameControl.Instance.IsPause);
        Scene.Run(10);
        Assert.Empty(Enemies.RoleList);

        S.PlayView.HidePauseView();
        Assert.Equal(1, Time.timeScale);
        Scene.Run(4.5f);
        Assert.Single(Enemies.RoleList);

        S.PlayView.ShowPauseView();
        // Reset from the pause menu restores time, zeros score and progress, and starts the level
        // with its first enemy again.
        S.PlayView.ResetCurLevel();
        Scene.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Data.CurScore);
        Assert.Equal(0, Enemies.Progress);
        Assert.Single(Enemies.RoleList);

        S.PlayView.ShowPauseView();
        // Returning home restores time and shows the start screen, whose best score now holds the
        // 4 from the first kill.
        S.PlayView.OnClickReturn();
        Scene.Run(0.6f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(S.PlayView.gameObject.activeSelf);
        Assert.True(S.StartView.gameObject.activeSelf);
        Assert.Equal("MAX SCORE:4", S.StartView.MaxScoreTxt.text);
        Assert.Empty(Enemies.RoleList);
        Assert.False(GameControl.Instance.IsStart);
        Assert.Empty(Debug.Errors);
    }
}
