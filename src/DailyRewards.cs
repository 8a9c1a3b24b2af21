/*
 * A reward dialog that survives scene loads. Pressing okay switches back to the menu canvas, plays
 * this object's AudioSource and adds 1000 cash to the saved game.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewards : MonoBehaviour {

    public Canvas menuCanvas;
    private Canvas rewardCanvas;
    public Button okayButton;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

    }

    void Start () {
        rewardCanvas = GetComponent<Canvas>();
    }

	
    public void okayPressed()
    {
        menuCanvas.enabled = true;
        rewardCanvas.enabled = false;
        AudioSource audio = GetComponent<AudioSource>();
        audio.Play();

        // The config is loaded before it is changed. Each press adds 1000, with no check on date
        // or on repeats.
        ZENVOVIK.ConfigSaver.LoadIfNotExists();
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 1000;
        ZENVOVIK.ConfigSaver.CONFIG_SAVER.SaveConfig();
    }

   
}
