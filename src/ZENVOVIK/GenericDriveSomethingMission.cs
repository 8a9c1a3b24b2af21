/*
 * Counts how long the player spends controlling an allowed kind of vehicle during the working
 * state, and finishes the mission once that time passes timeDrivingBeforeFinishing. The base class
 * calls DoWorkingThings on each working frame. The driving state adds up time, then the finishing
 * state waits about four more seconds before calling Finish. Getting out on foot after more than
 * one second of driving fails the mission. The base mission timer keeps running the whole time, so
 * timeDrivingBeforeFinishing plus the four-second wait has to fit inside it, or the base class
 * fails the mission first.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericDriveSomethingMission : GenericMission {

        enum cOwnState {
            driving,
            finishing,
        }

        public bool driveSportsCar;

        public bool weCanUseACar;
        public bool weCanUseABike;
        public bool weCanUseAPlane;
        public bool weCanUseAnHelicopter;

        cOwnState ownState;

        /// <summary>
        /// Seconds added up while in an allowed vehicle; set back to zero whenever the character is
        /// on foot.
        /// </summary>
        float counterDriving = 0;
        public float timeDrivingBeforeFinishing = 60;

        protected bool weNeedAPlane = true;

        /// <summary>
        /// Delay between meeting the driving goal and calling Finish; Reset restores it to 4.
        /// </summary>
        float counterBeforeRealFinish = 4.0f;
        override public void Reset()
        {
            base.Reset();
            counterBeforeRealFinish = 4.0f;
            counterDriving = 0;
            ownState = cOwnState.driving;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

            case cOwnState.driving:

                // Any non-pedestrian character enters this branch; sitting in a vehicle that is
                // not allowed neither adds time nor resets it.
                if (MainManager.MAIN_MANAGER.mainCharacter.controllableType != GenericControllable.cControllableType.pedestrian)
                {
                    bool weCanUseSomething = false;
                    if (weCanUseACar && MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car)
                        weCanUseSomething = true;
                    if (weCanUseABike && MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.motorcycle)
                        weCanUseSomething = true;
                    if (weCanUseAPlane && MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.plane)
                        weCanUseSomething = true;
                    if (weCanUseAnHelicopter && MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.helicopter)
                        weCanUseSomething = true;
                    if (driveSportsCar && MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.sportsCar)
                        weCanUseSomething = true;
                    if (weCanUseSomething)
                    {
                        counterDriving += Time.deltaTime;
                    }
                    else
                    {
                        // Each enabled flag issues its own message in turn, so with several flags
                        // set the messages follow the order of these checks.
                        if (weCanUseACar)
                            UIManager.Instance.Mission.ShowMissionInformation("This is not a car");
                        if (weCanUseABike)
                            UIManager.Instance.Mission.ShowMissionInformation("This is not a bike");
                        if (weCanUseAPlane)
                            UIManager.Instance.Mission.ShowMissionInformation("This is not a plane");
                        if (weCanUseAnHelicopter)
                            UIManager.Instance.Mission.ShowMissionInformation("This is not a helicopted");
                        if (driveSportsCar)
                            UIManager.Instance.Mission.ShowMissionInformation("You need to choose sports car. THIS IS NOT THE CAR.");
                    }
                }
                else
                {
                    // Going on foot after more than one second of allowed driving is a failure; a
                    // shorter stint only restarts the count. Example: driving 0.5 s and then
                    // stepping out sets the counter to 0 and does not fail.
                    if (counterDriving > 1.0f)
                    {
                        Fail();
                    }
                    counterDriving = 0;
                }
                // The comparison is strict: with the default 60, the state changes on the first
                // frame the total goes past 60 s.
                if (counterDriving > timeDrivingBeforeFinishing)
                {
                    ownState = cOwnState.finishing;
                }

                break;

            case cOwnState.finishing:

                // The check comes before the decrement, so Finish runs on the frame after the
                // counter reaches zero or below; Finish puts this counter back to 4 through Reset.
                if (counterBeforeRealFinish <= 0.0f)
                {
                    Finish();
                }
                counterBeforeRealFinish -= Time.deltaTime;

                break;
            }
        }
    }
}
