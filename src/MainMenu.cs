/*
 * The main menu. Start creates default bindings, Alpha5 for knockback and mouse button index 2 for
 * sprint, when none exist. Update frees the cursor on every frame. The button methods load
 * DiceScene or quit.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    void Start()
    {
        if (KeyBind.Keys == null)
        {
            KeyBind.Keys = new Dictionary<string, KeyBind>();
            KeyBind.Keys.Add("KnockbackKey", new KeyBind(KeyCode.Alpha5, false, false, false));
            KeyBind.Keys.Add("SprintKey", new KeyBind(2, false, false, false));
        }
    }

    private void Update()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void PlayGame()
    {
        SceneManager.LoadScene("DiceScene");
    }

    public void ExitGame()
    {
        Debug.Log("Quit");
        // Application.Quit does nothing inside the Unity editor, so the log line shows that the
        // call happened.
        Application.Quit();
    }
}
