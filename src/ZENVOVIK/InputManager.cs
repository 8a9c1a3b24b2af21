/*
 * HUD side of the input: timed generic and special messages, the context interaction buttons
 * (handed to the scene's InteractiveButton, set in m_InteractiveButton) and the "wasted" screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager INPUT_MANAGER = null;

        [SerializeField]
        private Text m_GenericText;
        [SerializeField]
        private Text m_SpecialText;
        [SerializeField]
        private InteractiveButton m_InteractiveButton;

        private float m_GenericTimer;
        private float m_SpecialTimer;

        void Awake()
        {
            INPUT_MANAGER = this;
        }

        // Shows text for the given seconds; calling again replaces the text and restarts the time.
        public void ShowGenericInformation(string text, float seconds)
        {
            m_GenericText.text = text;
            m_GenericTimer = seconds;
            m_GenericText.gameObject.SetActive(true);
        }

        public void ShowSpecialInformation(string text, float seconds)
        {
            m_SpecialText.text = text;
            m_SpecialTimer = seconds;
            m_SpecialText.gameObject.SetActive(true);
        }

        public void ToggleInteractionButton(InteractionButtonType type, bool toggle)
        {
            m_InteractiveButton.ToggleInteractionButton(type, toggle);
        }

        public void Wasted()
        {
            UIManager.Instance.ToggleScreen(ScreenType.Wasted, true);
        }

        void Update()
        {
            m_GenericTimer -= Time.deltaTime;
            m_SpecialTimer -= Time.deltaTime;
            m_GenericText.gameObject.SetActive(m_GenericTimer > 0f);
            m_SpecialText.gameObject.SetActive(m_SpecialTimer > 0f);
        }
    }
}
