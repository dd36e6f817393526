// The console host: plays the engine's part for the game's scripts. It builds the scene (Scene.cs),
// runs frames at 60 a second and turns typed commands, one a line, into the clicks, drags, contacts
// and animation events the scene routes to its handlers. End of input or "quit" quits.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Build ends by activating the root, so every Awake has run by now. The 0.1 seconds are 6
        // frames at 60 a second, which lets the first updates run before the first command is
        // read.
        var scene = Scene.Build();
        Scene.Run(0.1f);
        string line;
        // ReadLine returns null at end of input, which ends the loop just as "quit" does, and both
        // go on to the quit message below.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "  hit   0  head " becomes ["hit", "0", "head"]. A blank
            // line or a line starting with # is skipped without an echo and without running
            // frames.
            var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#")) continue;
            Console.WriteLine("> " + string.Join(" ", args));
            if (args[0] == "quit") break;
            try
            {
                // Do returns false for an unknown verb or sub-action. A failed Press, a bad number
                // for float.Parse, or a drag with too few words throws, and the message is printed
                // with "? " so the session goes on.
                if (!Do(scene, args)) Console.WriteLine("? unknown command; see README");
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
            // Every command except wait is followed by 6 frames, so coroutines and timers it
            // started can advance; wait runs its own span instead.
            if (args[0] != "wait") Scene.Run(0.1f);
        }
        // PlayerPrefs.Save runs after the quit message, so prefs written by that handler are saved
        // too.
        scene.GameManager.SendMessage("OnApplicationQuit");
        PlayerPrefs.Save();
    }

    static bool Do(Scene s, string[] a)
    {
        // Words after the verb: "weapon 3 equip" gives arg "3", n 3 and act "equip". n is 0 when
        // the second word is missing or not an integer, so "hit head" aims at enemy 0 with an
        // empty part.
        string arg = a.Length > 1 ? a[1] : "";
        int n = a.Length > 1 && int.TryParse(a[1], out var number) ? number : 0;
        string act = a.Length > 2 ? a[2] : "";
        var equipment = s.EquipmentView;
        var play = s.PlayView;
        switch (a[0])
        {
            case "look": Look(s); return true;
            case "wait": Scene.Run(float.Parse(arg)); return true;
            case "start": Press(StartShown(s), s.StartView.StartGame); return true;
            case "equip":
                // While the play view is up, its equip button counts only when the settlement
                // panel or the success button is showing. SuccessBtnObj is checked in hierarchy
                // because it sits under SuccessImg. Otherwise the start screen's equip button is
                // pressed.
                if (play.gameObject.activeSelf) Press(play.SettlementViewObj.activeSelf || play.SuccessBtnObj.activeInHierarchy, play.OnClickEquip);
                else Press(StartShown(s), s.StartView.OnClickEquip);
                return true;
            case "shop": Press(StartShown(s), s.StartView.OnClickShop); return true;
            case "set": Press(StartShown(s), s.StartView.OnClickSet); return true;
            // The skin button is gated by its own object alone, not by StartShown, so an open
            // panel does not block it.
            case "skin": Press(s.StartView.SkinBtnTrans.gameObject, s.StartView.ChangeSkin); return true;
            case "ads": Press(StartShown(s) && s.StartView.AdsBtnObj.activeSelf, s.StartView.OnClickAds); return true;
            case "drag":
                // Four numbers x1 y1 x2 y2 in screen pixels, with z left at 0. Fewer words throw
                // an index error that Main prints.
                Scene.Drag(new Vector3(float.Parse(a[1]), float.Parse(a[2])), new Vector3(float.Parse(a[3]), float.Parse(a[4])));
                return true;
            // n is the enemy's index in EnemyManager's list, and act names the part: head, body or
            // leg.
            case "hit": s.Hit(n, act); return true;
            case "struck": s.Struck(arg); return true;
            case "tapbox": s.TapBox(); return true;
            case "reveal": s.Reveal(); return true;
            case "pause": Press(play.gameObject.activeSelf && !play.PauseViewObj.activeSelf, play.ShowPauseView); return true;
            case "resume": Press(play.PauseViewObj, play.HidePauseView); return true;
            case "reset": Press(play.PauseViewObj, play.ResetCurLevel); return true;
            case "continue": Press(play.ContinueBtnObj, () => play.ReEnterLevel(true)); return true;
            case "restart": Press(play.RestartBtnObj, () => play.ReEnterLevel(false)); return true;
            case "next": Press(play.SuccessBtnObj, play.OnClickNext); return true;
            case "home": Press(play.PauseViewObj.activeInHierarchy || play.SettlementViewObj.activeInHierarchy || play.SuccessBtnObj.activeInHierarchy, play.OnClickReturn); return true;
            // The tab index n goes to OnToggleClick unchanged.
            case "tab": Press(EquipmentShown(s), () => equipment.OnToggleClick(n)); return true;
            case "weapon":
                // n is the item id, so "weapon 1 equip" looks up the clone named Cell0 in the
                // weapon tab's content.
                var weaponCell = Scene.Cell<WeaponCell>(equipment.WeaponView.CellObj, n);
                if (act == "equip") Press(weaponCell.EquipBtnObj, weaponCell.OnClickEquip);
                else if (act == "levelup") Press(weaponCell.LevelUpBtn.enabled, weaponCell.OnClickLevelUp);
                else return false;
                return true;
            case "upgrade": Press(WeaponLevelUpView.Instance.BtnObj, WeaponLevelUpView.Instance.OnClickLevelUp); return true;
            case "helmet":
                var helmetCell = Scene.Cell<HelmetCell>(equipment.HelmetView.CellObj, n);
                if (act == "buy") Press(helmetCell.BtnBuyObj, helmetCell.OnClickBuy);
                else if (act == "equip") Press(helmetCell.EquipBtnObj, helmetCell.OnClickEquip);
                else if (act == "off") Press(helmetCell.EquipNoBtnObj, helmetCell.OnClickEquipNo);
                else return false;
                return true;
            case "shield":
                // "shield buy" takes no id. After the buy, 0.6 seconds (36 frames) run, and then
                // the unlock clip's end is delivered by hand, because the host plays no animation
                // clips.
                if (arg == "buy")
                {
                    Press(EquipmentShown(s) && equipment.ShieldView.BuyBtn.gameObject.activeInHierarchy, equipment.ShieldView.OnClickBuy);
                    Scene.Run(0.6f);
                    s.EndUnlockAnims();
                    return true;
                }
                var shieldCell = Scene.Cell<ShieldCell>(equipment.ShieldView.CellObj, n);
                if (act == "equip") Press(shieldCell.EquipBtnObj, shieldCell.OnClickEquip);
                else if (act == "off") Press(shieldCell.EquipNoBtnObj, shieldCell.OnClickEquipNo);
                else return false;
                return true;
            case "gift":
                // The gift button counts only when its object is shown and its component is
                // enabled.
                if (arg == "get") Press(EquipmentShown(s) && equipment.GiftView.GiftBtn.gameObject.activeInHierarchy && equipment.GiftView.GiftBtn.enabled, equipment.GiftView.OnClickGift);
                else if (arg == "ad") Press(EquipmentShown(s) && equipment.GiftView.gameObject.activeInHierarchy, equipment.GiftView.OnClickWatchAds);
                else return false;
                return true;
            case "close": Close(s); return true;
            case "buybox": Press(s.ShopView.ContentObj, s.ShopView.OnClickBuyBox); return true;
            case "adgold": Press(s.ShopView.ContentObj, s.ShopView.OnClickAdsGold); return true;
            case "buy":
                // The second word picks the handler. "buy ads" calls the start view's ads handler
                // but is still gated on the shop content. An unlisted word yields null, so the
                // command is reported as unknown.
                Action buy = arg switch
                {
                    "gift" => s.ShopView.OnClickGift,
                    "ads" => s.StartView.OnClickAds,
                    "900" => s.ShopView.OnClick900,
                    "5000" => s.ShopView.OnClick5000,
                    "11000" => s.ShopView.OnClick11000,
                    "24000" => s.ShopView.OnClick24000,
                    _ => null
                };
                if (buy == null) return false;
                Press(s.ShopView.ContentObj, buy);
                return true;
            // Every settings command is gated on the whole SetView object being active.
            case "restore": Press(s.SetView.gameObject, s.SetView.OnClickRestore); return true;
            case "sound": Press(s.SetView.gameObject, s.SetView.OnClickSound); return true;
            case "rate": Press(s.SetView.gameObject, s.SetView.OnClickComment); return true;
            case "rank": Press(s.SetView.gameObject, s.SetView.OnClickRank); return true;
        }
        return false;
    }

    // A tap reaches a button only while it is shown (and enabled).
    static void Press(GameObject button, Action handler) => Press(button.activeInHierarchy, handler);

    /// <summary>
    /// When isShown is false, the handler never runs. The exception reaches Main, which prints "?
    /// that button is not shown".
    /// </summary>
    static void Press(bool isShown, Action handler)
    {
        if (!isShown) throw new InvalidOperationException("that button is not shown");
        handler();
    }

    // The start screen's buttons: the code disables them while a level runs; a panel may cover them.
    static bool StartShown(Scene s) =>
        s.StartView.RightBottomTrans.GetChild(0).GetComponent<Button>().enabled && !s.ShopView.ContentObj.activeSelf && !s.SetView.gameObject.activeSelf && !EquipmentShown(s);

    // The equipment view is shown while its content has slid in from the right edge.
    static bool EquipmentShown(Scene s) => s.EquipmentView.ContentTrans.localPosition.x < AdjustScreenControl.TrueWidth / 2 - 1;

    // The close button of the panel on top.
    static void Close(Scene s)
    {
        // Panels are closed top first: weapon level-up, then settings, then shop. Only the
        // equipment view is checked for visibility, so with nothing open, close throws.
        if (WeaponLevelUpView.Instance.gameObject.activeSelf) WeaponLevelUpView.Instance.Hide();
        else if (s.SetView.gameObject.activeSelf) s.SetView.Hide();
        else if (s.ShopView.ContentObj.activeSelf) s.ShopView.Hide();
        else Press(EquipmentShown(s), s.EquipmentView.Hide);
    }

    #region look

    /// <summary>
    /// Each shown view is printed with its texts and buttons, followed by the start view's bars,
    /// the continue timer and the world state.
    /// </summary>
    static void Look(Scene s)
    {
        var views = new List<(string, GameObject)>
        {
            ("Start", s.StartView.gameObject), ("Play", s.PlayView.gameObject), ("Shop", s.ShopView.ContentObj),
            ("Settings", s.SetView.gameObject), ("Weapon level up", WeaponLevelUpView.Instance.gameObject),
            ("Reward box", s.BoxReward.ContentObj), ("Boss box", s.BoxBoss.gameObject)
        };
        // The equipment view's object stays active while its content sits off to the right.
        // Because activeInHierarchy cannot tell it apart, it is listed only when slid in, placed
        // right after Play.
        if (EquipmentShown(s))
        {
            views.Insert(2, ("Equipment", s.EquipmentView.gameObject));
        }
        foreach (var (title, view) in views)
        {
            if (!view.activeInHierarchy) continue;
            Console.WriteLine("[" + title + "]");
            Print(view.transform, "  ");
        }
        var start = s.StartView;
        if (start.LevelProgressTrans.gameObject.activeInHierarchy)
        {
            // Scene sets the bar's full width to 400, so a width of 200 prints 50%.
            Console.WriteLine("  level progress: " + Percent(start.LevelProgressTrans.sizeDelta.x / 400));
        }
        if (start.BossHpObj.activeInHierarchy) Console.WriteLine("  boss hp: " + Percent(start.BossHpImg.fillAmount));
        if (s.PlayView.ContinueBtnObj.activeInHierarchy)
        {
            Console.WriteLine("  continue offer: " + Percent(s.PlayView.ContinueCircleImg.fillAmount));
        }
        World(s);
    }

    /// <summary>
    /// The fraction is scaled and rounded to a whole percent: 0.456 becomes 45.6, printed as 46%.
    /// </summary>
    static string Percent(float value) => Mathf.RoundToInt(value * 100) + "%";

    // Active texts and buttons; each equipment cell on one line.
    static void Print(Transform t, string indent)
    {
        // Children are walked depth first. A child that is inactive, or scaled to 0 on x, is
        // skipped with its whole subtree.
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf || child.localScale.x == 0) continue;
            // A child holding a component whose type name ends in "Cell" is an equipment cell,
            // except BoxRewardCell, which is printed part by part. The cell's own description and
            // those of its active descendants are joined by " | " on one line.
            if (child.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name.EndsWith("Cell") && !(c is BoxRewardCell)))
            {
                var parts = child.GetComponentsInChildren<Transform>().Select(Describe).Where(d => d != null);
                Console.WriteLine(indent + child.name + ": " + string.Join(" | ", parts));
                continue;
            }
            // Other children print their own line and then recurse at the same indent, so nesting
            // is not indented.
            var line = Describe(child);
            if (line != null) Console.WriteLine(indent + line);
            Print(child, indent);
        }
    }

    /// <summary>
    /// The first match wins: non-empty text with line breaks flattened, then a reward icon's sprite
    /// name, then a button or a name containing Btn, then a panel marker. Null means nothing is
    /// printed.
    /// </summary>
    static string Describe(Transform t)
    {
        var text = t.GetComponent<TMP_Text>();
        if (text && !string.IsNullOrEmpty(text.text)) return t.name + ": " + text.text.Replace("\n", " ");
        var icon = t.GetComponent<BoxRewardIcon>();
        if (icon && icon.IconSprite.sprite) return t.name + ": " + icon.IconSprite.sprite.name;
        if (t.GetComponent<Button>() || t.name.Contains("Btn")) return "[" + t.name + "]";
        if (t.name.EndsWith("ViewObj") || t.name == "SuccessImg") return "(" + t.name + " shown)";
        return null;
    }

    static void World(Scene s)
    {
        var player = PlayerMgr.Instance.PlayerContrl;
        var role = player.GetComponent<RoleBase>();
        // The background shows as 1 when BgObj1 is active, otherwise 2. Scene starts with BgObj1
        // inactive.
        Console.WriteLine("[World] skin " + s.SkinManager.SkinId + ", background " + (s.SkinManager.BgObj1.activeSelf ? 1 : 2));
        // Dead is checked before full hp. Helmet and cover are found as components among the
        // player's children.
        Console.WriteLine("  player " + (role.IsDead ? "dead" : role.IsFullHp ? "full hp" : "hurt") +
                          (player.GetComponentInChildren<Helmet>() ? ", helmet" : "") + (player.IsHasShield ? ", shield" : "") +
                          (player.GetComponentInChildren<WeaponEffect8ProtectiveCover>() ? ", cover" : ""));
        var enemies = EnemyManager.Instance.RoleList;
        for (int i = 0; i < enemies.Count; i++)
        {
            var enemy = enemies[i];
            var pos = enemy.transform.localPosition;
            // Positions are rounded to whole units, "(Clone)" is dropped from the name, and an
            // inactive enemy is reported as blinked away.
            Console.WriteLine($"  enemy {i}: {enemy.name.Replace("(Clone)", "")}{(enemy.IsBoss ? " (boss)" : "")} at ({pos.x:0}, {pos.y:0})" +
                              (enemy.GetComponentInChildren<Helmet>() ? ", helmet" : "") + (enemy.GetComponentInChildren<Shield>() ? ", shield" : "") +
                              (enemy.gameObject.activeSelf ? "" : ", blinked away"));
        }
        var flying = s.FlyingWeapons();
        // Only flying weapons tagged "Weapon" count as the player's; every other flying weapon is
        // counted as the enemy's.
        int mine = flying.Count(w => w.CompareTag("Weapon"));
        int theirs = flying.Length - mine;
        Console.WriteLine($"  flying: {mine} player weapon(s), {theirs} enemy weapon(s)");
    }

    #endregion
}
