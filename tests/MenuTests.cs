/*
 * Drives the menu, daily bonus and help screens through the GameTest harness. Each test loads a
 * scene, advances frames or simulated time with Application.RunFrame and RunFor, pokes components
 * with SendMessage, and checks sprites, labels, sounds and saved files. Daily bonus state is
 * seeded by writing the progress manager's daily file before loading. Restart followed by Load
 * checks that this state survives a reload.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuBlinksTwiceWithItsSoundThenStartsTheMusic()
    {
        Load("Menu");
        var actor = Find<MenuActor>();
        Assert.Equal("logo_desktop_en", actor.DragPanel_desktop.GetComponentInChildren<UISlicedSprite>().spriteName);
        Assert.Equal("logo_racing_en", actor.DragPanel_racing.GetComponentInChildren<UISlicedSprite>().spriteName);

        // Counts rising edges of the headlight alpha above 1.1, so a blink held over several
        // frames counts once; alpha frames 0.3, 1.2, 1.2, 0.2, 1.3 give 2 blinks.
        int blinks = 0;
        bool counted = false, countdownSound = false;
        float start = Time.time;
        while (Time.time - start < 1.9f)
        {
            Application.RunFrame();
            float alpha = actor.CarHeadLights[1].alpha;
            if (alpha > 1.1f && !counted) blinks++;
            counted = alpha > 1.1f;
            countdownSound |= Playing("1-2-3");
        }
        Assert.Equal(2, blinks);
        Assert.True(countdownSound);
        // Menu music must stay silent through the first 1.9 s of blinking and be playing by 2.1 s.
        Assert.False(Playing("back_menu"));
        Application.RunFor(0.2f);
        Assert.True(Playing("back_menu"));

        actor.SendMessage("EnabledDragRacing");
        Assert.True(actor.DragPanel_racing.GetComponentInChildren<UICenterOnChild>().enabled);
        Assert.False(actor.DragPanel_desktop.GetComponentInChildren<UICenterOnChild>().enabled);
        Assert.True(Playing("buttonMove"));
    }

    [Fact]
    public void BeepDuringABlinkIsIgnored()
    {
        Load("Menu");
        Application.RunFor(2f);
        var actor = Find<MenuActor>();
        actor.SendMessage("Beep");
        // The second Beep lands 0.06 s into the first blink; a peak inside 1.15 to 1.25 means the
        // two beeps did not add up, and alpha near zero after 20 frames means the blink ended.
        Application.RunFor(0.06f);
        actor.SendMessage("Beep");
        float brightest = 0f;
        for (int i = 0; i < 20; i++)
        {
            Application.RunFrame();
            brightest = Math.Max(brightest, actor.CarHeadLights[0].alpha);
        }
        Assert.InRange(brightest, 1.15f, 1.25f);
        Assert.InRange(actor.CarHeadLights[0].alpha, -0.01f, 0.01f);
    }

    [Fact]
    public void RussianSystemShowsRussianLogosAndTexts()
    {
        // Managers are torn down before the language switch and rebuilt after it, so the new
        // managers start under Russian.
        Application.Quit();
        Application.systemLanguage = SystemLanguage.Russian;
        Scenes.CreateManagers();
        Load("Menu");
        Assert.Equal("logo_desktop_ru", Find<MenuActor>().DragPanel_desktop.GetComponentInChildren<UISlicedSprite>().spriteName);
        var sound = GameObject.Find("SoundButton").GetComponent<ButtonCheckbox>();
        sound.SendMessage("OnPress", false);
        Assert.Equal("Звук: Выкл", sound.Text.text);
    }

    [Fact]
    public void SoundAndMusicButtonsSwitchTheAudioManager()
    {
        Load("Menu");
        var sound = GameObject.Find("SoundButton").GetComponent<ButtonCheckbox>();
        // A press-down alone leaves sound on; only the release, OnPress(false), toggles it, and
        // Play returns null while sound is off.
        sound.SendMessage("OnPress", true);
        Assert.NotNull(Managers.Audio.Play("candy"));
        sound.SendMessage("OnPress", false);
        Assert.Equal("Sound: Off", sound.Text.text);
        Assert.Equal("btn_off", sound.Background.spriteName);
        Assert.Null(Managers.Audio.Play("candy"));
        sound.SendMessage("OnPress", false);
        Assert.Equal("Sound: On", sound.Text.text);
        Assert.NotNull(Managers.Audio.Play("candy"));

        Application.RunFor(2.1f);
        var music = GameObject.Find("MusicButton").GetComponent<ButtonCheckbox>();
        music.SendMessage("OnPress", false);
        Assert.Equal("Music: Off", music.Text.text);
        Assert.False(Playing("back_menu"));
        music.SendMessage("OnPress", false);
        Assert.True(Playing("back_menu"));
    }

    /// <summary>
    /// Seeds the daily bonus file as day, flag and ticks separated by spaces; SaveDaily(2, false,
    /// t) writes "2 False " then t.Ticks, the layout the later StartsWith checks read back.
    /// </summary>
    static void SaveDaily(int day, bool collectable, DateTime target)
    {
        File.WriteAllText(Managers.Progress.FileDailyPath, day + " " + collectable + " " + target.Ticks);
    }

    [Fact]
    public void DailyBonusCountsDownThenPaysTheDayAndMovesOn()
    {
        Load("Menu");
        var view = Find<DailyBonusView>();
        Application.RunFrame();
        // With no daily file, a fresh launch counts down from 24 hours, so the first frame shows
        // 23:59 plus seconds and collecting is off.
        Assert.Matches(@"^23:59:\d\d$", view.CollectLabel.text);
        Assert.False(view.ColliderCollect.enabled);

        // A target one minute in the past makes day 2 collectable even though the saved flag is
        // false.
        SaveDaily(2, false, DateTime.Now.AddMinutes(-1));
        Load("Menu");
        view = Find<DailyBonusView>();
        view.SendMessage("Show");
        Assert.True(view.windowContainer.activeSelf);
        Assert.Equal("Day 2", view.DailyDay[2].dayLabel.text);
        Assert.Equal("200", view.DailyDay[2].coinsValueLabel.text);
        Assert.Equal("dailyBonus_slot_body_0004", view.DailyDay[1].bg_sprite.spriteName);
        Assert.Equal("dailyBonus_slot_body_0003", view.DailyDay[2].bg_sprite.spriteName);
        Assert.True(view.ColliderCollect.enabled);
        Assert.Equal("Collect", view.CollectLabel.text);

        Find<DailyBonusManager>().SendMessage("Collect");
        Assert.Equal(200, Managers.Progress.Coins);
        Assert.StartsWith("3 False ", File.ReadAllText(Managers.Progress.FileDailyPath));
        Assert.False(view.ColliderCollect.enabled);
        view.SendMessage("Hide");
        Assert.False(view.windowContainer.activeSelf);
        Assert.False(view.candyShine.activeSelf);

        // After the restart, the collected day 2 slot shows the _0004 sprite that day 1 showed
        // before, and the coins persist.
        Restart();
        Load("Menu");
        Assert.Equal(200, Managers.Progress.Coins);
        Assert.Equal("dailyBonus_slot_body_0004", Find<DailyBonusView>().DailyDay[2].bg_sprite.spriteName);
    }

    [Fact]
    public void DailyBonusAfterDayFiveStartsAgainAtDayOneAndRemindsOnIOS()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        // Clears earlier reminders so that Assert.Single sees only the one scheduled by this
        // collect.
        IOSNotificationController.instance.CancelNotifications();
        SaveDaily(5, true, DateTime.Now.AddMinutes(-1));
        Load("Menu");
        Find<DailyBonusManager>().SendMessage("Collect");
        // Day 5 pays 500 and wraps the saved day to 1; the reminder is due in 1440 * 60 = 86400
        // seconds.
        Assert.Equal(500, Managers.Progress.Coins);
        Assert.StartsWith("1 False ", File.ReadAllText(Managers.Progress.FileDailyPath));
        var reminder = Assert.Single(IOSNotificationController.instance.pending);
        Assert.Equal(1440 * 60, reminder.seconds);
        Assert.Equal("Your daily bonus is waiting!", reminder.message);
    }

    [Fact]
    public void DailyCountdownShowsWholeDaysInTheHours()
    {
        // 25 hours ahead shows as 24:59, so the hours field is not wrapped at a day.
        SaveDaily(1, false, DateTime.Now.AddHours(25));
        Load("Menu");
        Application.RunFrame();
        Assert.StartsWith("24:59:", Find<DailyBonusView>().CollectLabel.text);
    }

    [Fact]
    public void HelpIsInTheLanguageAndEscapeHidesIt()
    {
        Load("1_01");
        Assert.Equal("Turbo acceleration", GameObject.Find("tutboLabel").GetComponent<UILabel>().text);
        Input.Press(KeyCode.Escape);
        Application.RunFrame();
        Assert.False(Find<InterfaceContainer>().help.activeSelf);
    }
}
