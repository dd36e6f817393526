using System;
using System.Collections.Generic;
using System.Linq;
using LF.Native;
using UnityEngine;
using Xunit;

/// <summary>The rules the equipment, gift and store jobs rest on.</summary>
public class EquipmentRulesTests : GameTest
{
    static List<WeaponData> Weapons => Equip.WeaponSaveData.DataList;

    static WeaponCell WeaponCell(Scene s, int id) => Scene.Cell<WeaponCell>(s.EquipmentView.WeaponView.CellObj, id);

    // Relaunches with weapon 1 saved at that level and count, and that much gold, its level-up view open.
    WeaponLevelUpView OpenLevelUp(int level, int count, int gold)
    {
        Weapons[0].Level = level;
        Weapons[0].Count = count;
        // The save is written before relaunching, so the values come back through the load path
        // rather than from memory.
        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(Equip.WeaponSaveData));
        PlayerPrefs.SetInt("Gold", gold);
        Restart(1, keepPrefs: true);
        S.StartView.OnClickEquip();
        Scene.Run(0.6f);
        WeaponCell(S, 1).OnClickLevelUp();
        return WeaponLevelUpView.Instance;
    }

    /// <summary>
    /// The copies needed are 2^level, so level 3 needs 8. The gold comes from a table (50, 100,
    /// 200, 300) rather than a formula.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 50)]
    [InlineData(2, 4, 100)]
    [InlineData(3, 8, 200)]
    [InlineData(4, 16, 300)]
    public void WeaponLevelUp_Costs2PowLevelCopiesAndTableGold(int level, int copies, int gold)
    {
        // One copy short, then one gold short: no upgrade button, and the data guard spends nothing.
        var view = OpenLevelUp(level, copies - 1, gold);
        Assert.Equal("Find 1 more\n copies to LVL", view.NoEnoughCountTxt.text);
        // This short-circuits: WeaponLevelUp runs only when the button is hidden, and then it must
        // refuse too.
        Assert.False(view.BtnObj.activeSelf || Equip.WeaponLevelUp(1));
        Assert.Equal((level, copies - 1, gold), (Weapons[0].Level, Weapons[0].Count, Data.Gold));
        Equip.WeaponAddCount(1, 1);
        Data.ChangeGold(-1);
        // Clicking again refreshes the open view with the changed count and gold.
        WeaponCell(S, 1).OnClickLevelUp();
        Assert.Equal(gold.ToString(), view.GoldTxt.text);
        Assert.False(view.BtnObj.activeSelf || Equip.WeaponLevelUp(1));
        Assert.Equal((level, copies, gold - 1), (Weapons[0].Level, Weapons[0].Count, Data.Gold));

        Data.ChangeGold(1);
        WeaponCell(S, 1).OnClickLevelUp();
        Assert.True(view.BtnObj.activeSelf);
        view.OnClickLevelUp();
        // Exactly the needed copies and gold were held, so both drop to zero.
        Assert.Equal((level + 1, 0, 0), (Weapons[0].Level, Weapons[0].Count, Data.Gold));
        // No other weapon is owned here, so the total equals weapon 1's new level.
        Assert.Equal(level + 1, Social.Scores[GameCenterManager.WeaponTotalLevel]);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void WeaponLevelUp_StopsAtLevel5()
    {
        var view = OpenLevelUp(5, 100, 1000);
        Scene.Run(0.1f);
        var cell = WeaponCell(S, 1);
        Assert.Equal(("Lv5", "100/MAX"), (cell.LevelTxt.text, cell.CountTxt.text));
        Assert.False(cell.LevelUpObj.activeSelf);
        Assert.False(S.EquipmentView.WeaponTagLevelUpObj.activeSelf);
        Assert.Equal("MAX", view.NoEnoughCountTxt.text);
        Assert.False(view.BtnObj.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void OpenBox_PicksByWeightBands_GrantsAndSaves()
    {
        int[] weights = { 100, 80, 80, 60, 60, 40, 40, 30, 20, 15, 10, 5 };
        UnityEngine.Random.InitState(5);
        var expected = Enumerable.Range(0, 1000).Select(_ =>
        {
            // The weights sum to 540. Each roll walks the bands. For example, 185 passes band 1
            // (100) and band 2 (80), leaves 5, and gives weapon 3.
            int roll = UnityEngine.Random.Range(0, weights.Sum()), id = 0;
            while (roll >= weights[id]) roll -= weights[id++];
            return id + 1;
        }).ToList();

        // Reseeding replays the same sequence, which holds only if each pick makes one Range(0,
        // 540) draw, in order.
        UnityEngine.Random.InitState(5);
        var got = Equip.GetWeaponOpenBox(1000);

        Assert.Equal(expected, got);
        for (int id = 1; id <= 12; id++)
            Assert.Equal(got.Count(g => g == id) - (id == 1 ? 0 : 1), Weapons[id - 1].Count);
        Restart(2, keepPrefs: true);
        Assert.Equal(got.Count(g => g == 12) - 1, Weapons[11].Count);
    }

    [Fact]
    public void NewTag_WeaponUntilLookedAt_HelmetByCounterOr4OnceGot()
    {
        Assert.False(Equip.IsShowNewTag());
        Equip.WeaponAddCount(new List<int> { 3, 12 });
        // Four defeats are not enough; the fifth shows helmet 1 as new.
        for (int i = 0; i < 4; i++) Data.AddEnemyCountDefeat();
        Assert.False(Equip.IsShowNewTagHelmet(1));
        Data.AddEnemyCountDefeat();
        Assert.True(Equip.IsShowNewTagHelmet(1));
        Assert.False(Equip.IsShowNewTagHelmet(2));
        Equip.HelmetAddCount(4, 1);
        Scene.Run(0.1f);
        Assert.True(S.StartView.EquipmentBtnTagNewObj.activeSelf);

        S.StartView.OnClickEquip();
        Scene.Run(0.6f);
        Assert.True(WeaponCell(S, 3).TagNewObj.activeSelf);
        Assert.False(Equip.IsShowNewTagWeapon(3));
        Assert.True(Equip.IsShowNewTagWeapon(12));
        Assert.Equal("0,0,2,0,0,0,0,0,0,0,0,1", PlayerPrefs.GetString("NewWeaponTag"));

        S.EquipmentView.OnToggleClick(0);
        Scene.Run(0.1f);
        var helmet4 = Scene.Cell<HelmetCell>(S.EquipmentView.HelmetView.CellObj, 4);
        Assert.True(helmet4.TagNewObj.activeSelf);
        Assert.False(Equip.IsShowNewTagHelmet(4) || Equip.IsShowNewTagHelmet(1));
        // Another copy of a helmet already seen does not bring its tag back.
        Equip.HelmetAddCount(4, 1);
        Assert.False(Equip.IsShowNewTagHelmet(4));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void SaveLoad_RelaunchBringsBackCountsLevelsAndEquipment()
    {
        Data.ChangeGold(80);
        Equip.WeaponAddCount(1, 2);
        Equip.WeaponLevelUp(1);
        Equip.WeaponAddCount(new List<int> { 5, 5, 5 });
        Equip.HelmetAddCount(2, 1);
        Equip.ShieldAddCount(3, 1);
        Data.ChangeWeapon(5);
        Data.ChangeHelmet(2);
        Data.ChangeShield(3);

        Restart(2, keepPrefs: true);
        Assert.Equal((2, 0), (Weapons[0].Level, Weapons[0].Count));
        // Of weapon 5's three copies, the first only unlocks it (-1 to 0), so 2 remain.
        Assert.Equal((1, 2), (Weapons[4].Level, Weapons[4].Count));
        Assert.Equal(0, Equip.HelmetSaveData.DataList[1].Count);
        Assert.Equal(0, Equip.ShieldSaveData.DataList[2].Count);
        // The level-up cost 50 of the 80 gold, leaving 30.
        Assert.Equal((30, 5, 2, 3), (Data.Gold, Data.WeaponId, Data.HelmetId, Data.ShieldId));
        var player = PlayerMgr.Instance.PlayerContrl;
        Assert.Equal(5, player.CasterRole.WeaponId);
        Assert.NotNull(player.GetComponentInChildren<Helmet>());
        Assert.True(player.IsHasShield);

        // The weapon-level total is rebuilt from the save: 2 + 1, plus the new unlock.
        Equip.WeaponAddCount(7, 1);
        Assert.Equal(4, Social.Scores[GameCenterManager.WeaponTotalLevel]);
        Assert.Empty(Debug.Errors);
    }

    /// <summary>
    /// Six hours is 21600 s, and the time left is rounded up. For example, 17875.5 s ago leaves
    /// 3724.5 s, shown as 01:02:05.
    /// </summary>
    [Theory]
    [InlineData(17875.5, "01:02:05")]
    [InlineData(21599.5, "00:00:01")]
    [InlineData(0.5, "06:00:00")]
    [InlineData(21700, "GET")]
    public void GiftButton_ShowsTimeLeftOfSixHours(double secondsAgo, string shown)
    {
        // One tick is 100 ns, so a second is 10^7 ticks. The half seconds keep each case away from
        // a rounding edge while the test runs.
        PlayerPrefs.SetString("GetGiftTime", (DateTime.Now.Ticks - (long)(secondsAgo * 10000000)).ToString());
        Restart(1, keepPrefs: true);
        S.StartView.OnClickEquip();
        Scene.Run(0.6f);
        S.EquipmentView.OnToggleClick(3);
        Scene.Run(0.1f);
        Assert.Equal(shown, S.EquipmentView.GiftView.GiftBtnTxt.text);
        Assert.Equal(shown == "GET", S.EquipmentView.GiftView.GiftBtn.enabled);
    }

    [Fact]
    public void AdRemoval_GoesToBillingClass_GrantsOnlyWhenPaid()
    {
        S.StartView.OnClickAds();
        Scene.Run(0.1f);
        // Without payment, exactly one buy call is made and nothing is granted.
        Assert.Single(AndroidJavaObject.CallLog, c => c.StartsWith(BillingStandIn.ClassName + ".buy(") && c.EndsWith(".ads, inapp)"));
        Assert.False(ShopDataManager.Instance.IsBuyAds);
        Assert.True(S.StartView.AdsBtnObj.activeSelf);

        BillingStandIn.Pays = true;
        S.StartView.OnClickAds();
        Scene.Run(0.1f);
        Assert.True(ShopDataManager.Instance.IsBuyAds);
        Assert.Equal(1, PlayerPrefs.GetInt("IsBuyAds"));
        Assert.False(S.StartView.AdsBtnObj.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void Restore_WhenStoreReturnsNothing_GrantsNothing()
    {
        BillingStandIn.Pays = true;
        S.StartView.OnClickSet();
        S.SetView.OnClickRestore();
        Scene.Run(0.1f);
        Assert.Contains(BillingStandIn.ClassName + ".restorePurchased()", AndroidJavaObject.CallLog);
        Assert.False(ShopDataManager.Instance.IsBuyGift || ShopDataManager.Instance.IsBuyAds);
        // A count of -1 still marks helmet 4 as not owned.
        Assert.Equal(-1, Equip.HelmetSaveData.DataList[3].Count);
        Assert.True(S.StartView.AdsBtnObj.activeSelf);
        Assert.Empty(Debug.Errors);
    }
}
