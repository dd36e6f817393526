/*
 * Drives the shop, settings, skin switch and analytics through their handlers. It checks gold,
 * saved weapon and helmet data, PlayerPrefs, the audio sources, and the recorded analytics events
 * and leaderboard scores. WeaponCopies and Tracked are read before and after an action to measure
 * what it granted or logged. Each test starts from GameTest's fresh game, sets gold or purchase
 * success itself, and ends with no error logged.
 */
using System.Linq;
using LF.Native;
using LF.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, settings, skin switch, leaderboard and analytics, driven as the host's commands do.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Sums counts over every weapon entry; the tests use only its change, so the entries' starting
    /// values cancel out.
    /// </summary>
    static int WeaponCopies => EquipmentDataManager.Instance.WeaponSaveData.DataList.Sum(d => d.Count);
    static int Tracked(string name) => EventTracker.Tracked.Count(e => e.Name == name);

    [Fact]
    public void BuyBox_FirstGrantsThreeWeaponsAndShowsBox_AdGoldGives50()
    {
        Restart(4); // a seed whose first box holds rare weapons
        Data.ChangeGold(1000);
        S.StartView.OnClickShop();
        Scene.Run(0.4f);
        int copies = WeaponCopies;
        var before = Equip.WeaponSaveData.DataList.Select(d => d.Count).ToArray();

        // A box costs 800 (1000 to 200) and grants three weapon copies; the purchase is counted in
        // BuyBoxCount and logged once as BuyBoxReward.
        S.ShopView.OnClickBuyBox();
        Scene.Run(0.1f);
        Assert.Equal(200, Data.Gold);
        Assert.Equal("200", S.ShopView.GoldTxt.text);
        Assert.Equal(copies + 3, WeaponCopies);
        Assert.Equal(1, PlayerPrefs.GetInt("BuyBoxCount"));
        Assert.True(S.BoxReward.ContentObj.activeSelf);
        Assert.Equal(1, Tracked("BuyBoxReward"));

        // Each reward, a rare one (rarity 3 and up) among them, is revealed into its own bottom-row cell.
        var won = Equip.WeaponSaveData.DataList.SelectMany((d, i) => Enumerable.Repeat(i + 1, d.Count - before[i])).ToList();
        Assert.Contains(won, id => Equip.GetWeaponConfigData(id).Rare >= 3);
        S.Reveal();
        var shown = S.BoxReward.CellDownObj.transform.parent.GetComponentsInChildren<BoxRewardIcon>().Select(c => c.IconSprite.sprite);
        // Both sides are sorted by sprite name, so only the set of icons counts, not the order in
        // which they were revealed.
        Assert.Equal(won.Select(EquipmentResManager.Instance.GetWeaponIcon).OrderBy(i => i.name), shown.OrderBy(i => i.name));

        // 200 gold buys no box.
        S.ShopView.OnClickBuyBox();
        Assert.Equal((200, copies + 3), (Data.Gold, WeaponCopies));

        // The rewarded ad adds 50 gold and logs its event once.
        S.ShopView.OnClickAdsGold();
        Scene.Run(0.1f);
        Assert.Equal(250, Data.Gold);
        Assert.Equal(1, Tracked("AdsShowRewardedGetGold"));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void StorePurchase_UnpaidGrantsNothing_PaidGrantsGiftAndGold()
    {
        S.StartView.OnClickShop();
        Scene.Run(0.4f);
        // Helmet 4 sits at DataList[3], and its Count of -1 marks it as not owned.
        var helmet4 = EquipmentDataManager.Instance.HelmetSaveData.DataList[3];

        // While purchases do not pay, neither the gift nor the 900-gold pack grants anything, and
        // the ads button stays visible.
        S.ShopView.OnClickGift();
        S.ShopView.OnClick900();
        Assert.False(ShopDataManager.Instance.IsBuyGift);
        Assert.True(S.StartView.AdsBtnObj.activeSelf);
        Assert.Equal((-1, 0), (helmet4.Count, Data.Gold));

        // Once BillingStandIn.Pays is true, the same purchases go through: the gift is saved and
        // tagged as bought, hides the ads button and grants helmet 4 (Count 0), while the pack
        // adds 900 gold.
        BillingStandIn.Pays = true;
        S.ShopView.OnClickGift();
        S.ShopView.OnClick900();
        Scene.Run(0.1f);
        Assert.True(ShopDataManager.Instance.IsBuyGift);
        Assert.Equal(1, PlayerPrefs.GetInt("IsBuyGift"));
        Assert.True(S.ShopView.PurchasedGiftTagObj.activeSelf);
        Assert.False(S.StartView.AdsBtnObj.activeSelf);
        Assert.Equal(0, helmet4.Count);
        Assert.Equal(900, Data.Gold);
        Assert.Equal("900", S.ShopView.GoldTxt.text);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void SoundToggle_PersistsAndSilencesAudio()
    {
        // Collects every public AudioSource[] field of AudioManager by reflection, so the check
        // covers all of its sources.
        AudioSource[] Sources() => typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource[]))
            .SelectMany(f => (AudioSource[])f.GetValue(AudioManager.Instance)).ToArray();
        S.StartView.OnClickSet();
        // Turning sound off writes 0; the default of 1 passed to GetInt means an unset key would
        // read as on.
        S.SetView.OnClickSound();
        Assert.Equal(0, PlayerPrefs.GetInt("IsPlaySound", 1));
        Assert.True(S.SetView.SoundNoObj.activeSelf);

        // After a relaunch that keeps prefs, sound stays off and the three played clips leave
        // every source silent. Switching it back on lets one clip play on exactly one source and
        // saves 1.
        Restart(1, keepPrefs: true);
        S.StartView.OnClickSet();
        Assert.False(AudioManager.Instance.IsPlaySound);
        Assert.True(S.SetView.SoundNoObj.activeSelf && !S.SetView.SoundObj.activeSelf);
        foreach (var type in new[] { AudioPlayType.WeaponCreateSpear, AudioPlayType.WeaponHitHead, AudioPlayType.EnemyBeHitDead })
            AudioManager.Instance.PlayAudio(type);
        Assert.DoesNotContain(Sources(), a => a.isPlaying);

        S.SetView.OnClickSound();
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateSpear);
        Assert.Single(Sources(), a => a.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("IsPlaySound"));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void SkinSwitch_ChangesSkinnedObjectsAndBackground()
    {
        // The start screen opens with skin 2's background. Each ChangeSkin flips between skins 1
        // and 2, swapping the button, background and ground sprites, the text colour (white for 1,
        // black for 2) and which background object is active.
        var ui = S.StartView.transform;
        var button = ui.Find("SkinButton").GetComponent<Image>();
        var image = ui.Find("SkinImage").GetComponent<Image>();
        var text = ui.Find("SkinText").GetComponent<TMPro.TextMeshProUGUI>();
        var ground = S.GameRoot.Find("Ground").GetComponent<SpriteRenderer>();
        Assert.Equal(Resources.Load<Sprite>("Skin/Bg2"), image.sprite);

        S.StartView.ChangeSkin();
        Scene.Run(0.1f);
        Assert.Equal(1, S.SkinManager.SkinId);
        Assert.Equal(Resources.Load<Sprite>("Skin/Button1"), button.sprite);
        Assert.Equal(Resources.Load<Sprite>("Skin/Bg1"), image.sprite);
        Assert.Equal(Color.white, text.color);
        Assert.Equal(Resources.Load<Sprite>("Skin/Ground1"), ground.sprite);
        Assert.True(S.SkinManager.BgObj1.activeSelf && !S.SkinManager.BgObj2.activeSelf);

        S.StartView.ChangeSkin();
        Assert.Equal(2, S.SkinManager.SkinId);
        Assert.Equal(Resources.Load<Sprite>("Skin/Button2"), button.sprite);
        Assert.Equal(Color.black, text.color);
        Assert.Equal(Resources.Load<Sprite>("Skin/Ground2"), ground.sprite);
        Assert.True(!S.SkinManager.BgObj1.activeSelf && S.SkinManager.BgObj2.activeSelf);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void LevelUpReportsBoardAndEvent_SessionTimeLoggedOncePerSession()
    {
        // Moving from level 1 to 2 reports 2 to the level leaderboard, logs Level002 and saves the
        // level.
        Data.ChangeLevel();
        Assert.Equal(2, Social.Scores[GameCenterManager.Level]);
        Assert.Equal(1, Tracked("Level002"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));

        // Pausing ends the session and logs its play time with the level reached; the quit that
        // follows logs nothing more, so the session is counted once.
        S.GameManager.SendMessage("OnApplicationPause", true);
        S.GameManager.SendMessage("OnApplicationQuit");
        Assert.Equal(1, Tracked("playtime_session"));
        Assert.Equal("2", EventTracker.Tracked.Single(e => e.Name == "game_endlevel").Values["endlevel"]);
        Assert.True(long.Parse(EventTracker.Tracked.Single(e => e.Name == "playtime_session").Values["time"]) >= 0);

        // Resuming starts a new session, logged by the quit.
        S.GameManager.SendMessage("OnApplicationPause", false);
        S.GameManager.SendMessage("OnApplicationQuit");
        // A repeated quit must not log the resumed session again, leaving two session entries in
        // total.
        S.GameManager.SendMessage("OnApplicationQuit");
        Assert.Equal(2, Tracked("playtime_session"));
        Assert.Empty(Debug.Errors);
    }
}
