// The host's stand-in for the engine scene and prefabs: builds in code the objects the scene would
// hold, with their references set, and registers the prefabs the scripts load by path. Art, sound
// and particles are blank placeholders. Shared by the console host and the tests.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the objects Build creates, so the host and the tests can reach views and
/// managers without searching the hierarchy.
/// </summary>
public class Scene
{
    public GameObject Root;
    public Transform UIRoot;
    public Transform GameRoot;
    public GameManager GameManager;
    public StartView StartView;
    public PlayView PlayView;
    public EquipmentView EquipmentView;
    public ShopView ShopView;
    public SetView SetView;
    public SkinManager SkinManager;
    public BoxRewardControl BoxReward;
    public BoxRewardOpen BoxRewardOpen;
    public BoxBossControl BoxBoss;

    /// <summary>
    /// Builds everything under an inactive root and then activates it, so every Awake runs once all
    /// references are set, as when the engine loads a scene.
    /// </summary>
    public static Scene Build()
    {
        // The screen size and safe area are set before anything is built, so scripts that read
        // Screen when they wake see these values.
        Screen.width = 2048;
        Screen.height = 1536;
        Screen.safeArea = new Rect(0, 0, 2048, 1536);
        // Prefabs are registered before the root is activated, so any script that loads one by
        // path while waking finds it.
        RegisterPrefabs();

        var s = new Scene { Root = new GameObject("Scene") };
        // The root stays inactive while components are added, so no Awake runs before its
        // references are assigned.
        s.Root.SetActive(false);
        var camera = Obj("Main Camera", s.Root.transform);
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographic = true;
        s.GameRoot = Obj("Game", s.Root.transform).transform;
        s.UIRoot = Obj("Canvas", s.Root.transform).transform;

        var manager = Obj("GameManager", s.Root.transform);
        s.GameManager = manager.AddComponent<GameManager>();
        s.GameManager.AdjustScreenContrl = manager.AddComponent<AdjustScreenControl>();
        s.GameManager.AudioMgr = Fill(manager.AddComponent<AudioManager>());
        var control = s.GameManager.GameContrl = manager.AddComponent<GameControl>();
        control.GameParentTrans = s.GameRoot;
        control.CameraShake = camera.AddComponent<CameraShake>();
        // The boss box starts hidden. TapBox picks it over the reward box only while it is active.
        s.BoxBoss = Obj("BoxBoss", s.GameRoot).AddComponent<BoxBossControl>();
        s.BoxBoss.gameObject.SetActive(false);
        control.BoxBossContrl = s.BoxBoss;
        // The game control's placeholders are parented under the canvas, not under the manager
        // object.
        Fill(control, s.UIRoot);
        s.GameManager.WeaponLevelUpView = Fill(Obj("WeaponLevelUpView", s.UIRoot).AddComponent<WeaponLevelUpView>());

        s.StartView = Obj("StartView", s.UIRoot).AddComponent<StartView>();
        s.SetView = Fill(Obj("SetView", s.UIRoot).AddComponent<SetView>());
        // These texts let look show which sound state is on.
        s.SetView.SoundObj.AddComponent<TextMeshProUGUI>().text = "sound on";
        s.SetView.SoundNoObj.AddComponent<TextMeshProUGUI>().text = "sound off";
        // These buttons only give look something to list. Program calls the view's handlers
        // directly.
        Buttons(s.SetView.transform, "SoundBtn", "RateBtn", "FacebookBtn", "RankBtn", "RestoreBtn", "CloseBtn");
        // Settings start hidden. StartShown and Close both read its activeSelf.
        s.SetView.gameObject.SetActive(false);
        // The reference is assigned before Fill, so Fill keeps it instead of making a placeholder.
        s.StartView.SetView = s.SetView;
        Fill(s.StartView);
        // This button must be the first child of RightBottomTrans, because StartShown reads child
        // 0 to see whether the start buttons are enabled. It is created before the other buttons
        // are moved under the same parent.
        Obj("EquipShopBtns", s.StartView.RightBottomTrans).AddComponent<Button>();
        // Under regroups Fill's flat placeholders into their panels, so hiding a panel hides its
        // parts and look prints them together.
        Under(s.StartView.RightBottomTrans, s.StartView.EquipmentBtnTrans, s.StartView.ShopBtnTrans, s.StartView.AdsBtnObj.transform);
        var start = s.StartView;
        Under(start.GoldTrans, start.GoldTxt, start.GoldAddTrans);
        Under(start.LevelTrans, start.CurLevelTxt, start.NextLevelTxt, start.LevelProgressTrans);
        Under(start.BossHpObj.transform, start.BossHpImg, start.BossNameTxt);
        Under(start.TopMiddleTrans, start.LevelTrans, start.BossHpObj.transform, start.CurScoreTxt, start.MaxScoreTxt);
        s.StartView.HeadShotTrans.gameObject.AddComponent<TextMeshProUGUI>().text = "HEADSHOT";
        // The full progress width of 400 is the value look divides by.
        s.StartView.LevelProgressTrans.sizeDelta = new Vector2(400, 30);
        s.PlayView = Fill(Obj("PlayView", s.UIRoot).AddComponent<PlayView>());
        var play = s.PlayView;
        Under(play.SettlementViewObj.transform, play.CurScoreTxt, play.MaxScoreTxt, play.ProgressTxt, play.ContinueBtnObj.transform, play.RestartBtnObj.transform);
        Under(play.ContinueBtnObj.transform, play.ContinueCircleImg);
        Under(play.RestartBtnObj.transform, play.RestartImg);
        // The success button sits under SuccessImg, so it shows only while the image does.
        Under(play.SuccessImg, play.SuccessBtnObj.transform);
        Under(play.SuccessBtnObj.transform, play.SuccessEquipTagLevelUpObj.transform, play.SuccessEquipTagNewObj.transform);
        Buttons(play.SuccessBtnObj.transform, "NextBtn", "HomeBtn", "EquipBtn");
        Buttons(play.PauseViewObj.transform, "ResumeBtn", "ResetBtn", "HomeBtn");
        Buttons(play.SettlementViewObj.transform, "HomeBtn", "EquipBtn");
        Buttons(play.transform, "PauseBtn");
        s.EquipmentView = BuildEquipmentView(s.UIRoot);
        s.ShopView = Obj("ShopView", s.UIRoot).AddComponent<ShopView>();
        // ContentObj exists before Fill, so the shop's placeholders are created under it and show
        // and hide with it.
        s.ShopView.ContentObj = Obj("Content", s.ShopView.transform);
        Fill(s.ShopView, s.ShopView.ContentObj.transform);
        Buttons(s.ShopView.ContentObj.transform, "GiftBtn", "Gold900Btn", "Gold5000Btn", "Gold11000Btn", "Gold24000Btn", "BuyBoxBtn", "AdsGoldBtn");
        Fill(Obj("AdsManager", s.Root.transform).AddComponent<AdsManager>());
        Obj("GameCenterManager", s.Root.transform).AddComponent<GameCenterManager>();
        s.BuildBoxReward();
        s.BuildSkins();
        // Activation runs every Awake at once, as a scene load would.
        s.Root.SetActive(true);
        return s;
    }

    // Buttons wired in the scene to a view's OnClick handlers, and parts that sit in a button.
    static void Buttons(Transform parent, params string[] names)
    {
        foreach (var name in names) Obj(name, parent).AddComponent<Button>();
    }

    static void Under(Component parent, params Component[] parts)
    {
        foreach (var part in parts) part.transform.SetParent(parent.transform, false);
    }

    static GameObject Obj(string name, Transform parent, string tag = null)
    {
        // The object is parented before it is returned. The tag is set only when one is given.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// Gives every unset public or serialized reference of a component a blank placeholder of the
    /// field's type: a child object (or, for fields named *Prefab*, a prefab), arrays of four.
    /// </summary>
    public static T Fill<T>(T component, Transform parent = null) where T : Component
    {
        // Placeholders go under the component's own object unless a parent is given.
        parent = parent ?? component.transform;
        // The walk goes from the concrete type up to MonoBehaviour, so fields declared in script
        // base classes are filled too. DeclaredOnly keeps each level from revisiting inherited
        // fields.
        for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Only fields the inspector would set are filled: public ones and private ones
                // marked SerializeField.
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                var fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                // Only GameObject and component references are filled, and any already set are
                // kept, so assignments made before Fill survive.
                if (!IsPart(fieldType) || field.GetValue(component) != null) continue;
                if (field.FieldType.IsArray)
                {
                    // An array gets four elements named after the field plus an index, for example
                    // Icons0 to Icons3.
                    var array = Array.CreateInstance(fieldType, 4);
                    for (int i = 0; i < 4; i++) array.SetValue(Placeholder(fieldType, field.Name + i, parent), i);
                    field.SetValue(component, array);
                }
                else
                {
                    field.SetValue(component, Placeholder(fieldType, field.Name, parent));
                }
            }
        }
        return component;
    }

    static bool IsPart(Type type) => type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);

    static object Placeholder(Type type, string name, Transform parent)
    {
        // A name containing "Prefab" gets a fresh object from Resources.NewPrefab rather than a
        // child under the parent. It is renamed afterwards, since it is created with no path.
        var go = name.Contains("Prefab") ? Resources.NewPrefab(null) : Obj(name, parent);
        go.name = name;
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        // A field typed Renderer gets a SpriteRenderer.
        var component = go.AddComponent(type == typeof(Renderer) ? typeof(SpriteRenderer) : type);
        // Scripts from the game's own assembly are filled recursively, so their references get
        // placeholders too. Library and engine components are left as added.
        return component is MonoBehaviour && type.Assembly == typeof(GameManager).Assembly ? Fill((Component)component) : component;
    }

    static EquipmentView BuildEquipmentView(Transform uiRoot)
    {
        var go = Obj("EquipmentView", uiRoot);
        var view = go.AddComponent<EquipmentView>();
        view.ContentTrans = Obj("Content", go.transform).AddComponent<RectTransform>();
        // The content starts at x 1024, off to the right. EquipmentShown counts the view as shown
        // only once x drops below half the adjusted screen width minus one.
        view.ContentTrans.localPosition = new Vector3(1024, 0);
        var content = view.ContentTrans.transform;
        view.WeaponView = Tab<WeaponView, WeaponCell>(content);
        view.HelmetView = Tab<HelmetView, HelmetCell>(content);
        var weaponCell = view.WeaponView.CellObj.GetComponent<WeaponCell>();
        // The level-up states are placed under the level-up object, so they hide with it.
        Under(weaponCell.LevelUpObj.transform, weaponCell.LevelUpNormalObj.transform, weaponCell.LevelUpEquipedObj.transform);
        var helmetCell = view.HelmetView.CellObj.GetComponent<HelmetCell>();
        Under(helmetCell.BtnBuyObj.transform, helmetCell.BuyBtn, helmetCell.BuyGoldTxt, helmetCell.BuyCanIconObj.transform, helmetCell.BuyNotCanIconObj.transform);
        var shieldView = view.ShieldView = Tab<ShieldView, ShieldCell>(content);
        var shieldCell = shieldView.CellObj.GetComponent<ShieldCell>();
        // EndUnlockAnims handles only enabled animators, so this one is skipped until something
        // enables it.
        shieldCell.UnlockAnim.enabled = false;
        // This component receives the PlayAnimEnd message that EndUnlockAnims sends.
        shieldCell.UnlockAnim.gameObject.AddComponent<ShieldCellUnlockAnim>().ShieldCell = shieldCell;
        view.GiftView = Fill(Obj("GiftView", content).AddComponent<GiftView>());
        return Fill(view);
    }

    // A tab view whose cell template sits in its scrolled content, as the views' Init expects.
    static TView Tab<TView, TCell>(Transform parent) where TView : MonoBehaviour where TCell : MonoBehaviour
    {
        // ContentTrans and CellObj are set by reflection, since TView is generic. Each view type
        // needs public fields with exactly these names, or GetField returns null and the SetValue
        // call throws.
        var view = Obj(typeof(TView).Name, parent).AddComponent<TView>();
        var content = Obj("ContentTrans", view.transform).AddComponent<RectTransform>();
        typeof(TView).GetField("ContentTrans").SetValue(view, content);
        var cell = Obj("CellObj", content.transform);
        // The cell is filled before the view, and the view is filled last, so the two references
        // set by hand are kept.
        Fill(cell.AddComponent<TCell>());
        typeof(TView).GetField("CellObj").SetValue(view, cell);
        return Fill(view);
    }

    void BuildBoxReward()
    {
        var go = Obj("BoxReward", GameRoot);
        BoxReward = go.AddComponent<BoxRewardControl>();
        // The collider stands for the tap target that OnMouseUpAsButton belongs to.
        BoxReward.Collider2D = go.AddComponent<Collider2D>();
        BoxReward.ContentObj = Obj("Content", go.transform);
        BoxReward.CellObj = Obj("Cell", BoxReward.ContentObj.transform);
        // A BoxRewardCell is excluded from Print's one-line cells, so the reward cell's parts
        // print one by one.
        BoxReward.CellObj.AddComponent<BoxRewardCell>().BoxRewardContrl = BoxReward;
        BoxReward.CellIcon = Fill(BoxReward.CellObj.AddComponent<BoxRewardIcon>());
        BoxReward.CellDownObj = Obj("DownCell", Obj("Down", BoxReward.ContentObj.transform).transform);
        Fill(BoxReward.CellDownObj.AddComponent<BoxRewardIcon>());
        BoxRewardOpen = Obj("Box", BoxReward.ContentObj.transform).AddComponent<BoxRewardOpen>();
        BoxRewardOpen.BoxRewardContrl = BoxReward;
        // The box's remaining references get placeholders under the canvas.
        Fill(BoxReward, UIRoot);
    }

    // Skinned objects, the two backgrounds and the backdrop that the screen adjusters move.
    void BuildSkins()
    {
        // The skin manager gets both roots and both backgrounds. Bg1 starts inactive, so World
        // reports background 2 at first.
        SkinManager = Obj("SkinManager", Root.transform).AddComponent<SkinManager>();
        SkinManager.UIParentTrans = UIRoot;
        SkinManager.GameParentTrans = GameRoot;
        SkinManager.BgObj1 = Obj("Bg1", GameRoot);
        SkinManager.BgObj2 = Obj("Bg2", GameRoot);
        SkinManager.BgObj1.SetActive(false);
        Obj("BgDown", GameRoot).AddComponent<AdjustBgDown>();
        Obj("MountainLeft", GameRoot).AddComponent<AdjustLeftMountain>();
        Obj("MountainRight", GameRoot).AddComponent<AdjustRightMountain>();
        Obj("Cloud", GameRoot).AddComponent<CloudMove>();
        // PauseBtn is found by name, so the play view's buttons must be created before BuildSkins
        // runs.
        PlayView.transform.Find("PauseBtn").gameObject.AddComponent<AdjustIPhoneX>();
        var button = Obj("SkinButton", StartView.transform);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        var skinButton = button.AddComponent<SkinButton>();
        // Each skinned component holds one value per skin, numbered 1 and 2.
        skinButton.Sprite1 = Resources.Load<Sprite>("Skin/Button1");
        skinButton.Sprite2 = Resources.Load<Sprite>("Skin/Button2");
        var image = Obj("SkinImage", StartView.transform).AddComponent<Image>().gameObject.AddComponent<SkinImage>();
        image.Sprite1 = Resources.Load<Sprite>("Skin/Bg1");
        image.Sprite2 = Resources.Load<Sprite>("Skin/Bg2");
        var text = Obj("SkinText", StartView.transform).AddComponent<TextMeshProUGUI>().gameObject.AddComponent<SkinText>();
        text.FontColor1 = Color.white;
        text.FontColor2 = Color.black;
        var sprite = Obj("Ground", GameRoot).AddComponent<SpriteRenderer>().gameObject.AddComponent<SkinSprite>();
        sprite.Sprite1 = Resources.Load<Sprite>("Skin/Ground1");
        sprite.Sprite2 = Resources.Load<Sprite>("Skin/Ground2");
    }

    #region What the engine delivers

    public const float Frame = 1 / 60f;

    // Runs the frames of that many seconds, 60 a second.
    public static void Run(float seconds)
    {
        // Seconds are rounded to whole frames: 0.1 runs 6 and 0.6 runs 36. Anything under half a
        // frame, or any negative span, runs no frames.
        for (int i = Mathf.RoundToInt(seconds / Frame); i > 0; i--) Engine.Step(Frame);
    }

    // Mouse down, move and release, in screen pixels: the player's throw.
    public static void Drag(Vector3 from, Vector3 to)
    {
        // Press, move and release each get a frame of their own, so scripts see the mouse go down,
        // move and come up on separate updates.
        Input.SetMouse(true, from);
        Engine.Step(Frame);
        Input.SetMouse(true, to);
        Engine.Step(Frame);
        Input.SetMouse(false, to);
        Engine.Step(Frame);
    }

    // Both colliders are told, as the physics would report a contact.
    static void Contact(Component a, Component b)
    {
        // Each side receives the other's collider, a first and then b.
        a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
    }

    // Weapons still flying (their bodies still simulated), oldest first.
    public WeaponBase[] FlyingWeapons() =>
        Array.FindAll(GameRoot.GetComponentsInChildren<WeaponBase>(), weapon => weapon.GetComponent<Rigidbody2D>().simulated);

    // The newest flying weapon with one of the tags.
    public WeaponBase NewestWeapon(params string[] tags) =>
        Array.FindLast(FlyingWeapons(), weapon => Array.IndexOf(tags, weapon.tag) >= 0);

    // The cell of item id N, cloned from a tab's template as "Cell" + (N - 1).
    public static T Cell<T>(GameObject template, int id) where T : Component =>
        template.transform.parent.Find("Cell" + (id - 1)).GetComponent<T>();

    // What a weapon meets first at a part: a helmet over the head, a shield before the body.
    static Component PartCollider(RoleBase role, string part)
    {
        // A head is covered by a helmet and a body by a shield, while a leg has no cover. A cover
        // whose collider is disabled is passed over.
        Component cover = part == "head" ? role.GetComponentInChildren<Helmet>() : part == "body" ? role.GetComponentInChildren<Shield>() : null;
        if (cover && cover.GetComponent<Collider2D>().enabled) return cover;
        // The part name is capitalised to find the child, so "head" finds Head. An empty part
        // throws on part[0].
        return Find(role.gameObject, char.ToUpper(part[0]) + part.Substring(1));
    }

    // The newest flying player weapon touches enemy N's part; a blinking enemy's area comes first.
    public void Hit(int enemy, string part)
    {
        var weapon = NewestWeapon("Weapon");
        // Hit needs a flying player weapon, and the enemy index must be below the list's count.
        if (!weapon) throw new InvalidOperationException("no player weapon is flying");
        var enemies = EnemyManager.Instance.RoleList;
        if (enemy >= enemies.Count) throw new InvalidOperationException("no enemy " + enemy);
        var role = enemies[enemy];
        var flicker = role.GetComponentInChildren<FlickerControl>();
        if (flicker)
        {
            // The blink area is touched first. If that contact deactivated the enemy, the weapon
            // misses the part.
            Contact(weapon, flicker);
            if (!role.gameObject.activeSelf) return;
        }
        Contact(weapon, PartCollider(role, part));
    }

    // The newest enemy weapon, or else the swordsman's blow, touches the player's part; a
    // protective cover stops a weapon first.
    public void Struck(string part)
    {
        var player = PlayerMgr.Instance.PlayerContrl;
        // Enemy projectiles carry the tags WeaponEnemy or Fireball.
        var weapon = NewestWeapon("WeaponEnemy", "Fireball");
        var cover = player.GetComponentInChildren<WeaponEffect8ProtectiveCover>();
        // The cover stops only a flying weapon. A sword blow skips the cover check.
        if (weapon && cover && cover.GetComponent<Collider2D>().enabled)
        {
            Contact(weapon, cover);
            return;
        }
        Component blow = weapon;
        if (!blow)
        {
            // When no enemy weapon flies, the last sword able to attack delivers the blow.
            foreach (var sword in GameRoot.GetComponentsInChildren<SwordmanAttack>())
            {
                if (sword.IsCanAttck) blow = sword;
            }
        }
        if (!blow) throw new InvalidOperationException("no enemy weapon or sword can reach the player");
        Contact(blow, PartCollider(player.GetComponent<RoleBase>(), part));
    }

    // The boss box, else the reward box, is tapped.
    public void TapBox()
    {
        (BoxBoss.gameObject.activeSelf ? (Component)BoxBoss : BoxReward).SendMessage("OnMouseUpAsButton");
    }

    // The box clips' animation events: the box opens, then each reward plays in turn.
    public void Reveal()
    {
        // The box opens first. Middle and end events then repeat until BoxReward has PlayAllEnd
        // scheduled, capped at 100 rounds in case it never does.
        BoxRewardOpen.SendMessage("OpenAnimEnd");
        for (int i = 0; i < 100 && !BoxReward.IsInvoking("PlayAllEnd"); i++)
        {
            BoxReward.CellObj.SendMessage("PlayAnimMiddle");
            BoxReward.CellObj.SendMessage("PlayAnimEnd");
        }
    }

    // The unlock clip of a bought shield's cell ends.
    public void EndUnlockAnims()
    {
        // The animator is disabled before the message is sent, so a second call skips a cell
        // already ended.
        foreach (var anim in EquipmentView.ShieldView.GetComponentsInChildren<ShieldCellUnlockAnim>())
        {
            var animator = anim.GetComponent<Animator>();
            if (!animator.enabled) continue;
            animator.enabled = false;
            anim.SendMessage("PlayAnimEnd");
        }
    }

    #endregion

    #region Prefabs

    static void RegisterPrefabs()
    {
        // The player prefab is a caster-type role whose weapon holder, aiming line and protective
        // cover are added here.
        var player = Role<CasterRole>("Player", 72.8f);
        var playerControl = player.AddComponent<PlayerControl>();
        playerControl.CasterRole = player.GetComponent<CasterRole>();
        var equipment = playerControl.PlayerEquipmentContrl = player.AddComponent<PlayerEquipmentControl>();
        var weapon = playerControl.CasterRole.WeaponTrans;
        weapon.gameObject.AddComponent<LineRenderer>();
        equipment.WeaponTrans = Obj("Holder", weapon).transform;
        var dot = Resources.NewPrefab(null);
        dot.AddComponent<SpriteRenderer>();
        Obj("Line", weapon).AddComponent<LineControl>().DotObj = dot;
        // Helmets and shields attach under the Head and Body parts, found by name.
        equipment.HelmetTrans = Obj("HelmetTrans", Find(player, "Head")).transform;
        equipment.ShieldTrans = Obj("ShieldTrans", Find(player, "Body")).transform;
        var cover = Resources.NewPrefab(null);
        // The cover is tagged and given a collider. Struck finds it by its component type.
        cover.tag = "ProtectiveCover";
        cover.AddComponent<Collider2D>();
        cover.AddComponent<SpriteRenderer>();
        cover.AddComponent<WeaponEffect8ProtectiveCover>();
        playerControl.EffectPrefabObj = cover;

        // Enemy and boss prefabs share the same four kinds, in the same order: Boss/1 to Boss/4
        // match Archer, Caster, Swordman and Fireball.
        foreach (var path in new[] { "Enemy/", "Boss/" })
        {
            Enemy<ArcherRole, ArcherControl>(path + (path == "Boss/" ? "1" : "Archer"), 0);
            Enemy<CasterRole, CasterControl>(path + (path == "Boss/" ? "2" : "Caster"), 170);
            Enemy<SwordmanRole, SwordmanControl>(path + (path == "Boss/" ? "3" : "Swordman"), 0);
            // The fireball kind is a plain RoleBase, so Enemy gives it a blink area.
            Enemy<RoleBase, FireballControl>(path + (path == "Boss/" ? "4" : "Fireball"), 0);
        }

        Projectile<WeaponSpear>("Weapon/Spear", "Weapon");
        Projectile<WeaponSpear>("Weapon/SpearEnemy", "WeaponEnemy");
        Projectile<WeaponArrow>("Weapon/Arrow", "WeaponEnemy");
        Projectile<WeaponFireBall>("Weapon/FireballMissile", "Fireball");
        // One loop registers both the twelve player weapons and the twelve helmets. Weapon 1 uses
        // the base effect, and every other id uses the type named WeaponEffect plus the id; if
        // that type is missing, AddComponent throws.
        for (int id = 1; id <= 12; id++)
        {
            var spear = Projectile<WeaponSpear>("Weapon/Player/" + id, "Weapon");
            var type = id == 1 ? typeof(WeaponEffectBase) : typeof(WeaponEffectBase).Assembly.GetType("WeaponEffect" + id);
            var effect = (WeaponEffectBase)spear.AddComponent(type);
            // Id is set before Fill, which leaves it alone because it is not a reference.
            effect.Id = id;
            Fill(effect);
            var helmet = Resources.NewPrefab("Helmet/" + id);
            helmet.tag = "Helmet";
            helmet.AddComponent<Collider2D>();
            helmet.AddComponent<Helmet>();
        }
        // The effect prefabs that Fill made for weapons 2 and 12 get extra components after the
        // loop.
        var poison = ((WeaponEffect2)Resources.Load<GameObject>("Weapon/Player/2").GetComponent<WeaponEffectBase>()).HitEffectPrefabObj;
        poison.AddComponent<WeaponEffect2Poison>();
        ((WeaponEffect12)Resources.Load<GameObject>("Weapon/Player/12").GetComponent<WeaponEffectBase>()).EffectPrefab.AddComponent<AudioSource>();
        // Eight shield prefabs are registered, each tagged and given a collider.
        for (int id = 1; id <= 8; id++)
        {
            var shield = Resources.NewPrefab("Shield/" + id);
            shield.tag = "Shield";
            shield.AddComponent<Collider2D>();
            shield.AddComponent<Shield>();
        }

        Fill(Resources.NewPrefab("Prompt/AddGold").AddComponent<AddGoldPrompt>());
        Fill(Resources.NewPrefab("Prompt/AddGold2").AddComponent<AddGoldPrompt2>());
        Fill(Resources.NewPrefab("Prompt/AddScore").AddComponent<AddScorePrompt>());
        Resources.NewPrefab("Prompt/Puzzle");
    }

    static Transform Find(GameObject root, string name)
    {
        // The search includes inactive objects and returns the first match in depth-first order,
        // or null when none matches.
        foreach (var t in root.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == name) return t;
        }
        return null;
    }

    /// <summary>
    /// A role: Head, Body and Leg parts tagged Person, each with a body and a collider; the head and
    /// the weapon turn with the upper body.
    /// </summary>
    static GameObject Role<T>(string path, float weaponAngle) where T : RoleBase
    {
        var root = Resources.NewPrefab(path);
        // Roles are scaled to 0.35, so parts placed in local units end up smaller in the world.
        root.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        root.AddComponent<Animator>();
        var role = root.AddComponent<T>();
        role.UpperBodyTrans = Obj("UpperBody", root.transform).transform;
        role.UpperBodyTrans.localPosition = new Vector3(0, 200);
        var head = Part("Head", role.UpperBodyTrans, 100);
        var body = Part("Body", root.transform, 150);
        var leg = Part("Leg", root.transform, 0);
        // The bodies are listed in the order head, body, leg.
        role.Rigidbody2DArray = new[] { head, body, leg };
        role.WeaponTrans = Obj("WeaponTrans", role.UpperBodyTrans).transform;
        role.WeaponTrans.localPosition = new Vector3(60, 0);
        role.WeaponTrans.localEulerAngles = new Vector3(0, 0, weaponAngle);
        // The apple has its own body and collider, with both apple positions set 120 above the
        // head.
        role.AppleObj = Obj("Apple", root.transform, "Apple");
        role.AppleObj.AddComponent<Rigidbody2D>();
        role.AppleObj.AddComponent<Collider2D>();
        role.ApplePosTrans1 = Obj("ApplePos1", head.transform).transform;
        role.ApplePosTrans2 = Obj("ApplePos2", head.transform).transform;
        role.ApplePosTrans1.localPosition = role.ApplePosTrans2.localPosition = new Vector3(0, 120);
        role.FloorObj = Obj("Floor", root.transform, "Floor");
        // RendererArray captures only the renderers present at this point, before Fill adds any
        // placeholders.
        root.AddComponent<RendererListOrderInLayer>().RendererArray = root.GetComponentsInChildren<Renderer>(true);
        Fill(role);
        return root;
    }

    static Rigidbody2D Part(string name, Transform parent, float y)
    {
        var part = Obj(name, parent, "Person");
        part.transform.localPosition = new Vector3(0, y);
        part.AddComponent<Collider2D>();
        part.AddComponent<SpriteRenderer>();
        var body = part.AddComponent<Rigidbody2D>();
        // Parts are kinematic, so they follow their transforms rather than gravity.
        body.bodyType = RigidbodyType2D.Kinematic;
        return body;
    }

    static void Enemy<TRole, TControl>(string path, float weaponAngle) where TRole : RoleBase where TControl : MonoBehaviour
    {
        var root = Role<TRole>(path, weaponAngle);
        var role = root.GetComponent<RoleBase>();
        // Every enemy's aim is limited to between -30 and 40 degrees.
        role.MinEulerAngle = -30;
        role.MaxEulerAngle = 40;
        if (role is ArcherRole archer)
        {
            // The bow line, a placeholder made by Fill in Role, gets two points.
            archer.BowLine.positionCount = 2;
            archer.BowLine.SetPosition(1, new Vector3(-20, 0));
        }
        else if (role is SwordmanRole)
        {
            // Only the swordsman gets a sword, and Struck falls back to its blow.
            Obj("Sword", role.UpperBodyTrans).AddComponent<Collider2D>().gameObject.AddComponent<SwordmanAttack>();
        }
        else if (!(role is CasterRole))
        {
            var flicker = Obj("FlickerArea", root.transform, "FlickerArea");
            flicker.AddComponent<Collider2D>();
            flicker.AddComponent<FlickerControl>().Role = role;
        }
        var equipment = root.AddComponent<EnemyEquipmentControl>();
        equipment.HelmetTrans = Obj("HelmetTrans", Find(root, "Head")).transform;
        equipment.ShieldTrans = Obj("ShieldTrans", Find(root, "Body")).transform;
        // The control script is added last, after the role and equipment it works with.
        root.AddComponent<TControl>();
    }

    static GameObject Projectile<T>(string path, string tag) where T : WeaponBase
    {
        var go = Resources.NewPrefab(path);
        go.tag = tag;
        // Each projectile gets a body with gravity scale 100 and a collider, and is tagged to mark
        // whose weapon it is.
        go.AddComponent<Rigidbody2D>().gravityScale = 100;
        go.AddComponent<Collider2D>();
        Fill(go.AddComponent<T>());
        return go;
    }

    #endregion
}
