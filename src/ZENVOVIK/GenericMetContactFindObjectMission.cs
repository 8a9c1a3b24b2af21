/*
 * Shows a contact object and gives the player 120 seconds to come within 6 units of it or to reach
 * its trigger; the mission then finishes, and running out of time fails it. LoadGenericSpecifics
 * and Reset hide the object. The first working frame shows it and registers its minimap marker.
 * ContactTriggerReached lets an outside trigger end the search early.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericMetContactFindObjectMission : GenericMission {

        enum cOwnState {
            enablingObjects,
            finding,
            finishing,
        }

        public GenericObject contactOrMoneyObject;

        cOwnState ownState;

        float counterBeforeRealFinish;

        /// <summary>
        /// Seconds left to reach the contact; shown as a whole number and counted down on each
        /// frame of the finding state.
        /// </summary>
        float counterFinding = 120;

        /// <summary>
        /// Cleared after the first registration and never set again by Reset, so the minimap marker
        /// is added once per component.
        /// </summary>
        bool loadIndicators = true;

        protected override void LoadGenericSpecifics()
        {
            contactOrMoneyObject.gameObject.SetActive(false);
        }

        public override void ContactTriggerReached()
        {
            // Ignored outside the finding state, so an early or repeated trigger cannot skip
            // showing the object.
            if (ownState == cOwnState.finding)
            {
                ownState = cOwnState.finishing;
            }
        }

        override public void Reset()
        {
            base.Reset();
            counterBeforeRealFinish = 0;
            counterFinding = 120;
            contactOrMoneyObject.gameObject.SetActive(false);
            ownState = cOwnState.enablingObjects;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

                    case cOwnState.enablingObjects:
                    
                        if (loadIndicators && MiniMapManager.MINIMAP_MANAGER)
                        {
                            loadIndicators = false;
                            MiniMapManager.MINIMAP_MANAGER.AddSpecialPlayerIndicator(contactOrMoneyObject);
                        }

                        contactOrMoneyObject.gameObject.SetActive(true);

                        UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                        ownState = cOwnState.finding;

                    break;

                    case cOwnState.finding:

                            if (counterFinding <= 0f) {

                                InputManager.INPUT_MANAGER.ShowGenericInformation("THE CONTACT HAS GONE!", 2.0f);
                                Fail();
                            } else {

                                UIManager.Instance.Mission.ShowMissionInformation("YOU HAVE " + (int)counterFinding + " SECONDS LEFT!");

                            	float distance = Vector3.Distance(contactOrMoneyObject.transform.position, MainManager.MAIN_MANAGER.mainCharacter.transform.position);

                                // Distance is measured in full 3D, so a height difference counts
                                // toward the 6-unit radius.
                                if (distance < 6.0f)
                                {
                                    ownState = cOwnState.finishing;
                                }
                            }
                            counterFinding -= Time.deltaTime;

                    break;

                    case cOwnState.finishing:

                                // counterBeforeRealFinish is 0 after Reset, so Finish runs on the
                                // first frame of the finishing state.
                                if (counterBeforeRealFinish <= 0f) {
                                    contactOrMoneyObject.IndicatorForcedToDisable = true;
                                    Finish();
                                }
                                counterBeforeRealFinish -= Time.deltaTime;

                    break;
            }
        }
    }
}
