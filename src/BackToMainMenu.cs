/*
 * Loads the scene named menu when Back is called, which replaces the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMainMenu : MonoBehaviour
{
    public void Back()
    {
        SceneManager.LoadScene("menu");
    }
}
