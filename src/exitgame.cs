/*
 * Hides the exit canvas at start; OnExitPressed shows it and YesPressed hides it again. NoPressed
 * closes the application, and LikePressed opens a social page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class exitgame : MonoBehaviour {
    public Canvas exitCanvas;

    // Use this for initialization
    void Start () {
        exitCanvas = exitCanvas.GetComponent<Canvas>();
        exitCanvas.enabled = false;
    }

    public void OnExitPressed()
    {
        exitCanvas.enabled = true;
    }
    public void YesPressed()
    {
        exitCanvas.enabled = false;
    }
    public void LikePressed()
    {
        Application.OpenURL("https://www.facebook.com/samplestudiogames/");
    }
    public void NoPressed()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();

    }
}
