using System.IO;
using UnityEngine;

public static class Utility
{
    public static string SavePath
    {
        get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        foreach (Transform child in go.transform)
            child.gameObject.SetActive(state);
    }
}
