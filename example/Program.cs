/*
 * Runs one scripted session of the game and prints what each screen shows. It first sets the save
 * folder, registers the scene builders and creates the Managers object. It then walks through the
 * menu, the level gallery, two races, the achievements and the shop. Time only moves when the code
 * calls Application.RunFrame or RunFor. Car motion and collisions are set up here by setting
 * velocities and sending OnCollisionEnter messages. The order of the calls matters: each step
 * reads the scene the step before it left loaded, and the second race reads the ghost and the
 * progress that the first race saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start. Unity's part is played here: the Managers object is created, the scenes are built by
/// Scenes, and one short session goes through the menu, the daily bonus, the level gallery, two races
/// of level 1_01, the achievements and the shop, printing what each screen shows. The cars are moved
/// here, as the physics would move them. The save folder is the first argument, else a new one.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Passing an existing folder keeps progress, unlocked achievements and saved ghosts from
        // earlier runs; without an argument, every run starts from a fresh temporary folder whose
        // name begins with "game-".
        Application.persistentDataPath = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("game-").FullName;
        Console.WriteLine("Save folder: " + Application.persistentDataPath);
        // The levels must be registered before any LoadLevel, and Managers must exist before the
        // menu is built, because Scenes.SettingsButton looks up "Managers" by name as its target.
        Scenes.Register();
        Scenes.CreateManagers();

        Menu();
        Levels();
        Race(true);
        // The first race has ended, so level 1_01 is loaded again for the second race, which is
        // set up to be lost.
        Managers.Game.LoadLevel("1_01");
        Race(false);
        Achievements();
        Shop();
        Application.Quit();
    }

    static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    static void Say(string screen, string text)
    {
        // Pads the screen name to 13 columns so the texts line up; "Achievements", at 12
        // characters, is the longest name used.
        Console.WriteLine(screen.PadRight(13) + text);
    }

    static bool Playing(string sound)
    {
        // AudioManager adds every AudioSource to its own object, which is Managers, so this check
        // sees each sound and the music by clip name.
        return GameObject.Find("Managers").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == sound);
    }

    static void Menu()
    {
        Application.LoadLevel("Menu");
        // One frame lets the new scene's components run their start-up code before any field is
        // read.
        Application.RunFrame();
        var actor = Find<MenuActor>();
        Say("Menu", "logos " + actor.DragPanel_desktop.GetComponentInChildren<UISlicedSprite>().spriteName + ", " + actor.DragPanel_racing.GetComponentInChildren<UISlicedSprite>().spriteName);

        // The headlight alpha is sampled on every frame up to 1.9 s, so the highest value the
        // intro reaches is recorded, not just the last one.
        float start = Time.time, brightest = 0f;
        while (Time.time - start < 1.9f)
        {
            Application.RunFrame();
            brightest = Math.Max(brightest, actor.CarHeadLights[0].alpha);
        }
        Say("Menu", "intro blinks up to alpha " + brightest.ToString("0.0") + "; music playing at 1.9 s: " + Playing("back_menu"));
        Application.RunFor(0.2f);
        Say("Menu", "music playing at 2.1 s: " + Playing("back_menu"));

        // The second Beep comes 0.1 s after the first, while the first is still running; the alpha
        // printed afterwards shows what the pair produced.
        actor.SendMessage("Beep");
        Application.RunFor(0.1f);
        actor.SendMessage("Beep");
        Say("Menu", "Beep: headlights at alpha " + actor.CarHeadLights[0].alpha.ToString("0.0") + ", a second Beep meanwhile is ignored");
        Application.RunFor(0.5f);
        actor.SendMessage("EnabledDragDesktop");
        Say("Menu", "drag desktop: centring on " + actor.DragPanel_desktop.GetComponentInChildren<UICenterOnChild>().enabled + ", sound buttonMove " + Playing("buttonMove"));

        var sound = GameObject.Find("SoundButton").GetComponent<ButtonCheckbox>();
        // Each OnPress(false) toggles the sound setting. The Play call after it returns null while
        // AudioManager's sound is off, so a non-null result means sound is on and the clip exists.
        sound.SendMessage("OnPress", false);
        Say("Settings", sound.Text.text + ", a sound now plays: " + (Managers.Audio.Play("candy") != null));
        sound.SendMessage("OnPress", false);
        Say("Settings", sound.Text.text + ", a sound now plays: " + (Managers.Audio.Play("candy") != null));

        var daily = Find<DailyBonusView>();
        daily.SendMessage("Show");
        Application.RunFrame();
        // Skip(1) leaves out day 0, which the scene builds but never shows; days 1 to 5 are the
        // slots.
        Say("Daily bonus", daily.captionText.text + ": " + string.Join(", ", daily.DailyDay.Skip(1).Select(d => d.dayLabel.text + " " + d.coinsValueLabel.text + " " + d.bg_sprite.spriteName)));
        // Collecting is tried only while the collect collider is enabled; the coins are read
        // before and after so that only the bonus is printed.
        if (daily.ColliderCollect.enabled)
        {
            int coins = Managers.Progress.Coins;
            Find<DailyBonusManager>().SendMessage("Collect");
            Say("Daily bonus", "collected " + (Managers.Progress.Coins - coins) + " coins, total " + Managers.Progress.Coins);
        }
        // One frame lets the view update the label that counts down to the next bonus.
        Application.RunFrame();
        Say("Daily bonus", "next bonus in " + daily.CollectLabel.text);
        daily.SendMessage("Hide");
    }

    static void Levels()
    {
        Managers.Game.LoadLevel("Levels");
        Application.RunFrame();
        var gallery = Find<LevelsGalleryManager>();
        Say("Levels", "stars " + gallery.starsLabel.text + ", coins " + gallery.coinsLabel.text);

        var pack2 = GameObject.Find("2");
        // Moves the panel to 740 - 2 * 400 = -60. Pack 2 sits at local x 2 * 400 - 740 = 60, so it
        // reaches the centre, x = 0, which is where the centre trigger would fire.
        SpringPanel.Begin(gallery.dragPanel, new Vector3(740 - 2 * 400, 0, 0), 8f);
        // The trigger is sent by hand with pack 2's collider, as the physics would send it when
        // the pack reaches the centre.
        GameObject.Find("CenterTrigger").SendMessage("OnTriggerEnter", pack2.GetComponent<BoxCollider>());
        pack2.SendMessage("OnClick");
        Say("Levels", "pack 2 (focused " + gallery.NumberOfFocusedPack + ") locked: window shown " + gallery.windowLock.gameObject.activeSelf + ", needs " + gallery.windowLock.starsLabel.text + " stars");
        gallery.windowLock.SendMessage("OnClick");

        // A panel position of 740 - 400 = 340 centres pack 1, which sits at local x -340.
        SpringPanel.Begin(gallery.dragPanel, new Vector3(740 - 400, 0, 0), 8f);
        GameObject.Find("1").SendMessage("OnClick");
        Say("Levels", gallery.levelsLabel.text + " " + gallery.starsLabel.text + ": " + string.Join(" ", gallery.levelsCam.GetComponentsInChildren<LevelIconCheck>().Select(i => i.name + (i.LockGO.activeSelf ? "(locked)" : "(open)"))));
        gallery.SendMessage("Play", GameObject.Find("1"));
    }

    static void Race(bool win)
    {
        var race = Find<RaceManager>();
        var car = GameObject.FindGameObjectWithTag("Car");
        var ai = Find<AIController>();
        // The ghost is taken before the countdown so that its state can still be checked at frame
        // 400, after the race has started to play it.
        var ghost = race.Ghost;
        Say("Race " + Application.loadedLevelName, "ghost of the last win: " + (ghost != null));

        // Escape is pressed before the frame runs. GameObject.Find does not find inactive objects,
        // so a null result shows that the help is hidden.
        Input.Press(KeyCode.Escape);
        Application.RunFrame();
        Say("Race", "countdown " + race.CountdownLabel.text + ", help hidden by Escape: " + (GameObject.Find("Help") == null));
        // The race only counts as started once the countdown has run for 3 s.
        Application.RunFor(3.0f);
        Say("Race", "started " + race.LevelStarted + ", engine running " + Playing("engine_start"));

        var body = car.GetComponent<BoxCollider>();
        var ground = GameObject.Find("Ground").GetComponent<BoxCollider>();
        // The player's speed decides the result: 10 reaches FinishX ahead of the AI, 4 falls
        // behind it.
        car.GetComponent<Rigidbody>().velocity = new Vector3(win ? 10f : 4f, 0, 0);
        float lastLimit = 0f;
        int aiLayer = 0;
        // The loop ends when the race stops, or after at most 1000 frames.
        for (int frame = 0; race.LevelStarted && frame < 1000; frame++)
        {
            // The AI car runs at the speed its wheels are limited to.
            if (ai) ai.rigidbody.velocity = new Vector3(ai.EngineSettings.MaxSpeed / 3f, 0, 0);
            // A line is printed only when the AI's speed limit changes, together with the AI's
            // lead over the player at that moment.
            if (ai && ai.EngineSettings.MaxSpeed != lastLimit)
            {
                lastLimit = ai.EngineSettings.MaxSpeed;
                Say("AI", "speed limit " + lastLimit + " at " + (ai.transform.position.x - car.transform.position.x).ToString("0.0") + " from the player");
            }
            // Layer 0 is the solid layer; any other value is printed as ghost mode, which
            // CarController.GhostLayerActivate sets.
            if (ai && ai.gameObject.layer != aiLayer)
            {
                aiLayer = ai.gameObject.layer;
                Say("AI", (aiLayer == 0 ? "solid again" : "a ghost") + " at " + (ai.transform.position.x - car.transform.position.x).ToString("0.0") + " from the player");
            }
            if (win && frame == 100) Jump(car, body, ground);
            // A hit at 10 gives a collision force of 5 under CarController's rule, above the
            // threshold of 2, so it costs 5 of the car's 100 health.
            if (win && frame == 150) Hit(car, body, ground, 10f);
            if (!win && frame == 200) Say("Ghost", "at x " + GameObject.Find("Ghost").transform.position.x.ToString("0.0") + " while the player is at " + car.transform.position.x.ToString("0.0"));
            if (!win && frame == 400)
            {
                Say("Ghost", "hidden at the end of its file: " + !ghost.gameObject.activeSelf);
                while (ai && ai.ModuleHealth.Value > 0) Hit(ai.gameObject, ai.GetComponent<BoxCollider>(), ground, 80f);
                // "Explosion(Clone)" is the name Unity gives a copy instantiated from the AI's
                // prefabExplore object, which is named "Explosion".
                Say("AI", "health 0: car shown " + ai.gameObject.activeSelf + ", explosion at x " + GameObject.Find("Explosion(Clone)").transform.position.x.ToString("0.0"));
                while (race.LevelStarted) Hit(car, body, ground, 100f);
            }
            Application.RunFrame();
        }

        var health = car.GetComponent<CarHealthController>();
        var level = Managers.Progress.Level(1, 1);
        Say("Race", (win ? "won" : "lost") + " with health " + health.HealthBar.sliderValue.ToString("0.00") + ", skin " + car.GetComponent<CarSkinController>().damageSkin
            + "; level 1_01 stars " + level.stars + ", 1_02 open " + Managers.Progress.Level(1, 2).isOpened
            + "; ghost kept " + File.Exists(Utility.SavePath + "1_01_Shadow.txt") + ", run's ghost left over " + File.Exists(Utility.SavePath + "1_01_ShadowTemp.txt"));
    }

    // A jump with two turns in the air, landing on the wheels.
    static void Jump(GameObject car, BoxCollider body, BoxCollider ground)
    {
        // Each of the 36 frames turns the car by -20 degrees, 720 degrees in all, which is two
        // full turns for CountTurns. The car rises 18 × 0.2 = 3.6 and then falls the same
        // distance.
        float z = car.transform.rotation.eulerAngles.z;
        for (int i = 1; i <= 36; i++)
        {
            car.transform.position += new Vector3(0, i <= 18 ? 0.2f : -0.2f, 0);
            car.transform.rotation = Quaternion.Euler(0, 0, z - 20f * i);
            Application.RunFrame();
        }
        // Child 1 is the back wheel, the one CarShadowSaver and CarBackWheelTrigger use.
        var wheel = car.transform.GetChild(1).GetComponent<WheelCollider>();
        var landing = new Collision { contacts = new[] { new ContactPoint { thisCollider = wheel, otherCollider = ground } }, relativeVelocity = new Vector3(0, -12f, 0) };
        // The landing goes to the wheel first, which ends the jump and reports the turns in the
        // air. The car's own handler then ignores the contact, because the wheel carries the
        // CarWheels tag.
        wheel.gameObject.SendMessage("OnCollisionEnter", landing);
        car.SendMessage("OnCollisionEnter", landing);
        var popup = GameObject.Find("AchievementsPopup").GetComponent<AchievementsPopup>();
        // The popup stays hidden when the save folder already holds this achievement from an
        // earlier run.
        Say("Race", "double flip: " + (popup.window.activeSelf ? "popup \"" + popup.descriptionLabel.text + ": " + popup.titleLabel.text + "\"" : "unlocked before") + ", turbo " + car.GetComponent<CarTurboController>().Turbo.ToString("0.0"));
    }

    static void Hit(GameObject car, BoxCollider body, BoxCollider ground, float speed)
    {
        // The contact is between the body and the ground, with no wheel-tagged collider, so it
        // counts as damage; the collision force is half the speed.
        var hit = new Collision { contacts = new[] { new ContactPoint { thisCollider = body, otherCollider = ground } }, relativeVelocity = new Vector3(speed, 0, 0) };
        car.SendMessage("OnCollisionEnter", hit);
        var health = car.GetComponent<CarHealthController>();
        if (health != null) Say("Race", "hit at " + speed + ": health bar " + health.HealthBar.sliderValue.ToString("0.00") + ", crash sound " + (Playing("crash_1") || Playing("crash_2")));
    }

    static void Achievements()
    {
        Managers.Game.LoadLevel("Achievements");
        Application.RunFrame();
        var view = Find<AchievementsView>();
        Say("Achievements", "coins " + view.coinsLabel.text + ", to collect: " + string.Join(" ", view.collectButtons.Where(b => b.activeSelf).Select(b => b.name)));
        // ToArray takes the buttons shown before any collecting, so the loop goes over a fixed
        // list while Collect runs.
        foreach (var button in view.collectButtons.Where(b => b.activeSelf).ToArray())
        {
            view.SendMessage("Collect", button);
            Say("Achievements", "collected " + button.name + ": coins " + view.coinsLabel.text + ", button shown " + button.activeSelf);
        }
    }

    static void Shop()
    {
        Managers.Game.LoadLevel("Shop");
        Application.RunFrame();
        var coins = Find<GetCoinView>();
        // Child 0 of GetCoins is the lock screen, created first, so child 1 is the first coin
        // tier, "1".
        coins.SendMessage("Buy", coins.transform.GetChild(1).gameObject);
        Find<GadgetInfoView>().SendMessage("Buy");
        Say("Shop", "coin pack and gadget tried; screens locked: " + coins.lockScreen.activeSelf + ", " + Find<GadgetInfoView>().lockScreen.activeSelf + "; coins " + Managers.Progress.Coins);
    }
}
