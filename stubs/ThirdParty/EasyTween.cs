// Stand-in for the EasyTween UI animation asset (not on this machine): no animation, the open/close
// toggle keeps its state and shows the object when opening.
using UnityEngine;
using UITween;

public class EasyTween : MonoBehaviour
{
    public AnimationParts animationParts = new AnimationParts();

    public void OpenCloseObjectAnimation()
    {
        if (animationParts.ObjectState == AnimationParts.State.OPEN)
        {
            animationParts.ObjectState = AnimationParts.State.CLOSE;
        }
        else
        {
            animationParts.ObjectState = AnimationParts.State.OPEN;
            gameObject.SetActive(true);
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
