/*
 * Finishes the mission once the saved total cash has grown by cashTarget since the working state
 * began, and shows the amount still missing on each frame. The first working frame takes a
 * snapshot of the current total and sets the target. Later frames compare the live total against
 * that target and repeat a hint about watching a video for cash.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericGetCashMission : GenericMission {

        enum cOwnState {
            saveActualCash,
            takingMoreCash,
            finishing
        }

        cOwnState ownState;

        float actualCash;
        float totalCashTarget;

        public int cashTarget = 2500;

        float counterBeforeShowAMessageAboutVideos;

        protected override void LoadGenericSpecifics()
        {

        }

        override public void Reset()
        {
            base.Reset();
            // Reset can run before ConfigSaver exists, so the snapshot is taken again on the first
            // working frame.
            if (ConfigSaver.CONFIG_SAVER != null)
                actualCash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
            totalCashTarget = actualCash + cashTarget;
            counterBeforeShowAMessageAboutVideos = 0f;
            ownState = cOwnState.saveActualCash;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

            case cOwnState.saveActualCash:

                actualCash = ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
                totalCashTarget = actualCash + cashTarget;
                // The video hint first appears 30 s into this stage and then every 40 s.
                counterBeforeShowAMessageAboutVideos = 30f;

                UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                ownState = cOwnState.takingMoreCash;

                break;

            case cOwnState.takingMoreCash:

                if (counterBeforeShowAMessageAboutVideos <= 0f)
                {
                    InputManager.INPUT_MANAGER.ShowSpecialInformation("YOU ALSO CAN GO TO\nOPTIONS AND SEE A VIDEO\nTO GET MORE CASH", 4f);
                    counterBeforeShowAMessageAboutVideos = 40f;
                }
                counterBeforeShowAMessageAboutVideos -= Time.deltaTime;

                // Example: starting at 1000 with the default 2500 gives a target of 3500; at 3200
                // the panel reads 300$ left!, and at 3500 or more the state moves to finishing.
                float cashLeft = totalCashTarget - ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;

                if (cashLeft <= 0.0f)
                    cashLeft = 0.0f;
                if (cashLeft > 0.0f)
                {
                    UIManager.Instance.Mission.ShowMissionInformation(cashLeft + "$ left!");
                }
                else
                {
                    ownState = cOwnState.finishing;
                }

                break;

                case cOwnState.finishing:

                ownState = cOwnState.takingMoreCash;

                Finish();

                break;
            }
        }
    }
}
