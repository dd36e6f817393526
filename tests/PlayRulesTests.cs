/*
 * Checks DataManager's level formulas, what each hit part does to an enemy, EnemyManager's lane
 * and boss rules, and SceneMgr's scene switching. Tests that need a running level relaunch with a
 * saved level through PlayFlowTest, then drive throws and hits. The SceneMgr test builds its own
 * manager with a recording factory and needs no scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZALRIZA;

public class PlayRulesTests : PlayFlowTest
{
    #region DataManager

    /// <summary>
    /// The rows fit a hit rate of 10 + 0.4 per level capped at 30: level 10 gives 14, level 50
    /// reaches 30 and level 80 stays at 30.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 10.4f)]
    [InlineData(2, 3, 10.8f)]
    [InlineData(10, 8, 14f)]
    [InlineData(50, 24, 30f)]
    [InlineData(80, 35, 30f)]
    public void EnemyCountAndHitRateFollowLevel(int level, int enemies, float hitRate)
    {
        Relaunch(level);
        Assert.Equal(enemies, Data.TotalEnemyCountByLevel);
        Assert.Equal(hitRate, Data.GetHitRate(EnemyType.Archer), 3);
    }

    /// <summary>
    /// Five is added to the rate passed by ref and the result is capped at 60, so 58 gives 60, not
    /// 63. The ref variable must end up with the same value as the return.
    /// </summary>
    [Theory]
    [InlineData(20f, 25f)]
    [InlineData(58f, 60f)]
    [InlineData(60f, 60f)]
    public void AttackHitRateAddAddsFiveCappedAtSixtyThroughRef(float rate, float expected)
    {
        Assert.Equal(expected, Data.AttackHitRateAdd(EnemyType.Caster, ref rate));
        Assert.Equal(expected, rate);
    }

    // Each count unlocks the first N bands, in the enum's order: below 3 only Archer.
    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 1)]
    [InlineData(3, 2)]
    [InlineData(5, 3)]
    [InlineData(7, 4)]
    [InlineData(9, 5)]
    [InlineData(11, 6)]
    [InlineData(13, 7)]
    [InlineData(16, 8)]
    [InlineData(18, 9)]
    [InlineData(21, 10)]
    [InlineData(40, 10)]
    public void EnemyCreateTypeBandsGrowWithCount(int count, int types)
    {
        // With 3000 draws every unlocked type is all but sure to appear, so a missing type means
        // its band is locked. Sorting the set lets it be compared with the enum's first N values.
        var drawn = new HashSet<EnemyType>();
        for (int i = 0; i < 3000; i++) drawn.Add(Data.GetEnemyCreateType(count));
        Assert.Equal(Enumerable.Range(0, types).Select(t => (EnemyType)t), drawn.OrderBy(t => t));
    }

    [Fact]
    public void ChangeGoldClampsAtZeroAndSaves()
    {
        // Adding 5 and then taking 20 would give -15, which the clamp turns into 0. GetInt's
        // default of -1 proves the key was really written, and the start screen label must update
        // too.
        Data.ChangeGold(5);
        Data.ChangeGold(-20);
        Assert.Equal(0, Data.Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("Gold", -1));
        Assert.Equal("0", S.StartView.GoldTxt.text);
        Assert.Empty(Debug.Errors);
    }

    #endregion

    #region Hits

    // Weapon 1 deals 50 at level 1: x4 head, x2 body, x1 leg against 100 hp; score is level x 4/2/1.
    [Theory]
    [InlineData("head", true, 4, 10)]
    [InlineData("body", true, 2, 1)]
    [InlineData("leg", false, 1, 0)]
    public void PartDecidesDamageScoreAndGold(string part, bool dies, int score, int gold)
    {
        // Head: 50 × 4 = 200 kills. Body: 50 × 2 = 100 exactly kills. Leg: 50 leaves the enemy
        // alive. Score is paid per hit even without a kill (the leg gives 1), while gold comes
        // only with a kill: 10 for the head, 1 for the body.
        StartLevel();
        var enemy = Enemies.RoleList[0];
        ThrowAndHit(0, part);
        Assert.Equal(dies, enemy.IsDead);
        Assert.Equal((score, gold), (Data.CurScore, Data.Gold));
        Assert.Equal((dies ? 1 : 0, part == "head" && dies ? 1 : 0), (Data.EnemyCountDefeat, Data.EnemyCountHeatshot));
        Assert.Equal(part == "head", S.StartView.HeadShotTrans.gameObject.activeSelf);
    }

    [Fact]
    public void GoldHelmetDoublesKillGold()
    {
        // Helmet 4 is saved as equipped before a relaunch, and its head kill pays 20 where the
        // plain one pays 10.
        PlayerPrefs.SetInt("EquipedHelmetId", 4);
        Restart(1, keepPrefs: true);
        StartLevel();
        ThrowAndHit(0, "head");
        Assert.Equal(20, Data.Gold);
        Assert.Empty(Debug.Errors);
    }

    [Theory]
    [InlineData("head")]
    [InlineData("body")]
    public void HelmetOrShieldTakesTheHit(string part)
    {
        StartLevel();
        var enemy = Enemies.RoleList[0];
        var equipment = enemy.GetComponent<EnemyEquipmentControl>();
        // The gear is added to the first enemy directly, and references are taken before the throw
        // because the hit breaks them. The first throw only breaks the gear and scores nothing;
        // the second kills.
        if (part == "head") equipment.AddHelmet(); else equipment.AddShield();
        Scene.Run(0.1f);
        var helmet = enemy.GetComponentInChildren<Helmet>();
        var shield = enemy.GetComponentInChildren<Shield>();
        ThrowAndHit(0, part);
        Assert.False(enemy.IsDead);
        Assert.Equal((0, 0), (Data.CurScore, Data.Gold));
        Assert.True(part == "head" ? helmet.IsDestroy : shield.IsDestroy);
        ThrowAndHit(0, part);
        Assert.True(enemy.IsDead);
        Assert.Empty(Debug.Errors);
    }

    #endregion

    #region EnemyManager

    // Living enemies in lanes never share one; a kill frees the lane for the next spawn.
    [Fact]
    public void SpawnsTakeFreeLanes()
    {
        // Level 10 spawns 8 enemies. Each pass waits until four are alive or every enemy has
        // spawned, checks that no two non-swordman enemies share an x position, then kills one to
        // free a lane. Swordmen are left out of the lane check.
        Relaunch(10);
        StartLevel();
        Kill(Enemies.RoleList[0]);
        int spawned = 1;
        while (spawned < Data.TotalEnemyCountByLevel)
        {
            Until(() => Enemies.RoleList.Count == 4 || Enemies.RoleList.Count + Enemies.RoleDestroyList.Count == Data.TotalEnemyCountByLevel);
            var lanes = Enemies.RoleList.Where(r => !(r is SwordmanRole)).Select(r => r.transform.localPosition.x).ToList();
            Assert.Equal(lanes.Count, lanes.Distinct().Count());
            spawned = Enemies.RoleList.Count + Enemies.RoleDestroyList.Count;
            Kill(Enemies.RoleList[0]);
        }
        Assert.Empty(Debug.Errors);
    }

    // The boss is config row (Level - 2) % rows of boss.txt, with that row's name and hp.
    [Theory]
    [InlineData(2, "Archer Chief", 300)]
    [InlineData(3, "Great Caster", 400)]
    [InlineData(6, "Archer Chief", 300)]
    public void BossComesFromConfigRowOfLevel(int level, string name, int hp)
    {
        // Level 2 maps to row 0 and level 3 to row 1, while level 6 wraps back to Archer Chief's
        // row. One head shot deals 200, so the bar reads (hp - 200) / hp: 1/3 for 300 hp and 1/2
        // for 400.
        Relaunch(level);
        StartLevel();
        var boss = KillWave();
        Assert.Equal(name, S.StartView.BossNameTxt.text);
        ThrowAndHit(Enemies.RoleList.IndexOf(boss), "head");
        Assert.Equal((hp - 200f) / hp, S.StartView.BossHpImg.fillAmount, 3);
        Assert.Empty(Debug.Errors);
    }

    #endregion

    #region SceneMgr

    /// <summary>
    /// Writes every lifecycle call, tagged with its scene id, into the factory's shared log, so the
    /// test can check the order of Create, Init, Enter and Exit across scenes.
    /// </summary>
    class Recorded : BaseScene
    {
        readonly EnumSceneID _id;
        readonly List<string> _log;
        public Recorded(EnumSceneID id, List<string> log) { _id = id; _log = log; }
        public override EnumSceneID SceneType => _id;
        public override void Init() => _log.Add(_id + " Init");
        public override void Enter() => _log.Add(_id + " Enter");
        public override void Exit() => _log.Add(_id + " Exit");
    }

    class Factory : ISceneFactory
    {
        public readonly List<string> Log = new List<string>();
        public BaseScene Create(EnumSceneID id) { Log.Add(id + " Create"); return new Recorded(id, Log); }
    }

    [Fact]
    public void ScenesInitOnceAndExitBeforeNextEnters()
    {
        var factory = new Factory();
        // Switching to the scene already shown exits and re-enters it without a new Create or
        // Init, and returning to START reuses the first instance. Each scene is made and
        // initialised once, and the old scene exits before the next one enters.
        var mgr = new SceneMgr();
        mgr.Init(factory);
        mgr.SwitchToScene(EnumSceneID.START);
        mgr.SwitchToScene(EnumSceneID.START);
        mgr.SwitchToScene(EnumSceneID.PLAY);
        mgr.SwitchToScene(EnumSceneID.START);
        Assert.Equal(new[]
        {
            "START Create", "START Init", "START Enter",
            "START Exit", "START Enter",
            "START Exit", "PLAY Create", "PLAY Init", "PLAY Enter",
            "PLAY Exit", "START Enter",
        }, factory.Log);
    }

    #endregion
}
