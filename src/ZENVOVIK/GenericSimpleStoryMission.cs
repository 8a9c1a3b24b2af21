/*
 * A story mission that calls Finish on its first working frame, so it completes as soon as it
 * starts.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericSimpleStoryMission : GenericMission {

        protected override void LoadGenericSpecifics()
        {

        }

        override protected void DoWorkingThings()
        {
            Finish();
        }
    }
}
