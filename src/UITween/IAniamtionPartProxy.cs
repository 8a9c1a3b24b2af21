/*
 * Interface for animated UI parts: it asks whether the part is open, changes its status, and gets
 * or sets the animation duration.
 */
using UnityEngine;

namespace UITween{
	public interface IAniamtionPartProxy
	{
		bool IsObjectOpened ();
		void ChangeStatus ();
		void SetAniamtioDuration (float duration);
		float GetAnimationDuration ();
	}
}
