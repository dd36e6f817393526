/*
 * Drives each tab of the equipment view through its button handlers and checks the saved data,
 * PlayerPrefs keys, player model and cell widgets that follow each click. OpenTab reaches a tab
 * through the start screen's equip button, and the tests use index 0 for helmets, 1 for weapons, 2
 * for shields and 3 for the gift. Each test starts from the fresh game GameTest builds, seeds its
 * own gold or counters, runs frames after clicks so views can settle, and ends by checking that no
 * error was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The equipment view's tabs, driven as the host's weapon/helmet/shield/gift commands do.</summary>
public class EquipmentTests : GameTest
{
    static PlayerControl Player => PlayerMgr.Instance.PlayerContrl;

    void OpenTab(int tab)
    {
        // The 0.6 s run lets the equip view finish opening before the toggle is clicked.
        S.StartView.OnClickEquip();
        Scene.Run(0.6f);
        S.EquipmentView.OnToggleClick(tab);
        Scene.Run(0.1f);
    }

    [Fact]
    public void WeaponTab_EquipsAndLevelsUpWithCopiesAndGold()
    {
        // Weapon 2 gets one copy so it can be equipped, weapon 1 gets six for a level-up, and 60
        // gold pays for that upgrade.
        Equip.WeaponAddCount(2, 1);
        Equip.WeaponAddCount(1, 6);
        Data.ChangeGold(60);
        OpenTab(1);
        var view = S.EquipmentView.WeaponView;

        // Cells are found by weapon id among the clones of CellObj; equipping must update the
        // saved id, the PlayerPrefs key, the role's weapon and the held model together.
        Scene.Cell<WeaponCell>(view.CellObj, 2).OnClickEquip();
        Scene.Run(0.1f);
        Assert.Equal(2, Data.WeaponId);
        Assert.Equal(2, PlayerPrefs.GetInt("EquipedWeaponId"));
        Assert.Equal(2, Player.CasterRole.WeaponId);
        var held = Player.PlayerEquipmentContrl.WeaponTrans;
        Assert.Equal(1, held.childCount);
        // Unity names an instance after its source with "(Clone)" appended, so this name pins
        // weapon 2's PlayerShow prefab as the held model, and childCount 1 shows only one model is
        // held.
        Assert.Equal("Weapon/PlayerShow/2(Clone)", held.GetChild(0).name);
        Assert.True(Scene.Cell<WeaponCell>(view.CellObj, 2).EquipedTxtObj.activeSelf);
        // Equipping weapon 2 swaps the cells' states: weapon 2 shows the equipped label and weapon
        // 1 offers Equip again.
        Assert.True(Scene.Cell<WeaponCell>(view.CellObj, 1).EquipBtnObj.activeSelf);

        var cell = Scene.Cell<WeaponCell>(view.CellObj, 1);
        // Opens the level-up dialog for weapon 1 and confirms it; the 0.5 s run lets the upgrade
        // finish before the saved data is read.
        cell.OnClickLevelUp();
        WeaponLevelUpView.Instance.OnClickLevelUp();
        Scene.Run(0.5f);
        // DataList[0] is weapon 1. Gold going from 60 to 10 means the level 1 to 2 upgrade cost
        // 50, and the level-2 text reads Damage 55 where the launch test shows Damage 50 at level
        // 1.
        var data = Equip.WeaponSaveData.DataList[0];
        Assert.Equal((2, 4, 10), (data.Level, data.Count, Data.Gold));
        Assert.Equal("Lv2", cell.LevelTxt.text);
        Assert.Equal("4/4", cell.CountTxt.text);
        Assert.Equal("Damage 55", cell.DescTxt.text);

        // Level 2 -> 3 needs 4 copies (held) and 100 gold (only 10): no upgrade button to tap.
        Assert.Equal("100", WeaponLevelUpView.Instance.GoldTxt.text);
        Assert.False(WeaponLevelUpView.Instance.BtnObj.activeSelf);
        Assert.Equal((2, 4, 10), (data.Level, data.Count, Data.Gold));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void HelmetTab_UnlocksByKillsAndHeadshots_BuysEquipsAndTakesOff()
    {
        // Five kills and two headshots are saved before a relaunch that keeps prefs, so the
        // leather helmet is buyable while the iron one stays locked, its text showing 2 of the 3
        // headshots it needs.
        PlayerPrefs.SetInt("EnemyCountDefeat", 5);
        PlayerPrefs.SetInt("EnemyCountHeatshot", 2);
        PlayerPrefs.SetInt("Gold", 1000);
        Restart(1, keepPrefs: true);
        OpenTab(0);
        var template = S.EquipmentView.HelmetView.CellObj;
        var leather = Scene.Cell<HelmetCell>(template, 1);
        var iron = Scene.Cell<HelmetCell>(template, 2);
        Assert.True(leather.BtnBuyObj.activeSelf);
        Assert.True(iron.BtnLockObj.activeSelf);
        Assert.Equal("Make 2/3 headshots", iron.DescTxt.text);

        // Buying costs 300 (1000 to 700). A Count of 0 marks an owned item, matching the shop test
        // where a helmet goes from -1 to 0 on purchase, and the HelmetData JSON must be written
        // without any frame being run.
        leather.OnClickBuy();
        Assert.Equal(700, Data.Gold);
        Assert.Equal(0, Equip.HelmetSaveData.DataList[0].Count);
        Assert.Contains("{\"Id\":1,\"Count\":0}", PlayerPrefs.GetString("HelmetData"));
        Assert.True(leather.EquipBtnObj.activeSelf);

        leather.OnClickEquip();
        Scene.Run(0.1f);
        // The collider is read on the parent of the helmet mount. While a helmet is worn, the
        // helmet's own collider is on and this one is off, so hits land on the helmet.
        var head = Player.PlayerEquipmentContrl.HelmetTrans.parent.GetComponent<Collider2D>();
        var helmet = Player.GetComponentInChildren<Helmet>();
        Assert.Equal(1, Data.HelmetId);
        Assert.Equal(1, PlayerPrefs.GetInt("EquipedHelmetId"));
        Assert.True(helmet && helmet.GetComponent<Collider2D>().enabled);
        Assert.False(head.enabled);
        Assert.True(leather.EquipNoBtnObj.activeSelf);

        // Taking the helmet off sets HelmetId to 0, removes the Helmet from the player and turns
        // the head collider back on.
        leather.OnClickEquipNo();
        Scene.Run(0.1f);
        Assert.Equal(0, Data.HelmetId);
        Assert.Null(Player.GetComponentInChildren<Helmet>());
        Assert.True(head.enabled);
        Assert.True(leather.EquipBtnObj.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void ShieldTab_BuysRandomShieldFor3000_EquipsAndTakesOff()
    {
        // 3500 gold covers one 3000 purchase and leaves 500, which is too little for a second.
        Data.ChangeGold(3500);
        OpenTab(2);
        var view = S.EquipmentView.ShieldView;

        // The shield granted is random, so the test finds it as the only entry with Count of 0 or
        // more and looks its cell up by that id once the unlock animations have ended.
        view.OnClickBuy();
        Scene.Run(0.6f);
        S.EndUnlockAnims();
        var owned = Equip.ShieldSaveData.DataList.Where(d => d.Count >= 0).ToList();
        Assert.Equal(500, Data.Gold);
        Assert.Single(owned);
        Assert.Contains("\"Count\":0", PlayerPrefs.GetString("ShieldData"));
        var cell = Scene.Cell<ShieldCell>(view.CellObj, owned[0].Id);
        Assert.True(cell.EquipBtnObj.activeSelf);

        // 500 gold is too little: nothing is spent or granted.
        view.OnClickBuy();
        Assert.Equal(500, Data.Gold);
        Assert.Single(Equip.ShieldSaveData.DataList, d => d.Count >= 0);

        cell.OnClickEquip();
        Scene.Run(0.1f);
        Assert.Equal(owned[0].Id, Data.ShieldId);
        Assert.Equal(owned[0].Id, PlayerPrefs.GetInt("EquipedShieldId"));
        Assert.True(Player.IsHasShield);
        Assert.True(cell.EquipNoBtnObj.activeSelf);

        // ShieldId 0 means no shield; taking it off also clears IsHasShield and removes the Shield
        // object from the player.
        cell.OnClickEquipNo();
        Scene.Run(0.1f);
        Assert.Equal(0, Data.ShieldId);
        Assert.False(Player.IsHasShield);
        Assert.Null(Player.GetComponentInChildren<Shield>());
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void GiftTab_GiftGives100ThenCountsDown6Hours_AdGives100()
    {
        OpenTab(3);
        var gift = S.EquipmentView.GiftView;

        // The first gift pays 100 and starts a six-hour countdown shown as hh:mm:ss. After the
        // frame run it may still read 06:00:00 or already 05:59:59, hence a pattern accepting 05
        // or 06. The button is then disabled and the claim time is saved under GetGiftTime.
        gift.OnClickGift();
        Scene.Run(0.1f);
        Assert.Equal(100, Data.Gold);
        Assert.Matches("^0[56]:[0-5][0-9]:[0-5][0-9]$", gift.GiftBtnTxt.text);
        Assert.False(gift.GiftBtn.enabled);
        Assert.NotEqual("0", PlayerPrefs.GetString("GetGiftTime", "0"));

        // The ad reward adds another 100, and the call log shows the Android ad object was asked
        // to load a video.
        gift.OnClickWatchAds();
        Scene.Run(0.1f);
        Assert.Equal(200, Data.Gold);
        Assert.Contains(AndroidJavaObject.CallLog, c => c.EndsWith(".loadVideo()"));
        Assert.Empty(Debug.Errors);
    }
}
