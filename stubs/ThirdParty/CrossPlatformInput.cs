// Stand-in for Unity Standard Assets CrossPlatformInput (not on this machine): virtual axes and
// buttons set by the touch controls (or the host), and the touch Joystick that drives two axes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private class VirtualButton
        {
            public bool pressed;
            public int downFrame = -1;
            public int upFrame = -1;
        }

        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, VirtualButton> s_Buttons = new Dictionary<string, VirtualButton>();

        // Called by EngineHost.Reset so each run starts with no axis or button held.
        internal static void ResetState()
        {
            s_Axes.Clear();
            s_Buttons.Clear();
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!s_Buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                s_Buttons[name] = button;
            }
            return button;
        }

        public static void SetAxis(string name, float value)
        {
            s_Axes[name] = value;
        }

        public static float GetAxis(string name)
        {
            float value;
            return s_Axes.TryGetValue(name, out value) ? value : 0f;
        }

        // Pressed from now on; GetButtonDown answers true during this frame only.
        public static void SetButtonDown(string name)
        {
            VirtualButton button = Button(name);
            button.pressed = true;
            button.downFrame = Time.frameCount;
        }

        // Released from now on; GetButtonUp answers true during this frame only.
        public static void SetButtonUp(string name)
        {
            VirtualButton button = Button(name);
            button.pressed = false;
            button.upFrame = Time.frameCount;
        }

        public static bool GetButton(string name)
        {
            VirtualButton button;
            return s_Buttons.TryGetValue(name, out button) && button.pressed;
        }

        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            return s_Buttons.TryGetValue(name, out button) && button.downFrame == Time.frameCount;
        }

        public static bool GetButtonUp(string name)
        {
            VirtualButton button;
            return s_Buttons.TryGetValue(name, out button) && button.upFrame == Time.frameCount;
        }
    }

    // Touch stick: the drag from the press point, over MovementRange, gives both axes in -1..1.
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        internal const string HorizontalAxis = "Joystick_Horizontal";
        internal const string VerticalAxis = "Joystick_Vertical";

        private const int MovementRange = 100;
        private Vector2 m_StartPos;

        public void OnPointerDown(PointerEventData data)
        {
            m_StartPos = data.position;
        }

        public void OnDrag(PointerEventData data)
        {
            Vector2 delta = data.position - m_StartPos;
            CrossPlatformInputManager.SetAxis(HorizontalAxis, Mathf.Clamp(delta.x / MovementRange, -1f, 1f));
            CrossPlatformInputManager.SetAxis(VerticalAxis, Mathf.Clamp(delta.y / MovementRange, -1f, 1f));
        }

        public void OnPointerUp(PointerEventData data)
        {
            CrossPlatformInputManager.SetAxis(HorizontalAxis, 0f);
            CrossPlatformInputManager.SetAxis(VerticalAxis, 0f);
        }
    }
}
