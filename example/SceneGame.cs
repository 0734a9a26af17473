/*
 * Builds in code the game scene and its prefabs. Build makes the prefab set once, then points the
 * GameData asset at some of those prefabs. It goes on to create the Game object, the cameras, the
 * systems, the fish schools, the generators and the background, and ends with BuildHud. Prefabs
 * are kept in the static _prefabs dictionary by name, and each Prefab(name) lookup needs
 * BuildPrefabs to have stored that name earlier. The small helpers create objects with a
 * RectTransform, add a component and run an initializer on it, so its fields are set before later
 * steps wire them to other objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects that the game scene and its prefabs hold in the Unity editor, built in code: the
/// cameras, the Game object with its data and key, the systems, the schools, the generators, the
/// screens and the popups. Prefabs are built once and kept, as assets are.
/// </summary>
public static class SceneGame
{
    /// <summary>
    /// Null until the first BuildPrefabs; it outlives each scene build, so loading SceneGame again
    /// reuses the same prefabs.
    /// </summary>
    static Dictionary<string, GameObject> _prefabs;

    public static GameObject Prefab(string p_name)
    {
        // Throws KeyNotFoundException for a name never stored, and NullReferenceException before
        // the first BuildPrefabs.
        return _prefabs[p_name];
    }

    static GameObject Go(string p_name, Transform p_parent = null, bool p_active = true)
    {
        // Every object gets a RectTransform, so UI code such as ControlHint and GenerateItem can
        // cast its transform to RectTransform.
        GameObject go = new GameObject(p_name, typeof(RectTransform));
        if (p_parent != null)
        {
            // Passing false keeps the local position, rotation and scale rather than the world
            // ones.
            go.transform.SetParent(p_parent, false);
        }
        go.SetActive(p_active);
        return go;
    }

    static T Add<T>(GameObject p_go, Action<T> p_init = null) where T : Component
    {
        T component = p_go.AddComponent<T>();
        // The initializer runs right after AddComponent and before the caller gets the component.
        p_init?.Invoke(component);
        return component;
    }

    static Text Label(string p_name, Transform p_parent, string p_text = "", bool p_active = true)
    {
        return Add<Text>(Go(p_name, p_parent, p_active), t => t.text = p_text);
    }

    /// <summary>
    /// A text whose key is translated when it wakes up.
    /// </summary>
    static Text Localized(string p_name, Transform p_parent, string p_key)
    {
        // The key is stored as the text with m_Localized set; LocalizedText derives from Text, so
        // callers get it back as a plain Text.
        return Add<LocalizedText>(Go(p_name, p_parent), t => { t.text = p_key; t.m_Localized = true; });
    }

    static GameObject Prefab(string p_name, Action<GameObject> p_build)
    {
        GameObject prefab = GameObject.CreatePrefab(p_name);
        prefab.AddComponent<RectTransform>();
        // The build action fills the root before it is stored. A build can therefore look up
        // prefabs stored earlier, but not itself, and a repeated name replaces the older entry.
        p_build(prefab);
        _prefabs[p_name] = prefab;
        return prefab;
    }

    static ButtonDisplay Button(string p_name, Transform p_parent)
    {
        GameObject go = Go(p_name, p_parent);
        Add<Animator>(go);
        Image background = Add<Image>(go);
        // Every such button carries an Animator and an Image background and is marked small.
        return Add<ButtonDisplay>(go, b => { b.m_background = background; b.m_small = true; });
    }

    public static void Build()
    {
        // Prefabs are built on the first scene build, and again if the Fish prefab has been
        // destroyed, since a destroyed Unity object converts to false.
        if (_prefabs == null || !_prefabs["Fish"])
        {
            BuildPrefabs();
        }
        // The shared GameData asset is written on every build, so its prefab fields point at the
        // current set.
        GameData data = Resources.Load<GameData>("GameData");
        data.m_blood = Prefab("Blood");
        data.m_feedbackCapture = Prefab("FeedbackCapture");
        data.m_feedbackCollect = Prefab("FeedbackCollect");
        data.m_shareSkin = Prefab("ShareSkin");
        data.m_shop = Prefab("Shop");
        data.m_rewardCurrency = Prefab("RewardCurrency");

        GameObject game = Go("Game");
        Add<Obdevel.Game>(game, g => g.m_data = data);
        Add<CryptoSystem>(game, c => c.m_keyLocal = "k3Y7pQz9Lm2Vx8Rt5Wn1Hb6Jc4Fd0GsE");

        GameObject mainCamera = Go("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        // orthographicSize is half the view height, so this camera frames 80 units vertically when
        // orthographic.
        Add<Camera>(mainCamera, c => c.orthographicSize = 40);
        Add<BlurBrightness>(mainCamera);
        // CameraFocus starts aimed at the camera's own transform.
        Add<CameraFocus>(mainCamera, c => c.m_target = mainCamera.transform);
        GameObject uiCamera = Go("UI Camera");
        uiCamera.tag = "CameraUI";
        Add<Camera>(uiCamera);
        Add<BlurBrightness>(uiCamera);

        Add<SocialGameSystem>(Go("SocialGameSystem"));
        GameObject systems = Go("Systems");
        Add<BlurSystem>(systems);
        AudioSource sfx = Add<AudioSource>(Go("SFX", systems.transform));
        AudioSource music = Add<AudioSource>(Go("Music", systems.transform));
        // The shark loop source is not given to AudioSystem; it goes to GameController below.
        AudioSource sharkLoop = Add<AudioSource>(Go("SharkLoop", systems.transform));
        Add<AudioSystem>(systems, a => { a.m_sfxSource = sfx; a.m_musicSource = music; });
        // AdSystem pays this amount for an ad offer that names none.
        Add<AdSystem>(systems, a => a.m_currencyReward = 150);
        Add<IAPSystem>(systems);
        Add<GoogleSaveGame>(systems);
        Add<GiftSystem>(systems);
        Add<LoopPosition>(systems);
        // SkinUnlock is read back from the dictionary, so BuildPrefabs must have stored it
        // already.
        Add<SkinUnlock>(systems, s => s.m_prefab = Prefab("SkinUnlock"));

        // The schools: the player's, the free fish, and the three kinds of enemies that chase the
        // player's follow point.
        BoidController player = School("PlayerSchool", "Fish", true, 35);
        GameObject follow = Go("Follow");
        Add<FollowBoidController>(follow, f => f.m_boidController = player);
        // Thresholds grow with the fish: 40 for free fish, then 50, 60 and 80 for puffers, big
        // fish and sharks; each becomes that school's threasholdTarget.
        BoidController free = School("FreeFish", "Fish", false, 20, follow.transform, 40);
        BoidController puffers = School("Puffers", "PufferFish", false, 15, follow.transform, 50);
        BoidController bigFish = School("BigFish", "BigFish", false, 22, follow.transform, 60);
        BoidController sharks = School("Sharks", "SharkFish", false, 30, follow.transform, 80);

        Add<GameController>(systems, g =>
        {
            g.m_gameOver = Prefab("GameOver");
            // The curve rises from 1 at time 0 to 1.5 at time 1.
            g.m_curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1.5f));
            g.m_maxSpeedTime = 60;
            g.m_SharkModeSFX = sharkLoop;
        });
        Add<LevelGenerator>(systems, l =>
        {
            l.m_timeline = Add<Animation>(Go("Timeline", systems.transform));
            // The enemy list uses the three enemy schools built above, with 3 puffer fish, 2 big
            // fish and 1 shark, plus 12 fish from the free school.
            l.m_enemies = new List<BoidController> { puffers, bigFish, sharks };
            l.m_numberPufferFish = 3;
            l.m_numberBigFish = 2;
            l.m_numberShark = 1;
            l.m_fishController = free;
            l.m_numberFreeFish = 12;
        });
        Add<CollectableGenerator>(Go("Collectables"), c =>
        {
            c.m_prefab = Prefab("Coin");
            c.m_prefabGroup = Prefab("CoinGroup");
            c.m_number = 10;
            c.m_distance = 4;
        });
        GameObject background = Go("Background");
        Add<GradientBackground>(background, b =>
        {
            b.m_material = new Material { name = "Background" };
            // The background gradient is taken from the default skin in GameData.
            b.m_gradient = data.m_defaultGameSkin.m_gradient;
            b.m_sharkModeTop = new Color(0.6f, 0.1f, 0.1f);
            b.m_sharkModeBot = new Color(0.3f, 0, 0);
        });
        // The flash Animator is added disabled and handed to FlashAnimation.
        Add<FlashAnimation>(background, f => f.m_animator = Add<Animator>(background, a => a.enabled = false));

        // The HUD comes last, given the player's school for its controls and the data for its skin
        // list.
        BuildHud(player, data);
    }

    static BoidController School(string p_name, string p_prefab, bool p_isPlayer, float p_speed, Transform p_target = null, float p_threshold = 0)
    {
        return Add<BoidController>(Go(p_name), b =>
        {
            b.m_isPlayer = p_isPlayer;
            b.m_prefab = Prefab(p_prefab);
            // Every school is set to 3 fish, but BoidController.Start generates fish only for the
            // player's school.
            b.m_count = 3;
            b.m_speed = p_speed;
            b.m_target = p_target;
            b.threasholdTarget = p_threshold;
            // Only the player's school gets coefCenter and coefVelocity of 1 and coefDirection of
            // 2; the target-led schools get 0 for all three.
            b.coefCenter = b.coefVelocity = p_isPlayer ? 1 : 0;
            b.coefDirection = p_isPlayer ? 2 : 0;
            // Target weight is 0 with no target, 3 for the school named FreeFish and 2 for the
            // enemy schools; the player's school, built with no target, gets 0.
            b.coefTarget = p_target == null ? 0 : p_name == "FreeFish" ? 3 : 2;
            b.coefSeparation = 4;
            b.coefRandomize = 1;
            b.randomizeCircleDistance = 6;
            b.randomizeCircleRadius = 4;
            b.randomizeAngleChange = 30;
            b.m_separationDistance = 6;
            // Capture and separation both use 6 units for every school.
            b.m_captureDistance = 6;
        });
    }

    /// <summary>
    /// Builds the HUD, the pause screen and the menu, with one skin entry per GameData skin.
    /// </summary>
    static void BuildHud(BoidController p_player, GameData p_data)
    {
        GameObject menu = Go("Menu");
        GameObject hud = Go("HUD");
        Add<DisableOnPopup>(hud);
        GameObject coins = Go("Coins", hud.transform);
        Add<CurrencyDisplay>(coins, c => { c.m_text = Label("CoinsText", coins.transform); c.m_animator = Add<Animator>(coins); });
        // The x2 label gets its DoubleCurrencyDisplay directly on the label's object rather than
        // through Add.
        Label("DoubleCoins", coins.transform, "x2").gameObject.AddComponent<DoubleCurrencyDisplay>();
        GameObject controls = Go("Controls", hud.transform);
        Add<LeftRightMove>(controls, l =>
        {
            l.m_boidController = p_player;
            l.m_leftButton = Add<Image>(Go("Left", controls.transform));
            l.m_rightButton = Add<Image>(Go("Right", controls.transform));
            // Both arrows start with the inactive sprite, which is also kept as _inactive; _active
            // gets a sprite of its own.
            l.m_leftButton.sprite = l.m_rightButton.sprite = l._inactive = new Sprite { name = "ArrowInactive" };
            l._active = new Sprite { name = "ArrowActive" };
        });
        Add<PlayerController>(Go("Player", hud.transform));
        GameObject hint = Go("ControlHint", hud.transform);
        Add<ControlHint>(hint, c =>
        {
            c.m_transform = (RectTransform)hint.transform;
            c.m_animator = Add<Animator>(hint, a => a.enabled = false);
            c.m_radius = 50;
        });
        Text hintText = Label("HintText", hint.transform);
        // This label is translated by a separate Localize component with the key hint.play, not by
        // LocalizedText.
        Add<Localize>(hintText.gameObject, l => { l.m_text = hintText; l.m_key = "hint.play"; });
        GameObject infoBar = Go("InfoBar", hud.transform);
        // InfoRoot starts inactive; InfoBar holds it as m_root, together with the text and icons
        // under it.
        GameObject infoRoot = Go("InfoRoot", infoBar.transform, false);
        Add<InfoBar>(infoBar, i =>
        {
            i.m_root = infoRoot;
            i.m_text = Label("InfoText", infoRoot.transform);
            i.m_iconSuccess = Go("IconSuccess", infoRoot.transform);
            i.m_iconFail = Go("IconFail", infoRoot.transform);
        });
        // The pause screen is an inactive top-level object outside the HUD, held by PauseMenu as
        // m_menu.
        GameObject pause = Go("PauseScreen", null, false);
        Localized("PauseTitle", pause.transform, "pause.title");
        Add<PauseMenu>(Go("PauseMenu"), p => p.m_menu = pause);

        GameObject gift = Go("GiftButton", menu.transform);
        // The menu's GiftController gets the Gift prefab as its popup; the same class also sits on
        // that prefab, wired differently.
        Add<GiftController>(gift, g => { g.m_text = Label("GiftText", gift.transform); g.m_popup = Prefab("Gift"); });
        GameObject collection = Go("CollectionButton", menu.transform);
        // Only the counter and the new-skin alert are set on this Collection; the Collection
        // prefab sets the rest of its fields.
        Add<Collection>(collection, c => { c.m_counter = Label("CollectionCounter", collection.transform); c.m_alert = Label("NewSkinAlert", collection.transform, "!").gameObject; });
        Add<Leaderboard>(Go("LeaderboardButton", menu.transform));
        GameObject layout = Go("Buttons", menu.transform);
        HorizontalLayoutGroup group = Add<HorizontalLayoutGroup>(layout, h => h.spacing = 10);
        // Adds one 80 by 80 icon per menu button to the horizontal layout, spaced 10 apart.
        foreach (string name in new[] { "GiftButton", "CollectionButton", "LeaderboardButton" })
        {
            ((RectTransform)Go(name + "Icon", layout.transform).transform).sizeDelta = new Vector2(80, 80);
        }
        Add<CopyWidthLayout>(Go("ButtonsFrame", menu.transform), c => c.m_layout = group);
        GameObject skins = Go("SkinList", menu.transform);
        foreach (SkinSetting setting in p_data.m_skins)
        {
            // Each entry is named Skin plus the skin's id and gets its setting at once; an empty
            // skin list adds none.
            Add<SkinSelection>(Go("Skin" + setting.m_id, skins.transform)).SetSetting(setting);
        }
    }

    static void BuildPrefabs()
    {
        // A fresh dictionary replaces every entry on a rebuild. Order matters: Cell, RandomCell
        // and ShareScore are stored before the collection and game-over builds read them back.
        _prefabs = new Dictionary<string, GameObject>();
        // A 2D collider scales with its transform, so the radius-2 trigger reaches 2, 3, 4 and 6
        // units for scales 1, 1.5, 2 and 3.
        Fish("Fish", 1);
        Fish("PufferFish", 1.5f);
        Fish("BigFish", 2);
        Fish("SharkFish", 3);
        Prefab("FeedbackCapture", p =>
        {
            Text text = Label("Text", p.transform);
            Add<ScoreIncrementDisplay>(p, s => s.m_text = text);
            Add<FollowTarget>(p);
        });
        Prefab("FeedbackCollect", p => { });
        Prefab("Blood", p => Add<ParticleSystemRenderer>(p, r => r.material = new Material { name = "Blood" }));
        Prefab("Coin", p => Add<CircleCollider2D>(p, c => c.radius = 1));
        Prefab("CoinGroup", p =>
        {
            for (int i = 0; i < 5; i++)
            {
                // Five coins spaced 3 apart at x = -6, -3, 0, 3 and 6, centred on the group.
                Go("Coin", p.transform).transform.localPosition = new Vector3(i * 3 - 6, 0, 0);
            }
        });
        Prefab("ShareSkin", p => SkinCard(p));
        Prefab("ShareScore", p => Label("Score", p.transform));
        Prefab("RewardCurrency", p =>
        {
            Add<RewardDisplay>(p, r => r.m_reward = Label("Reward", p.transform));
            Add<Popup>(p);
        });
        Prefab("SkinUnlock", p =>
        {
            Localized("Title", p.transform, "unlock.title");
            SkinCard(p);
            Add<Popup>(p);
        });
        // Cells are skin cards that differ from the other cards only by m_displayUnknownState.
        Prefab("Cell", p => SkinCard(p).m_displayUnknownState = true);
        Prefab("RandomCell", p => Add<Image>(Go("Image", p.transform)));
        BuildShop();
        BuildGift();
        BuildCollection();
        BuildGameOver();
    }

    /// <summary>
    /// A fish: a trigger body that eats the fish it touches lower in the food chain.
    /// </summary>
    static void Fish(string p_name, float p_scale)
    {
        Prefab(p_name, p =>
        {
            p.transform.localScale = Vector3.one * p_scale;
            Add<Rigidbody2D>(p);
            Add<CircleCollider2D>(p, c => { c.radius = 2; c.isTrigger = true; });
            BoidFlocking boid = Add<BoidFlocking>(p, b =>
            {
                b.m_animator = Add<Animator>(p);
                b.m_renderer = Add<Renderer>(p);
                b.m_trail = Add<TrailRenderer>(Go("Trail", p.transform));
                b.m_defaultTrailMaterial = new Material { name = "Trail" };
                // The Body child is what BoidFlocking uses as m_flip, and KillBoid is given this
                // BoidFlocking.
                b.m_flip = Go("Body", p.transform).transform;
            });
            Add<KillBoid>(p, k => k.m_boid = boid);
        });
    }

    static SkinSettingDisplay SkinCard(GameObject p_root)
    {
        // Fills the root with the card's labels, image and an animated UI SkinDisplay; the unknown
        // state uses black with mid-grey text.
        return Add<SkinSettingDisplay>(p_root, d =>
        {
            d.m_name = Label("Name", p_root.transform);
            d.m_rarity = Label("Rarity", p_root.transform);
            d.m_specialHint = Label("Hint", p_root.transform);
            d.m_new = Go("New", p_root.transform);
            d.m_image = Add<Image>(Go("Image", p_root.transform));
            d.m_display = Add<SkinDisplay>(Go("Skin", p_root.transform), s => { s.m_animator = Add<Animator>(s.gameObject); s.m_UI = true; });
            d.m_colorUnknownState = Color.black;
            d.m_colorTextUnknownState = new Color(0.5f, 0.5f, 0.5f);
        });
    }

    static void BuildShop()
    {
        Prefab("Shop", p =>
        {
            Localized("Title", p.transform, "shop.title");
            GameObject packs = Go("Packs", p.transform);
            GameObject skins = Go("Skins", p.transform);
            Shop shop = Add<Shop>(p, s =>
            {
                s.m_packs = packs;
                s.m_skins = skins;
                s.m_gift = Go("Gift", p.transform);
                s.m_packIds = new List<string> { "pack1", "pack2", "pack3", "pack4", "noads" };
                // ConvertAll keeps the order, so m_packPrices[i] is the price label for
                // m_packIds[i].
                s.m_packPrices = s.m_packIds.ConvertAll(id => Label(id + "Price", packs.transform));
            });
            for (int i = 1; i <= 3; i++)
            {
                GameObject bundle = Go("bundle" + i, skins.transform);
                Add<BundleDataDisplay>(bundle, b =>
                {
                    // The object's name, bundle1 to bundle3, doubles as the bundle id, so renaming
                    // it changes the data it shows.
                    b.m_bundleDataId = bundle.name;
                    b.m_price = Label("Price", bundle.transform);
                    b.m_description = Label("Description", bundle.transform);
                    b.m_rootSkins = new List<GameObject> { Go("Skin1", bundle.transform), Go("Skin2", bundle.transform) };
                    // Each of the two skin roots gets its own SkinDisplay, in the same order.
                    b.m_skins = b.m_rootSkins.ConvertAll(r => Add<SkinDisplay>(r));
                });
            }
            Add<Popup>(p);
        });
    }

    static void BuildGift()
    {
        Prefab("Gift", p =>
        {
            GameObject claim = Go("Claim", p.transform);
            // The claim clip (art) swaps this root in; the reward parts sit on the popup.
            GameObject reward = Go("RewardRoot", p.transform);
            GameObject buttons = Go("Buttons", p.transform);
            GameObject coins = Go("Coins", p.transform);
            GameObject timer = Go("NextTimer", p.transform);
            Add<NextGiftTimer>(timer, n => n.m_text = Label("NextTimerText", timer.transform));
            Add<RewardDisplay>(p, r => r.m_reward = Label("Reward", p.transform));
            // This CurrencyDisplay writes to the GiftCoins label but animates the Coins child.
            Add<CurrencyDisplay>(p, c => { c.m_text = Label("GiftCoins", p.transform); c.m_animator = Add<Animator>(coins); });
            Add<GiftController>(p, g =>
            {
                g.m_animator = Add<Animator>(p);
                g.m_rootClaim = claim;
                g.m_rootReward = reward;
                g.m_buttonRoot = buttons;
                g.m_buttonContinue = Go("Continue", p.transform);
                g.m_buttonDoubleReward = Go("DoubleReward", buttons.transform);
                g.m_reminder = Go("Reminder", buttons.transform);
                g.m_nextTimer = timer;
                // The reward effect spawns 10 CoinIcon items inside Coins, within a radius of 100.
                g.m_rewardFX = Add<GenerateItem>(coins, i =>
                {
                    // CoinIcon is created inside the Gift build with an empty root.
                    i.m_item = Prefab("CoinIcon", c => { });
                    i.m_parent = coins.transform;
                    i.m_transform = (RectTransform)coins.transform;
                    i.m_radius = 100;
                    i.m_number = 10;
                });
            });
            Add<Popup>(p);
        });
    }

    static void BuildCollection()
    {
        Prefab("Collection", p =>
        {
            GameObject snap = Go("ScrollSnap", p.transform);
            ((RectTransform)snap.transform).sizeDelta = new Vector2(800, 600);
            RectTransform content = (RectTransform)Go("Content", snap.transform).transform;
            Add<ScrollRect>(snap, s => s.content = content);
            GameObject locks = Go("Locks", p.transform);
            Add<Collection>(p, c =>
            {
                // Cell and RandomCell are read back from the dictionary, so they are stored
                // earlier in BuildPrefabs.
                c.m_prefabCell = Prefab("Cell");
                c.m_prefabRandom = Prefab("RandomCell");
                c.m_root = content;
                c.m_horizontalScrollSnap = Add<HorizontalScrollSnap>(snap, h => { h.PageStep = 400; h.m_panelDimensions = new Vector2(300, 500); });
                c.m_counter = Label("Counter", p.transform);
                c.m_display = SkinCard(Go("Display", p.transform));
                c.m_random = Localized("Random", p.transform, "collection.random").gameObject;
                c.m_play = Go("Play", p.transform);
                c.m_share = Go("Share", p.transform);
                c.m_shareLocked = Go("ShareLocked", p.transform);
                c.m_locked = Localized("Locked", locks.transform, "collection.locked").gameObject;
                c.m_lockedFacebook = Go("LockedFacebook", locks.transform);
                c.m_lockedGame = Go("LockedGame", locks.transform);
                c.m_lockedGameIcon = Add<Image>(c.m_lockedGame);
                c.m_lockedPayCurrency = Go("LockedPayCurrency", locks.transform);
                // The price label sits under LockedPayCurrency, so it is hidden whenever that
                // object is inactive.
                c.m_lockedCurrencyPrice = Label("Price", c.m_lockedPayCurrency.transform);
                c.m_new = Localized("New", p.transform, "collection.new").gameObject;
                c.m_special = Localized("Special", locks.transform, "collection.special").gameObject;
                c.m_infoFacebook = Localized("InfoFacebook", locks.transform, "info.facebook").gameObject;
                c.m_infoDownloadGame = Localized("InfoDownloadGame", locks.transform, "info.download").gameObject;
                c.m_infoRateGame = Localized("InfoRateGame", locks.transform, "info.rate").gameObject;
                c.m_doubleCurrency = Localized("DoubleCurrency", p.transform, "info.doublecurrency").gameObject;
                c.m_doubleMinigame = Localized("DoubleMinigame", p.transform, "info.doubleminigame").gameObject;
                c.m_unlimitedMission = Localized("UnlimitedMission", p.transform, "info.unlimitedmission").gameObject;
                c.m_animationRandom = Add<Animation>(c.m_random);
            });
            Add<Popup>(p);
        });
    }

    static void BuildGameOver()
    {
        Prefab("GameOver", p =>
        {
            GameObject offers = Go("Offers", p.transform);
            GameObject share = Go("ShareButton", p.transform);
            Add<Animator>(share);
            Add<GameOver>(p, g =>
            {
                g.m_backgroundLayer = Go("RecordBackground", p.transform);
                g.m_bestScore = Localized("Record", p.transform, "gameover.record").gameObject;
                g.m_menu = Go("GameOverMenu", p.transform);
                // PlayAgain gets SceneGame as its scene name, the name Host registers the build
                // under.
                Add<LoadScene>(Go("PlayAgain", g.m_menu.transform), l => l.m_sceneName = "SceneGame");
                g.m_bottom = Go("BottomBar", p.transform);
                g.m_animation = Add<Animation>(g.m_bottom);
            });
            GameObject minigame = Go("Minigame", offers.transform);
            GameObject mission = Go("Mission", offers.transform);
            GameObject adReward = Go("AdReward", offers.transform);
            GameObject promote = Go("Promote", offers.transform);
            GameObject screenshot = Go("ShareScore", offers.transform);
            // InfoStack gathers the five controllers under Offers plus the share button's
            // ButtonBlink.
            Add<InfoStack>(p, i =>
            {
                i.m_minigameController = Add<MinigameController>(minigame, m => { m.m_price = Label("MinigamePrice", minigame.transform); m.m_button = Button("MinigamePlay", minigame.transform); });
                i.m_missionController = Add<MissionController>(mission, m =>
                {
                    m.m_description = Label("MissionText", mission.transform);
                    m.m_progression = Label("MissionProgress", mission.transform);
                    m.m_success = Localized("MissionSuccess", mission.transform, "mission.success").gameObject;
                    m.m_next = Go("MissionNext", mission.transform);
                });
                i.m_adRewardController = Add<AdRewardController>(adReward, a => { a.m_reward = Label("AdRewardText", adReward.transform); a.m_button = Button("AdRewardWatch", adReward.transform); });
                i.m_promote = Add<Promote>(promote, m =>
                {
                    m.m_display = SkinCard(Go("PromoteSkin", promote.transform));
                    m.m_lockedFacebook = Go("PromoteLockedFacebook", promote.transform);
                    m.m_lockedGame = Go("PromoteLockedGame", promote.transform);
                    m.m_lockedPayCurrency = Go("PromoteLockedPayCurrency", promote.transform);
                    m.m_lockedCurrencyPrice = Label("PromotePrice", promote.transform);
                    m.m_infoDownloadGame = Localized("PromoteInfoDownload", promote.transform, "info.download").gameObject;
                    m.m_infoRateGame = Localized("PromoteInfoRate", promote.transform, "info.rate").gameObject;
                    m.m_infoFacebook = Localized("PromoteInfoFacebook", promote.transform, "info.facebook").gameObject;
                    m.m_doubleMinigame = Localized("PromoteDoubleMinigame", promote.transform, "info.doubleminigame").gameObject;
                    m.m_doubleCurrency = Localized("PromoteDoubleCurrency", promote.transform, "info.doublecurrency").gameObject;
                    // As in Collection, the game icon is an Image on the lock object itself.
                    m.m_iconGame = Add<Image>(m.m_lockedGame);
                });
                i.m_shareScreenshot = Add<ScreenshotController>(screenshot, s =>
                {
                    // ShareScore is read back, so BuildPrefabs stores it before BuildGameOver
                    // runs.
                    s.m_prefabShare = Prefab("ShareScore");
                    s.m_score = Label("ShareScoreText", screenshot.transform);
                    s.m_hide = Go("ShareHide", screenshot.transform);
                });
                i.m_shareButton = Add<ButtonBlink>(share);
            });
            Add<Popup>(p);
        });
    }
}
