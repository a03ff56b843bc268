/*
 * Reloads the scene named Level1 when RePlay is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Replay : MonoBehaviour
{
    public void RePlay()
    {
        SceneManager.LoadScene("Level1");
    }
}
