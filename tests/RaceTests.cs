/*
 * Plays race levels through the harness helpers StartRace, Win and Lose. The tests check the
 * countdown, star ratings from remaining health, level unlocks and achievements, and the ghost
 * file that records a won run and replays it on the next race.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    static string GhostFile
    {
        get { return Utility.SavePath + "1_01_Shadow.txt"; }
    }

    [Fact]
    public void CountdownStartsTheRaceAndTheFinishWinsIt()
    {
        Load("1_01");
        var race = Managers.Race;
        bool started = false;
        race.EventGameStarted += () => started = true;
        Assert.Equal("3", race.CountdownLabel.text);
        // The race starts at the end of the three-second countdown: not yet at 2.9 s, started by
        // 3.1 s.
        Application.RunFor(2.9f);
        Assert.False(race.LevelStarted);
        Application.RunFor(0.2f);
        Assert.True(race.LevelStarted);
        Assert.True(started);
        Assert.True(Playing("engine_start"));

        Win();
        Assert.True(Playing("engine_stop"));
        Assert.Equal(3, Managers.Progress.Level(1, 1).stars);
        Assert.Equal(1, Managers.Achievements.Racer.current);
        Assert.Equal(3, Managers.Achievements.StarCollector.current);
        Assert.True(File.Exists(GhostFile));
        // Restart reloads progress, so the unlock and the achievement count are checked after a
        // reload.
        Restart();
        Assert.True(Managers.Progress.Level(1, 2).isOpened);
        Assert.Equal(1, Managers.Achievements.Racer.current);
    }

    [Fact]
    public void StarsFollowTheHealthLeft()
    {
        StartRace("1_05");
        Car.GetComponent<CarHealthController>().Health = 60;
        Win();
        Assert.Equal(2, Managers.Progress.Level(1, 5).stars);
        // The second 1_05 run at health 30 leaves the stored 2 stars, while health 30 on the
        // unplayed 1_06 earns 1.
        StartRace("1_05");
        Car.GetComponent<CarHealthController>().Health = 30;
        Win();
        Assert.Equal(2, Managers.Progress.Level(1, 5).stars);
        StartRace("1_06");
        Car.GetComponent<CarHealthController>().Health = 30;
        Win();
        Assert.Equal(1, Managers.Progress.Level(1, 6).stars);
    }

    [Fact]
    public void DeathLosesTheRaceAndDropsItsGhost()
    {
        StartRace();
        Lose();
        Assert.Equal(0, Managers.Progress.Level(1, 1).stars);
        Assert.False(Managers.Progress.Level(1, 2).isOpened);
        Assert.Equal(0, Managers.Achievements.Racer.current);
        Assert.False(File.Exists(GhostFile));
        Assert.False(File.Exists(Utility.SavePath + "1_01_ShadowTemp.txt"));
    }

    [Fact]
    public void WonRunIsReplayedByTheGhostNextTime()
    {
        Load("1_01");
        Assert.True(Managers.Race.Ghost == null);
        // Runs past the 3 s countdown so that the won run records movement.
        Application.RunFor(3.05f);
        Win();
        string[] lines = File.ReadAllLines(GhostFile);
        Assert.Equal("1 0 0 0", lines[0]);

        StartRace();
        var ghost = Managers.Race.Ghost;
        Application.RunFor(0.1f);
        // Two decimals, so the ghost's position can be matched against the first field of some
        // recorded line.
        string x = ghost.transform.position.x.ToString("F2");
        Assert.NotEqual("0.00", x);
        Assert.Contains(lines, line => line.StartsWith(x + " "));
        // Allowing 0.02 s per recorded line is long enough for the ghost to finish the recording
        // and hide.
        Application.RunFor(lines.Length * 0.02f);
        Assert.False(ghost.gameObject.activeSelf);

        Lose();
        // Losing must not overwrite the recorded winning run.
        Assert.Equal(lines, File.ReadAllLines(GhostFile));

        // A faster win while the ghost is mid-file: the ghost stops reading and hides.
        StartRace();
        ghost = Managers.Race.Ghost;
        string printed = Printed(() =>
        {
            Car.transform.position = Managers.Race.Finish.position;
            Win();
            Application.RunFor(0.1f);
        });
        Assert.False(ghost.gameObject.activeSelf);
        Assert.DoesNotContain("Error", printed);
        Assert.True(File.ReadAllLines(GhostFile).Length < lines.Length);
    }
}
