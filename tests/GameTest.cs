using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, with its scenes' builders, on save files in a new
/// temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Directory.CreateTempSubdirectory("game-test-").FullName;

    protected GameTest()
    {
        Application.persistentDataPath = SaveFolder;
        Scenes.Register();
        Scenes.CreateManagers();
        Application.RunFrame();
    }

    public void Dispose()
    {
        Application.Quit();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.systemLanguage = SystemLanguage.English;
        Directory.Delete(SaveFolder, true);
    }

    protected static T Find<T>() where T : Component
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    protected static void Load(string level)
    {
        Managers.Game.LoadLevel(level);
        Application.RunFrame();
    }

    /// <summary>
    /// The game started again: the Managers read the save files back.
    /// </summary>
    protected static void Restart()
    {
        Application.Quit();
        Scenes.CreateManagers();
        Application.RunFrame();
    }

    /// <summary>
    /// What the action printed: the engine's Debug lines and the plug-in's messages go to the console.
    /// </summary>
    protected static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static bool Playing(string sound)
    {
        return GameObject.Find("Managers").GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip.name == sound);
    }

    protected static GameObject Car
    {
        get { return GameObject.FindGameObjectWithTag("Car"); }
    }

    protected static Collider Wheel(GameObject car, int index)
    {
        return car.transform.GetChild(index).GetComponent<WheelCollider>();
    }

    /// <summary>
    /// The collider hits the ground at that speed, sent to the object as the physics would.
    /// </summary>
    protected static void Hit(GameObject target, Collider collider, float speed)
    {
        var contact = new ContactPoint { thisCollider = collider, otherCollider = GameObject.Find("Ground").GetComponent<BoxCollider>() };
        target.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { contact }, relativeVelocity = new Vector3(0, speed, 0) });
    }

    protected static void StartRace(string level = "1_01")
    {
        Load(level);
        Application.RunFor(3.05f);
    }

    /// <summary>
    /// The player's car drives past the finish line.
    /// </summary>
    protected static void Win()
    {
        Car.GetComponent<Rigidbody>().velocity = new Vector3(30f, 0, 0);
        while (Managers.Race.LevelStarted) Application.RunFrame();
    }

    /// <summary>
    /// Hard body hits until the player's health is gone and the race is lost.
    /// </summary>
    protected static void Lose()
    {
        while (Managers.Race.LevelStarted) Hit(Car, Car.GetComponent<BoxCollider>(), 200f);
    }

    /// <summary>
    /// The car turns by the angle, 20 degrees a frame.
    /// </summary>
    protected static void Turn(GameObject car, float degrees)
    {
        float z = car.transform.rotation.eulerAngles.z;
        for (float done = 0; Math.Abs(done) < Math.Abs(degrees); done += Math.Sign(degrees) * 20f)
        {
            car.transform.rotation = Quaternion.Euler(0, 0, z + done + Math.Sign(degrees) * 20f);
            Application.RunFrame();
        }
    }
}
