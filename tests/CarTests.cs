/*
 * Exercises the player's car and the AI car in loaded levels. Time moves through
 * Application.RunFor and RunFrame, and collisions come from Hit as a ground contact with an upward
 * relative speed. Results are read from wheel and body spin, health, skin, turbo, playing sounds
 * and achievement counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{
    [Fact]
    public void AiStartsWithTheRaceStopsAtItsEndAndExplodesAtZeroHealth()
    {
        Load("1_01");
        var ai = Find<AIController>();
        Assert.Equal(120f, ai.ModuleHealth.MaxValue);
        Assert.Equal(30f, ai.EngineSettings.MaxSpeed);
        var wheel = ai.EngineSettings.Wheels[0];
        // The AI waits for the start: at 2.9 s its front wheel has no spin, 0.2 s later it spins
        // with negative z, and its turbo has dropped below the maximum.
        Application.RunFor(2.9f);
        Assert.Equal(0f, wheel.angularVelocity.z);
        Application.RunFor(0.2f);
        Assert.True(wheel.angularVelocity.z < 0);
        Assert.True(ai.TurboSettings.Turbo < ai.TurboSettings.MaxTurbo);

        Managers.Race.EndLevel(true);
        wheel.angularVelocity = Vector3.zero;
        Application.RunFrame();
        Assert.Equal(0f, wheel.angularVelocity.z);

        while (ai.gameObject.activeSelf) Hit(ai.gameObject, ai.GetComponent<BoxCollider>(), 100f);
        // Hits repeat until the AI object is inactive; its wheels go inactive with it, and an
        // explosion copy appears exactly at its position.
        Assert.False(wheel.gameObject.activeSelf);
        Assert.Equal(ai.transform.position, GameObject.Find("Explosion(Clone)").transform.position);
    }

    [Fact]
    public void AiSpeedLimitAndGhostFollowTheDistanceOnBothSides()
    {
        StartRace();
        var ai = Find<AIController>();
        var limits = new List<float>();
        var layers = new List<int>();
        // Each gap puts the AI that far ahead of the player (negative means behind), and 0.04 s
        // lets it react. At 11 or 6 ahead it is capped at 20, at 11 or 6 behind it is lifted to
        // 40, and at 4 either way it keeps 30. Only 26 ahead moves the back wheel to layer 8, and
        // the following 10 brings it back to 0.
        foreach (float gap in new[] { 11f, 6f, 4f, -11f, -6f, -4f, 26f, 10f })
        {
            ai.transform.position = new Vector3(Car.transform.position.x + gap, 0.5f, 2f);
            Application.RunFor(0.04f);
            limits.Add(ai.EngineSettings.MaxSpeed);
            layers.Add(ai.EngineSettings.Wheels[1].gameObject.layer);
        }
        Assert.Equal(new[] { 20f, 20f, 30f, 40f, 40f, 30f, 20f, 20f }, limits);
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 8, 0 }, layers);
        Assert.Equal(20f, ai.EngineSettings.Wheels[0].maxAngularVelocity);
    }

    [Fact]
    public void AiRightsItselfAndFlipsWhenHighOverTheGround()
    {
        StartRace();
        var ai = Find<AIController>();
        var body = ai.GetComponent<Rigidbody>();
        body.velocity = new Vector3(5f, 0, 0);
        Application.RunFor(0.4f);
        body.angularVelocity = Vector3.zero;
        Application.RunFrame();
        Assert.Equal(0f, body.angularVelocity.z);

        var back = ai.EngineSettings.Wheels[1].transform;
        // Moving only the back wheel's local position is enough for the AI to add a negative z
        // spin.
        back.localPosition = new Vector3(2f, -0.5f, 0);
        Application.RunFrame();
        Assert.True(body.angularVelocity.z < 0);

        back.localPosition = new Vector3(-1f, -0.5f, 0);
        Application.RunFrame();
        body.angularVelocity = Vector3.zero;
        // With the wheel back and the spin cleared, lifting the car 5 units is what makes the AI
        // spin the body again.
        ai.transform.position += new Vector3(0, 5f, 0);
        Application.RunFrame();
        Assert.True(body.angularVelocity.z < 0);
    }

    [Fact]
    public void EngineTurnsTheWheelsRotatesJumpsAndCapsTheSpin()
    {
        StartRace();
        var controller = Car.GetComponent<CarController>();
        var engine = Car.GetComponent<CarEngineController>();
        controller.OnAccelerate(1f);
        controller.OnRotate(1f);
        Application.RunFrame();
        Assert.Equal(-0.2f, engine.Wheels[0].angularVelocity.z, 3);
        Assert.Equal(1f, Car.GetComponent<Rigidbody>().angularVelocity.z, 3);

        engine.Jump(3f);
        Application.RunFrame();
        // A jump of 3 reads as Speed 10.8, which is 3 times 3.6.
        Assert.Equal(3f * 3.6f, engine.Speed, 3);

        engine.MaxSpeed = 0.5f;
        Application.RunFor(0.2f);
        // With MaxSpeed 0.5, 0.2 s of throttle leaves the back wheel spinning at exactly -0.5.
        Assert.Equal(-0.5f, engine.Wheels[1].angularVelocity.z, 3);

        controller.ModuleEngine.Enabled = false;
        engine.Wheels[1].angularVelocity = Vector3.zero;
        Application.RunFrame();
        Assert.Equal(0f, engine.Wheels[1].angularVelocity.z);
    }

    [Fact]
    public void BodyHitsLowerHealthAndChangeTheSkinUntilTheRaceIsLost()
    {
        StartRace();
        var health = Car.GetComponent<CarHealthController>();
        var skin = Car.GetComponent<CarSkinController>();
        var body = Car.GetComponent<BoxCollider>();
        Hit(Car, body, 80f);
        // One body hit at 80 leaves the bar at 0.6 with the glass crash texture shown; a 60 hit
        // reaches full crash while the race goes on, and a second 60 ends it.
        Assert.Equal(0.6f, health.HealthBar.sliderValue, 3);
        Assert.Equal(DamageSkinType.GlassCrash, skin.damageSkin);
        Assert.True(skin.crashSkinRender.enabled);
        Assert.Equal("glass_crash", skin.crashSkinRender.sharedMaterial.mainTexture.name);
        Hit(Car, body, 60f);
        Assert.Equal(DamageSkinType.FullCrash, skin.damageSkin);
        Assert.True(Managers.Race.LevelStarted);
        Hit(Car, body, 60f);
        Assert.False(Managers.Race.LevelStarted);
    }

    [Fact]
    public void SkinFollowsTheHealthThresholdsAndTheDirt()
    {
        Load("1_01");
        var health = Car.GetComponent<CarHealthController>();
        var skin = Car.GetComponent<CarSkinController>();
        Hit(Car, Wheel(Car, 0), 80f);
        Hit(Car, Car.GetComponent<BoxCollider>(), 4f);
        // A wheel hit at 80 and a body hit at 4 both leave health at the full 100.
        Assert.Equal(100f, health.Health);

        var expected = new[] { DamageSkinType.None, DamageSkinType.GlassCrash, DamageSkinType.GlassCrash, DamageSkinType.FullCrash, DamageSkinType.None };
        var skins = new List<DamageSkinType>();
        // Each value is set directly and read back at once: 61 gives none, 60 and 31 give glass
        // crash, and 30 gives full crash; 61 again gives none with the crash layer hidden.
        foreach (float value in new[] { 61f, 60f, 31f, 30f, 61f })
        {
            health.Health = value;
            skins.Add(skin.damageSkin);
        }
        Assert.Equal(expected, skins);
        Assert.False(skin.crashSkinRender.enabled);

        skin.setDirtySkin(true);
        Assert.True(skin.dirtySkinRender.enabled);
        Assert.Equal("dirt", skin.dirtySkinRender.sharedMaterial.mainTexture.name);
        skin.setDirtySkin(false);
        Assert.False(skin.dirtySkinRender.enabled);
    }

    [Fact]
    public void TurboRefillsIsSpentAndHardLandingsAddToIt()
    {
        Load("1_01");
        var turbo = Car.GetComponent<CarTurboController>();
        Application.RunFor(1f);
        Assert.InRange(turbo.Turbo, 4.9f, 5.2f);
        Assert.Equal(turbo.Turbo / 100f, turbo.turboSlider.sliderValue);

        turbo.UseTurbo(3f);
        float left = turbo.Turbo;
        Application.RunFor(0.2f);
        Assert.Equal(left, turbo.Turbo);
        turbo.UseTurbo(5f);
        turbo.UseTurbo(1f);
        Assert.False(turbo.isTurboUsed);

        Hit(Car, Car.GetComponent<BoxCollider>(), 12f);
        // A body hit at 12 empties the turbo, while a back wheel hit at the same speed adds 6, so
        // the slider reads 0.06.
        Assert.Equal(0f, turbo.Turbo);
        Hit(Car, Wheel(Car, 1), 12f);
        Assert.Equal(6f, turbo.Turbo, 3);
        Assert.Equal(0.06f, turbo.turboSlider.sliderValue, 3);
    }

    [Fact]
    public void CrashSoundOnBodyHitsAndEngineSoundsFollowTheRace()
    {
        Load("1_01");
        Hit(Car, Wheel(Car, 0), 80f);
        Assert.False(Playing("crash_1") || Playing("crash_2"));
        Hit(Car, Car.GetComponent<BoxCollider>(), 10f);
        Assert.True(Playing("crash_1") || Playing("crash_2"));

        Application.RunFor(3.05f);
        // engine_start is playing at 3.05 s and engine_loop only 0.6 s later; losing the race
        // swaps the loop for engine_stop.
        Assert.True(Playing("engine_start"));
        Assert.False(Playing("engine_loop"));
        Application.RunFor(0.6f);
        Assert.True(Playing("engine_loop"));
        Managers.Race.EndLevel(false);
        Assert.False(Playing("engine_loop"));
        Assert.True(Playing("engine_stop"));
    }

    [Fact]
    public void UpgradeIsFoundByNameOnly()
    {
        Load("1_01");
        var settings = Car.GetComponent<CarSettings>();
        Assert.Equal(1.2f, settings.GetUpgrade("Engine").UpgradesData[0].Value);
        // Only the name picks the upgrade: an unknown name and an emptied list both give null.
        Assert.Null(settings.GetUpgrade("Brakes"));
        settings.Upgrades.Clear();
        Assert.Null(settings.GetUpgrade("Engine"));
    }

    [Fact]
    public void FullTurnsCountAsFlipsAndTheTurnsOfOneJumpAsAirFlips()
    {
        Load("1_01");
        var achievements = Managers.Achievements;
        var car = Car;
        var backWheel = car.transform.GetChild(1).gameObject;
        Turn(car, 180f);
        Turn(car, -180f);
        Assert.Equal(0, achievements.RookieStuntman.current);

        Turn(car, -720f);
        // Turning 720 degrees backwards counts two flips, and the landing on the back wheel turns
        // those two turns into a completed DoubleFlip.
        Assert.Equal(2, achievements.RookieStuntman.current);
        Hit(backWheel, Wheel(car, 1), 5f);
        Assert.True(achievements.DoubleFlip.isComplete);

        Turn(car, 360f);
        Hit(backWheel, Wheel(car, 1), 5f);
        Assert.Equal(3, achievements.RookieStuntman.current);
        // A full turn the other way adds a third flip, and its own landing counts one turn in the
        // air, so TripleFlip holds 1.
        Assert.Equal(1, achievements.TripleFlip.current);
    }
}
