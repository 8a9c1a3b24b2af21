// Stand-in for the EasyTween UI animation asset (not on this machine): no animation; the open/close
// toggle keeps its state. An opening shows the object with its own Graphic (where it has one) at
// alpha 1 and ends after a short duration, when the end callback the scene set (onOpenEnd) is
// raised; a closing ends at once with the object out of view: hidden, its Graphic at alpha 0.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UITween;

public class EasyTween : MonoBehaviour
{
    public AnimationParts animationParts = new AnimationParts();
    public UnityEvent onOpenEnd = new UnityEvent();

    private const float Duration = 1f;

    private float m_OpenTime = -1f;

    public void OpenCloseObjectAnimation()
    {
        if (animationParts.ObjectState == AnimationParts.State.OPEN)
        {
            animationParts.ObjectState = AnimationParts.State.CLOSE;
            m_OpenTime = -1f;
            SetAlpha(0f);
            gameObject.SetActive(false);
        }
        else
        {
            animationParts.ObjectState = AnimationParts.State.OPEN;
            m_OpenTime = 0f;
            SetAlpha(1f);
            gameObject.SetActive(true);
        }
    }

    private void SetAlpha(float alpha)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }

    void Update()
    {
        if (m_OpenTime < 0f)
        {
            return;
        }
        m_OpenTime += Time.deltaTime;
        if (m_OpenTime >= Duration)
        {
            m_OpenTime = -1f;
            onOpenEnd.Invoke();
        }
    }
}

namespace UITween
{
    public class AnimationParts
    {
        public enum State
        {
            OPEN,
            CLOSE
        }

        public State ObjectState = State.CLOSE;
        public PositionPropetiesAnim PositionPropetiesAnim = new PositionPropetiesAnim();
    }

    public class PositionPropetiesAnim
    {
        public Vector3 StartPos;
    }
}
