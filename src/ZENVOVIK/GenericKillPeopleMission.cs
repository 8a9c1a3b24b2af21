/*
 * Finishes the mission after peopleTarget more pedestrians are killed, counted from the
 * killed-people total read on the first working frame, and shows how many remain on each frame.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericKillPeopleMission : GenericMission {

        enum cOwnState {
            saveactualKilledPeople,
            killingPeople,
            finishing
        }

        cOwnState ownState;

        float totalPeopleTarget;

        public int peopleTarget = 1;

        protected override void LoadGenericSpecifics()
        {

        }

        override public void Reset()
        {
            base.Reset();
            totalPeopleTarget = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART + peopleTarget;
            ownState = cOwnState.saveactualKilledPeople;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

            case cOwnState.saveactualKilledPeople:

                // The snapshot is taken here as well as in Reset, so kills made before the working
                // state are not counted.
                totalPeopleTarget = PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART + peopleTarget;

                UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                ownState = cOwnState.killingPeople;

                break;

            case cOwnState.killingPeople:

                // Example: 7 killed at the snapshot with peopleTarget 1 gives a target of 8; the
                // next kill brings this to 0 and moves the state to finishing.
                float peopleLeft = totalPeopleTarget - PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART;

                if (peopleLeft <= 0.0f)
                    peopleLeft = 0.0f;
                if (peopleLeft > 0.0f)
                {
                    UIManager.Instance.Mission.ShowMissionInformation(peopleLeft + " pedestrian left!");
                }
                else
                {
                    ownState = cOwnState.finishing;
                }

                break;

            case cOwnState.finishing:

                ownState = cOwnState.killingPeople;

                Finish();

                break;
            }
        }
    }
}
