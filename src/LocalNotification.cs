/*
 * An empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class LocalNotification : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
