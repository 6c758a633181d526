// The game's scenes by build index, built in code for the host: the plain objects that each
// scene's scripts look up, with the values their inspectors would hold. No art: objects are
// named, placed and, where the game shows a text, given it.
using System.Linq;
using System.Reflection;
using LorvoNia;
using UnityEngine;

/// <summary>
/// Builds the scenes in code, indexed like MaxLevelInGame and Lesson below.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices 1 to 3 are levels with the same layout; 4 is the lesson.
    /// </summary>
    public const int MaxLevelInGame = 3, Lesson = 4;
    /// <summary>
    /// These four arrays line up by index: entry 1 is the Ranger skin, power 20, and the Rifle,
    /// power 15.
    /// </summary>
    static readonly string[] SkinNames = { "Soldier", "Ranger", "Commando" };
    static readonly string[] WeaponNames = { "Pistol", "Rifle", "Machine gun" };
    static readonly int[] SkinPower = { 0, 20, 40 };
    static readonly int[] WeaponPower = { 10, 15, 25 };

    /// <summary>
    /// Any other index, e.g. 5, gives false and builds nothing, so Engine reports that no scene is
    /// at that index.
    /// </summary>
    public static bool Build(int index)
    {
        if (index == 0)
            Menu();
        else if (index == Lesson)
            LessonScene();
        else if (index >= 1 && index <= MaxLevelInGame)
            Level();
        else
            return false;
        return true;
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent, or world
    /// values when it is null.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Text(string name, GameObject parent, string text = "")
    {
        var go = Obj(name, parent);
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    /// <summary>
    /// Host click and press send mouse messages to every script on the object; _Button is the
    /// script these carry.
    /// </summary>
    static GameObject Button(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<_Button>();
        return go;
    }

    /// <summary>
    /// Returns the same object so it can wrap a creating call; an inactive object is not found by
    /// Host.Find and not awoken at load.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// MarkPrefab reaches only the children present now, so build any children before calling this.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MarkPrefab(go);
        return go;
    }

    // A sound or flash that is gone after its time.
    static GameObject Timed(string name, float seconds)
    {
        var go = Obj(name);
        // The object is removed once TimeDestroy seconds have passed.
        go.AddComponent<Destroy>().TimeDestroy = seconds;
        return Prefab(go);
    }

    /// <summary>
    /// Models("Skin", SkinNames, x) gives Skin0 "Soldier", Skin1 "Ranger" and Skin2 "Commando"
    /// under x.
    /// </summary>
    static GameObject[] Models(string prefix, string[] names, GameObject parent) =>
        names.Select((n, i) => Text(prefix + i, parent, n)).ToArray();

    static void Menu()
    {
        var drift = Obj("MenuCamera", null, 0, 2, -10).AddComponent<ELMEVEX_CameraMovement>();
        // Sets the non-public field targePosition by reflection; if that field is renamed,
        // GetField gives null and SetValue throws.
        typeof(ELMEVEX_CameraMovement).GetField("targePosition", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(drift, new Vector3(4, 2, -10));
        var m = Obj("Menu").AddComponent<_menu>();
        m.Character = Obj("Character");
        m.ShpChars = Models("Skin", SkinNames, m.Character);
        m.ShpWeapons = Models("Weapon", WeaponNames, m.Character);
        m.Buttons = Obj("Buttons");
        m.MenuButtond = Obj("MenuButtons", m.Buttons);
        m.ButtonPlaye = Button("Play", m.MenuButtond);
        m.ButtonShop = Button("Shop", m.MenuButtond);
        m.ButtonExit = Button("Exit", m.MenuButtond);
        var shop = m.ShopButtons = Obj("ShopButtons", m.Buttons);
        m.ButtonBack = Button("Back", shop);
        m.ButtonLeftSkin = Button("SkinLeft", shop);
        m.ButtonRightSkin = Button("SkinRight", shop);
        m.ButtonBuySkin = Button("BuySkin", shop);
        m.ButtonTakeSkin = Button("TakeSkin", shop);
        m.ButtonLeftWeapon = Button("WeaponLeft", shop);
        m.ButtonRightWeapon = Button("WeaponRight", shop);
        m.ButtonBuyWeapon = Button("BuyWeapon", shop);
        m.ButtonTakeWeapon = Button("TakeWeapon", shop);
        m.SkinShop = Models("SkinInfo", SkinNames, shop);
        m.WeaponShop = Models("WeaponInfo", WeaponNames, shop);
        m.TextPriceSkin = Text("SkinPrice", shop);
        m.TextPriceWeapon = Text("WeaponPrice", shop);
        m.SkinPower = Text("SkinPower", shop);
        m.WeaponPower = Text("WeaponPower", shop);
        m.TextCoints = Text("Coins", m.Buttons);
        // The purchase messages start hidden; their texts show only once activated.
        m.True = Hidden(Text("True", m.Buttons, "Done"));
        m.False = Hidden(Text("False", m.Buttons, "Not enough coins"));
        m.LoadingIcon = Hidden(Obj("LoadingIcon"));
        m.LoadingText = Text("LoadingText", m.LoadingIcon);
        m.IsCompleteGameObj = Hidden(Text("Completed", null, "Game complete"));
        // No entries, but an array rather than null.
        m.MyGames = new GameObject[0];
        // The status arrays are sized to the name lists and start at zero.
        m.ChSkinStatus = new int[SkinNames.Length];
        m.WStatus = new int[WeaponNames.Length];
        // Prices line up with the names; the first skin and weapon cost nothing.
        m.ChPrices = new[] { 0, 100, 300 };
        m.WPrices = new[] { 0, 150, 400 };
        m.Spower = SkinPower;
        m.Wpower = WeaponPower;
        // The lesson's build index, so the menu can load it.
        m.LessonScene = Lesson;
    }

    static void LessonScene()
    {
        var lesson = Obj("Lesson").AddComponent<Lesson>();
        // Named Lesson1 to Lesson3 (i + 1) and all hidden at load.
        lesson.Lessons = new[]
        {
            "Move runs to the next stop, Move again stops",
            "Hold Fire to shoot; Enemy picks the next enemy; Pause pauses",
            "Pass the thorns and the laser while they are off; answer the bomb's sum",
        }.Select((t, i) => Hidden(Text("Lesson" + (i + 1), null, t))).ToArray();
        lesson.ButtonNext = Button("Next", null);
        lesson.LoadingIcon = Obj("LoadingIcon");
        // Build index of the level loaded after the lesson.
        lesson.LoadindLevel = 1;
    }

    static void Level()
    {
        var bullet = Obj("Bullet").AddComponent<_Bullet>();
        bullet.speed = 1;
        bullet.DeadTime = 1;
        // Marked only after speed and DeadTime are set, so the template stays out of the scene but
        // carries its values.
        Prefab(bullet.gameObject);
        var hitFlash = Timed("HitFlash", 0.1f);
        var shot = Timed("ShotSound", 0.5f);
        // Both step sounds are shared by the player and every soldier.
        var steps = new[] { Timed("Step0", 0.3f), Timed("Step1", 0.3f) };

        var main = Obj("MainCamera", null, 0, 2, -6, "MainCamera");
        var gm = main.AddComponent<GameManager>();
        var view = main.AddComponent<Camera>();
        main.AddComponent<AdGame>().appKey = "example";

        var player = Obj("Player", null, tag: "Player");
        player.AddComponent<Animator>();
        player.AddComponent<SphereCollider>();
        var health = player.AddComponent<_Health>();
        var p = player.AddComponent<_Player>();
        var gear = player.AddComponent<_activator>();
        health.Player = true;
        health.soundDead = Timed("DeathSound", 2);
        p.HitPoint = Obj("HitPoint", player, 0, 1.5f, 0);
        gear.Skins = Models("Skin", SkinNames, player);
        gear.Weapons = Models("Weapon", WeaponNames, player);
        // One muzzle flash and one bullet spawn per weapon model, at the same local offset under
        // it.
        gear.MuzzleFlashs = gear.Weapons.Select((w, i) => Obj("MuzzleFlash" + i, w, 0.3f, 1.2f, 0.8f)).ToArray();
        gear.BulletSpawns = gear.Weapons.Select((w, i) => Obj("BulletSpawn" + i, w, 0.3f, 1.2f, 0.8f)).ToArray();
        gear.FireSounds = WeaponNames.Select((w, i) => Timed("FireSound" + i, 0.5f)).ToArray();
        gear.SkinHealth = SkinPower;
        gear.WeaponPower = WeaponPower;
        p.FireBullet = bullet.gameObject;
        p.HitFlash = hitFlash;
        p.SoundsFoot = steps;
        p.FootFoundTime = 0.3f;
        p.PlayerCamera = main;
        // The player's stops run along z: 20, 36, 50, then the end at 80.
        p.RunTargets = new[]
        {
            Obj("StopPoint1", null, 0, 0, 20, "StopPoint"),
            Obj("StopPoint2", null, 0, 0, 36, "StopPoint"),
            Obj("StopPoint3", null, 0, 0, 50, "StopPoint"),
            Obj("EndPoint", null, 0, 0, 80, "EndPoint"),
        };

        // Template for the player's body, with a Rigidbody and a 10 s Destroy; Head is added
        // before Prefab so it is marked with it.
        var body = Obj("PlayerDead");
        var bodyGear = body.AddComponent<_activator>();
        bodyGear.DeadObj = true;
        bodyGear.Skins = Models("Skin", SkinNames, body);
        bodyGear.Weapons = Models("Weapon", WeaponNames, body);
        var fall = body.AddComponent<Destroy>();
        fall.IsDeadBody = true;
        fall.TimeDestroy = 10;
        body.AddComponent<Rigidbody>();
        Obj("Head", body, 0, 1.5f, 0, "Head");
        health.PlayerDead = Prefab(body);

        view.Player = player;
        view.HitPoint = p.HitPoint;
        view.distace = 6;

        gm.Player = player;
        gm.MaxLevelInGame = MaxLevelInGame;
        gm.Award = 100;
        gm.TimeToSave = 90;
        gm.MaxViewRadius = 40;
        // Part1 to Part4 at x 10, z 0, 30, 60 and 90.
        gm.Scenes = new[] { 0, 30, 60, 90 }.Select((z, i) => Obj("Part" + (i + 1), null, 10, 0, z)).ToArray();
        gm.PlayInterface = Obj("PlayInterface");
        p.MoveButton = Button("Move", gm.PlayInterface);
        // Only Move and DontMove get a SpriteRenderer, so Host show hides them when it is
        // disabled; DontMove has no _Button.
        p.MoveButton.AddComponent<SpriteRenderer>();
        p.DontMoveButton = Obj("DontMove", gm.PlayInterface);
        p.DontMoveButton.AddComponent<SpriteRenderer>();
        p.FireButton = Button("Fire", gm.PlayInterface);
        p.ChoiseEnemy = Button("Enemy", gm.PlayInterface);
        p.SitButton = Button("Sit", gm.PlayInterface);
        gm.PauseButton = Button("Pause", gm.PlayInterface);
        gm.HealthText = Text("Health", gm.PlayInterface);
        gm.Timer = Text("Timer", gm.PlayInterface);
        gm.NamLevel = Text("Level", gm.PlayInterface);
        gm.PauseInterface = Obj("PauseInterface");
        gm.ButtonResume = Button("Resume", gm.PauseInterface);
        gm.ButtonRestartPause = Button("Restart", gm.PauseInterface);
        gm.ButtonMenuPause = Button("Menu", gm.PauseInterface);
        gm.LevelNamTextResume = Text("Level", gm.PauseInterface);
        gm.GameOverInterface = Obj("GameOverInterface");
        gm.ButtonRestartGameOver = Button("Restart", gm.GameOverInterface);
        gm.ButtonMenuGameOver = Button("Menu", gm.GameOverInterface);
        gm.LevelNamTextGameOver = Text("Level", gm.GameOverInterface);
        gm.WinInterface = Obj("WinInterface");
        gm.ButtonNextMin = Button("Next", gm.WinInterface);
        gm.ButtonMenuMin = Button("Menu", gm.WinInterface);
        gm.NextLevelNamText = Text("NextLevel", gm.WinInterface);
        // Reads gm.Award, set above, so the text is "+100".
        gm.TextAward = Text("Award", gm.WinInterface, "+" + gm.Award);
        gm.LoadingIcon = Obj("LoadingIcon");

        // One death template shared by both allies and one by all enemies.
        var allyDead = Prefab(Obj("AllyDead"));
        var enemyDead = Prefab(Obj("EnemyDead"));
        foreach (var (name, x) in new[] { ("Ally1", -2f), ("Ally2", 2f) })
        {
            var ally = Soldier(name, "Bot", x, 0, bullet.gameObject, hitFlash, shot, steps);
            ally.LookForTagBot = "Enemy";
            // Ally stops at z 18 and 78, both tagged StopPoint.
            ally.RunTargets = new[] { Obj(name + "Stop", null, x, 0, 18, "StopPoint"), Obj(name + "End", null, x, 0, 78, "StopPoint") };
            ally.GetComponent<_Health>().Bot = true;
            ally.GetComponent<_Health>().BotDead = allyDead;
        }
        // Ends as the loop's last soldier, the one named Tank.
        _Bot enemy = null;
        foreach (var (name, x) in new[] { ("Enemy1", -4f), ("Enemy2", 4f), ("Tank", 7f) })
        {
            enemy = Soldier(name, "Enemy", x, 30, bullet.gameObject, hitFlash, shot, steps);
            enemy.IsEnemy = true;
            enemy.MaxDamage = 8;
            // An enemy's only run target is itself.
            enemy.RunTargets = new[] { enemy.gameObject };
            enemy.GetComponent<_Health>().Enemy = true;
            enemy.GetComponent<_Health>().EnemyDead = enemyDead;
        }
        // Turns that soldier into the tank: the enemy flag is cleared, health is 200 and its max
        // damage of 12 replaces the 8 set in the loop.
        var tank = enemy.GetComponent<_Health>();
        tank.gameObject.AddComponent<_Tank>();
        tank.GetComponent<_Bot>().MaxDamage = 12;
        tank.Enemy = false;
        tank.Tank = true;
        tank.Health = 200;
        tank.TankDead = Prefab(Obj("TankDead"));

        // Hazards sit along z: thorns at 40, laser at 54 and bomb at 68.
        var thorns = Obj("Thorns", null, 0, 0, 40).AddComponent<Thorns>();
        thorns.ThornsObj = Obj("Spikes", thorns.gameObject);
        var laser = Obj("Laser", null, -5, 0, 54).AddComponent<RaycastLazer>();
        laser.maxRayDistance = 10;
        laser.EndPoint = Obj("LaserEmitter", laser.gameObject);
        // The emitter faces +x; the beam sits 5 along x from the laser at x -5, i.e. at world x 0,
        // inside the 10 ray length.
        laser.EndPoint.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        laser.Lazer = Obj("Beam", laser.gameObject, 5, 0, 0);
        var bomb = Obj("Bomb", null, 0, 0, 68).AddComponent<Bomb>();
        bomb.TimeToDead = 30;
        // The panel starts hidden; the timer and the keypad are its children.
        bomb.Interface = Hidden(Text("BombPanel", null));
        bomb.TextTime = Text("BombTime", bomb.Interface);
        // Ten keypad buttons, B0 to B9, dealt to the bomb's fields in order.
        var keypad = Enumerable.Range(0, 10).Select(i => Button("B" + i, bomb.Interface)).ToArray();
        (bomb.B0, bomb.B1, bomb.B2, bomb.B3, bomb.B4) = (keypad[0], keypad[1], keypad[2], keypad[3], keypad[4]);
        (bomb.B5, bomb.B6, bomb.B7, bomb.B8, bomb.B9) = (keypad[5], keypad[6], keypad[7], keypad[8], keypad[9]);

        // Ten voice templates, each gone 3 s after it is made.
        Obj("Voices").AddComponent<voises>().VoisesObj = Enumerable.Range(0, 10).Select(i => Timed("Voice" + i, 3)).ToArray();
    }

    /// <summary>
    /// Shared by allies and enemies; it returns the _Bot so callers set the side-specific fields
    /// and reach _Health through GetComponent.
    /// </summary>
    static _Bot Soldier(string name, string tag, float x, float z, GameObject bullet, GameObject hitFlash, GameObject shot, GameObject[] steps)
    {
        var go = Obj(name, null, x, 0, z, tag);
        go.AddComponent<Animator>();
        var bot = go.AddComponent<_Bot>();
        go.AddComponent<_Health>();
        bot.HitPoint = Obj("HitPoint", go, 0, 1.5f, 0);
        // Same offset as the player's weapon spawn and flash.
        bot.FireBulletSpawn = Obj("BulletSpawn", go, 0.3f, 1.2f, 0.8f);
        bot.MazzleFlash = Obj("MuzzleFlash", go, 0.3f, 1.2f, 0.8f);
        bot.FireBullet = bullet;
        bot.HitFlash = hitFlash;
        bot.FireSound = shot;
        bot.SoundsFoot = steps;
        bot.FootFoundTime = 0.3f;
        return bot;
    }
}
