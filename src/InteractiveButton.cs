/*
 * Holds sub-buttons for context interactions. ToggleInteractionButton shows or hides one of them
 * chosen by its InteractionButtonType, and disabling this object hides all of them so none are
 * still on when it comes back.
 */
using UnityEngine;
using static ZENVOVIK.Pedestrian;

public class InteractiveButton : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_SubInteractiveButtons;
    private int m_SubInteractiveButtonIndex;

    [SerializeField]
    private GameObject m_VehicleMiddleFinger, m_VehicleTimeBomb, m_DanceBar;

    private void OnDisable()
    {
        for(int count = 0; count < m_SubInteractiveButtons.Length; count++)
        {
            m_SubInteractiveButtons[count].SetActive(false);
        }
    }

    public void OnButtonClick()
    {
    }

    public void ToggleInteractionButton(InteractionButtonType interactionButtonType, bool toggle)
    {
        // The enum value minus one is the array index, so People toggles element 0 and None
        // changes nothing.
        m_SubInteractiveButtonIndex = (int)interactionButtonType - 1;

        if (m_SubInteractiveButtonIndex >= 0)
        {
            Debug.Log("interactionButtonType : " + interactionButtonType + "  " + toggle);
            m_SubInteractiveButtons[m_SubInteractiveButtonIndex].SetActive(toggle);
        }
    }

    public void ToggleButton(InteractionType buttonType, bool toggle)
    {
        switch(buttonType)
        {
            case InteractionType.ShowMiddleFinger:
                break;

            case InteractionType.PlantTimerBomb:
                break;

            case InteractionType.Dance:
                break;
        }
    }
}
