/*
 * Replaces the current scene with the scene named "_GBA" when OnContinueClick is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    public void OnContinueClick()
    {
        SceneManager.LoadScene("_GBA");
    }
}
