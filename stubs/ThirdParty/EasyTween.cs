// Stand-in for the EasyTween UI animation asset (not on this machine): no animation; the open/close
// toggle keeps its state and shows the object when opening, and an opening ends after a short
// duration, when the end callback the scene set (onOpenEnd) is raised.
using UnityEngine;
using UnityEngine.Events;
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
        }
        else
        {
            animationParts.ObjectState = AnimationParts.State.OPEN;
            m_OpenTime = 0f;
            gameObject.SetActive(true);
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
