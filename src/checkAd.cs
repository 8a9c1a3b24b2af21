/*
 * Keeps its own GameObject alive across scene loads and does nothing else.
 */
using UnityEngine;

public class checkAd : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

    }

    // Use this for initialization
    void Start()
    {

    }

    private void showads()
    {
    }
}
