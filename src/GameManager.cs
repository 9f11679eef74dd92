/*
 * Switches to the scene of the given name through Application.LoadLevel.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public void LoadLevel(string name)
    {
        Application.LoadLevel(name);
    }
}
