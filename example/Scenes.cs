/*
 * Builds every scene in code, creating the objects and setting the fields that a Unity scene file
 * would hold. Register maps each scene name to its builder; every pack-level name maps to the same
 * race builder. CreateManagers makes the object that stays across scenes. The builders set public
 * fields directly and private fields through Set. Some builders find objects by name while they
 * build, so the order in which the objects are created matters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes' part of the host: builds each scene in code, with the objects and the fields that the
/// Unity scene would hold.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The x position of the finish line in every race; Program's speeds are chosen with this
    /// distance in mind.
    /// </summary>
    public const float FinishX = 60f;

    public static void Register()
    {
        Application.RegisterLevel("Menu", BuildMenu);
        Application.RegisterLevel("Levels", BuildLevels);
        Application.RegisterLevel("Shop", BuildShop);
        Application.RegisterLevel("Achievements", BuildAchievements);
        // Level names are the pack number, an underscore and the level number padded to two
        // digits, so pack 1, level 1 is "1_01". Every level gets the same layout.
        for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
            for (int level = 1; level <= ProgressManager.LevelsInPack; level++)
                Application.RegisterLevel(pack + "_" + level.ToString("00"), BuildRace);
    }

    /// <summary>
    /// The object that lives across scenes, with the managers and the achievements popup.
    /// </summary>
    public static GameObject CreateManagers()
    {
        var go = new GameObject("Managers");
        go.AddComponent<GameOps>();
        go.AddComponent<ProgressManager>();
        go.AddComponent<LanguageManager>();
        go.AddComponent<AudioManager>();
        go.AddComponent<NativeManager>();
        go.AddComponent<GameManager>();
        go.AddComponent<AchievementsManager>();
        // Managers is added last, when every manager component is already on the object.
        go.AddComponent<Managers>();

        // The popup hangs under Managers so it is there in every scene; its window starts
        // inactive, so nothing shows until AchievementsPopup.Show activates it.
        var popup = Add<AchievementsPopup>("AchievementsPopup", go.transform);
        popup.window = Inactive("Window", popup.transform);
        popup.descriptionLabel = Add<UILabel>("Description", popup.window.transform);
        popup.titleLabel = Add<UILabel>("Title", popup.window.transform);
        popup.icon = Add<UISprite>("Icon", popup.window.transform);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return NewObject(name, parent).AddComponent<T>();
    }

    public static GameObject NewObject(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root of the scene.
        go.transform.parent = parent;
        return go;
    }

    static GameObject Inactive(string name, Transform parent = null)
    {
        var go = NewObject(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A private [SerializeField] field, as the scene file sets it.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // The field must be declared on the runtime type itself, because GetField with these flags
        // does not return private fields that are declared in a base class. If no field matches,
        // GetField returns null and the SetValue call fails.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // Gives each UILabel field of the component a label of its own, named after the field.
    static void Labels(Component target)
    {
        foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            if (field.FieldType == typeof(UILabel)) field.SetValue(target, Add<UILabel>(field.Name, target.transform));
    }

    static void BuildMenu()
    {
        var actor = Add<MenuActor>("MenuActor");
        actor.DragPanel_desktop = DragPanel("DragPanel_desktop");
        actor.DragPanel_racing = DragPanel("DragPanel_racing");
        actor.CarHeadLights = new[] { Add<UISprite>("HeadLightLeft"), Add<UISprite>("HeadLightRight") };
        // The headlights start fully transparent, so the brightest value Program measures during
        // the intro comes from the blink alone.
        foreach (var light in actor.CarHeadLights) light.alpha = 0f;

        // The function names become "SoundOn"/"SoundOff" and "MusicOn"/"MusicOff", the names of
        // AudioManager's methods on the Managers target.
        SettingsButton("SoundButton", true, "Sound");
        SettingsButton("MusicButton", false, "Music");

        Add<DailyBonusManager>("DailyBonusManager");
        var view = Add<DailyBonusView>("DailyBonus");
        view.captionText = Add<UILabel>("Caption", view.transform);
        view.ColliderCollect = Add<BoxCollider>("Collect", view.transform);
        view.CollectBgSprite = Add<UISprite>("Background", view.ColliderCollect.transform);
        view.CollectLabel = Add<UILabel>("Label", view.ColliderCollect.transform);
        view.windowContainer = Inactive("Window", view.transform);
        view.candyRatation = Add<TweenRotationOverride>("Candy", view.transform);
        view.candyShine = NewObject("CandyShine", view.transform);
        // Day 0 is never shown; days 1 to 5 are the slots.
        for (int i = 0; i <= 5; i++)
        {
            // The days hang under the window container, which is inactive, so none of them shows
            // until the window does.
            var day = Add<DailyDayCheck>("Day" + i, view.windowContainer.transform);
            day.bg_sprite = day.gameObject.AddComponent<UISprite>();
            day.shine = NewObject("Shine", day.transform);
            Labels(day);
            view.DailyDay.Add(day);
        }
    }

    static GameObject DragPanel(string name)
    {
        var panel = NewObject(name);
        Add<UISlicedSprite>("Logo", panel.transform);
        // The grid's centring starts disabled; Program checks it again after it sends
        // EnabledDragDesktop.
        Add<UICenterOnChild>("Grid", panel.transform).enabled = false;
        return panel;
    }

    static void SettingsButton(string name, bool isSound, string function)
    {
        var button = Add<ButtonCheckbox>(name);
        button.Background = Add<UISprite>("Background", button.transform);
        button.Text = Add<UILabel>("Label", button.transform);
        button.btnActive = "btn_on";
        button.btnNoactive = "btn_off";
        // GameObject.Find only sees active objects that already exist, so CreateManagers must run
        // before this scene is built.
        button.Target = GameObject.Find("Managers");
        button.FunctionNameOn = function + "On";
        button.FunctionNameOff = function + "Off";
        button.isSound = isSound;
    }

    static void BuildLevels()
    {
        var gallery = Add<LevelsGalleryManager>("LevelsGalleryManager");
        Labels(gallery);
        gallery.levelsCaption = Add<UISlicedSprite>("LevelsCaption", gallery.transform);
        gallery.levelsCam = NewObject("LevelsCam");
        gallery.packsCam = NewObject("PacksCam");
        gallery.dragPanel = NewObject("DragPanel", gallery.packsCam.transform);
        gallery.shopNewAvailable = Inactive("ShopNew");
        gallery.achiNewAvailable = Inactive("AchiNew");
        gallery.cheatButton = NewObject("Cheat");
        gallery.windowLock = Add<WindowLock>("WindowLock");
        gallery.windowLock.starsLabel = Add<UILabel>("Stars", gallery.windowLock.transform);
        // The lock window is deactivated only after its label has been added, and it stays hidden
        // until a locked pack is clicked.
        gallery.windowLock.gameObject.SetActive(false);
        Add<PackTriggerCheck>("CenterTrigger");

        // Pack n sits at the carousel centre (x = 0) when the panel is at 740 - 400 n.
        for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
        {
            var icon = Add<PackIconCheck>(pack.ToString(), gallery.dragPanel.transform);
            // Pack n sits at local x 400n - 740, so pack 1 is at -340 and pack 2 at 60.
            icon.transform.localPosition = new Vector3(pack * 400 - 740, 0, 0);
            icon.gameObject.AddComponent<BoxCollider>();
            icon.StarsLabel = Add<UILabel>("Stars", icon.transform);
            icon.LockGO = NewObject("Lock", icon.transform);
        }
        for (int level = 1; level <= ProgressManager.LevelsInPack; level++)
        {
            // The level icons are named "1" up to LevelsInPack; Program reads these names when it
            // prints which levels are locked.
            var icon = Add<LevelIconCheck>(level.ToString(), gallery.levelsCam.transform);
            icon.LockGO = NewObject("Lock", icon.transform);
            icon.Stars = new[] { NewObject("Star1", icon.transform), NewObject("Star2", icon.transform), NewObject("Star3", icon.transform) };
        }
    }

    static void BuildShop()
    {
        Add<ShopManager>("ShopManager");
        var coins = Add<GetCoinView>("GetCoins");
        coins.lockScreen = Inactive("Lock", coins.transform);
        // The tiers come after the lock screen, so tier n is child n of GetCoins.
        for (int tier = 1; tier <= 4; tier++) NewObject(tier.ToString(), coins.transform);
        var gadget = Add<GadgetInfoView>("GadgetInfo");
        gadget.lockScreen = Inactive("Lock", gadget.transform);
    }

    static void BuildAchievements()
    {
        var view = Add<AchievementsView>("AchievementsView");
        view.coinsLabel = Add<UILabel>("Coins", view.transform);
        // There is one button for each public field of type AAchievement, named after that field,
        // because AchievementsView looks achievements up by the button's name.
        view.collectButtons = typeof(AchievementsManager).GetFields()
            .Where(f => f.FieldType == typeof(AchievementsManager.AAchievement))
            .Select(f => NewObject(f.Name, view.transform)).ToArray();
    }

    static void BuildRace()
    {
        var race = Add<RaceManager>("RaceManager");
        race.Finish = NewObject("Finish").transform;
        race.Finish.position = new Vector3(FinishX, 0, 0);
        race.CountdownLabel = Add<UILabel>("Countdown");

        var hud = Add<InterfaceContainer>("HUD");
        var help = Add<HelpView>("Help", hud.transform);
        Labels(help);
        hud.help = help.gameObject;
        var healthBar = Add<UISlider>("HealthBar", hud.transform);
        var turboBar = Add<UISlider>("TurboBar", hud.transform);

        // The ground's tag and name are both "Ground"; Program finds it by name to build its
        // collisions.
        Add<BoxCollider>("Ground").tag = "Ground";

        // The player's car starts at the origin, and the AI car at z = 2 runs alongside it.
        var car = Car("Car", new Vector3(0, 0.5f, 0));
        car.tag = "Car";
        var controller = car.AddComponent<CarController>();
        var health = car.AddComponent<CarHealthController>();
        health.HealthBar = healthBar;
        health.IsSkinChange = true;
        car.AddComponent<CarTurboController>().turboSlider = turboBar;
        var saver = car.AddComponent<CarShadowSaver>();
        saver.OneWheel = car.transform.GetChild(1);
        var audio = car.AddComponent<CarAudioController>();
        // The play lists are private fields, set through reflection as the scene file would set
        // them.
        Set(audio, "_crashPlayList", new List<string> { "crash_1", "crash_2" });
        Set(audio, "_enginePlayList", new List<string> { "engine_start", "engine_loop", "engine_stop" });
        var settings = car.AddComponent<CarSettings>();
        // A single engine upgrade whose only data value is 1.2.
        settings.Upgrades.Add(new CarSettings.CarUpgrade { Name = "Engine", UpgradesData = { new CarSettings.CarUpgradeData(1.2f) } });
        controller.BackWheel = car.transform.GetChild(1).gameObject.AddComponent<CarBackWheelTrigger>();

        // Program treats the AI's speed as its engine's MaxSpeed divided by 3, so at the engine's
        // 30 it runs at 10.
        var ai = Car("AI_car_car_2", new Vector3(0, 0.5f, 2));
        var aiController = ai.AddComponent<AIController>();
        aiController.MaxDistanse = 10;
        aiController.MinDistanse = 5;
        aiController.prefabExplore = NewObject("Explosion");

        var ghost = Add<CarShadowController>("Ghost");
        ghost.Wheels = new[] { NewObject("WheelFront", ghost.transform).transform, NewObject("WheelBack", ghost.transform).transform };
        race.Ghost = ghost;
    }

    // A car's body with its engine, its skins and two wheels: child 0 the front, child 1 the back.
    static GameObject Car(string name, Vector3 position)
    {
        var car = NewObject(name);
        car.transform.position = position;
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>();
        var wheels = new List<Rigidbody>();
        foreach (float x in new[] { 1f, -1f })
        {
            var wheel = Add<Rigidbody>(x > 0 ? "WheelFront" : "WheelBack", car.transform);
            wheel.transform.localPosition = new Vector3(x, -0.5f, 0);
            wheel.gameObject.AddComponent<WheelCollider>();
            // The tag matches CarController's default wheelsTag, so a contact with a wheel never
            // damages the car.
            wheel.gameObject.tag = "CarWheels";
            wheels.Add(wheel);
        }
        var engine = car.AddComponent<CarEngineController>();
        // The wheel list holds the front wheel first and then the back wheel, the same order as
        // the children.
        Set(engine, "_wheelsBodies", wheels);
        Set(engine, "_maxAcceleration", 10f);
        Set(engine, "_maxSpeed", 30f);

        var skin = car.AddComponent<CarSkinController>();
        skin.crashSkinRender = Renderer("CrashSkin", car.transform);
        skin.dirtySkinRender = Renderer("DirtySkin", car.transform);
        // Element 0 has no name; the other two textures are named after the damage they show.
        skin.crashSkinTextures = new[] { new Texture(), new Texture { name = "glass_crash" }, new Texture { name = "full_crash" } };
        skin.dirtySkinTextures = new[] { new Texture { name = "dirt" } };
        return car;
    }

    static MeshRenderer Renderer(string name, Transform parent)
    {
        var renderer = Add<MeshRenderer>(name, parent);
        // Each renderer gets a material of its own, so the skin controller can change its texture.
        renderer.sharedMaterial = new Material();
        return renderer;
    }
}
