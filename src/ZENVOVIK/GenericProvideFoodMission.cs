/*
 * Delivery mission: the player gets into one specific vehicle, drives it to FoodProvidingPlace and
 * then steps out. The destination is shown only while the player controls that vehicle, and the
 * vehicle's indicator is forced on whenever the player is not in it. Start records the vehicle's
 * pose and Reset puts the vehicle back there, so each attempt starts from the same spot unless
 * getVehicleLastPositionOnReseting is set. Leaving the vehicle near the destination moves to
 * finishing, which calls Finish on the next working frame.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericProvideFoodMission : GenericMission {

        enum cOwnState {
            enableVehicle,
            driveVehicleFar,
            leaveTheCar,
            runFromTheCar,
            finishing,
        }

        cOwnState ownState;

        public GenericVehicle vehicleToStole;
        public GameObject FoodProvidingPlace;

        Vector3 vehicleBasePosition = Vector3.zero;
        Quaternion vehicleBaseRotation = Quaternion.identity;
        /// <summary>
        /// When set, Reset first takes the vehicle's current pose as the new base, so the vehicle
        /// stays where it was left.
        /// </summary>
        public bool getVehicleLastPositionOnReseting;

        protected override void LoadGenericSpecifics()
        {
            FoodProvidingPlace.SetActive(false);
            vehicleToStole.IndicatorForcedToDisable = true;
            vehicleBasePosition = vehicleToStole.transform.position;
            vehicleBaseRotation = vehicleToStole.transform.rotation;
        }

        override public void Reset()
        {
            base.Reset();
            FoodProvidingPlace.SetActive(false);
            if (getVehicleLastPositionOnReseting)
            {
                vehicleBasePosition = vehicleToStole.transform.position;
                vehicleBaseRotation = vehicleToStole.transform.rotation;
            }
            // Moves the vehicle to the base pose even right after getVehicleLastPositionOnReseting
            // has recorded it, which then leaves the vehicle in place.
            vehicleToStole.transform.position = vehicleBasePosition;
            vehicleToStole.transform.rotation = vehicleBaseRotation;
            ownState = cOwnState.enableVehicle;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

            case cOwnState.enableVehicle:

                // Runs for one frame: it activates the vehicle and switches its indicator from
                // forced off to forced on, then waits for the drive.
                vehicleToStole.gameObject.SetActive(true);
                vehicleToStole.IndicatorForcedToDisable = false;
                vehicleToStole.IndicatorForcedToEnable = true;

                UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                ownState = cOwnState.driveVehicleFar;

                break;

            case cOwnState.driveVehicleFar:

                Vector3 missionPosition = FoodProvidingPlace.transform.position;
                missionPosition.y = 0.0f;

                Vector3 playerPosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                playerPosition.y = 0.0f;

                // Horizontal distance only. Example: the destination at (100, 5, 0) and the player
                // at (94, 0, 8) give √(36 + 64) = 10, which is not above 10, so the state moves to
                // leaveTheCar.
                float distance = Vector3.Distance(missionPosition, playerPosition);

                // The player counts as being in the vehicle only when the controlled character is
                // that vehicle's own GameObject.
                if(MainManager.MAIN_MANAGER.mainCharacter.gameObject == vehicleToStole.gameObject){

                    vehicleToStole.IndicatorForcedToEnable = false;

                    FoodProvidingPlace.SetActive(true);

                    if (distance > 10.0f)
                    {
                        UIManager.Instance.Mission.ShowMissionInformation((int)distance + " m");
                    }
                    else
                    {
                    	FoodProvidingPlace.SetActive(false);
                        ownState = cOwnState.leaveTheCar;
                    }
                }
                else{

                    // Out of the vehicle, the indicator points back to it and the destination is
                    // hidden; the message depends on whether the player is in some other car.
                    vehicleToStole.IndicatorForcedToEnable = true;

                    FoodProvidingPlace.SetActive(false);

                     if ( MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car )
                        UIManager.Instance.Mission.ShowMissionInformation("This is not the vehicle");
                     else
                        UIManager.Instance.Mission.ShowMissionInformation("Find the vehicle");
                }

                break;

            case cOwnState.leaveTheCar:

                // Finishing needs the player to be out of the vehicle; until then a prompt is
                // shown on each frame.
                if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != vehicleToStole.gameObject)
                {
                     vehicleToStole.IndicatorForcedToDisable = true;
                    vehicleToStole.IndicatorForcedToEnable = false;
                    	ownState = cOwnState.finishing;
                }
                else
                {
                    InputManager.INPUT_MANAGER.ShowGenericInformation("LEAVE THE VEHICLE!", 1.0f);
                    UIManager.Instance.Mission.ShowMissionInformation("Leave the vehicle!");
                }

                break;

            case cOwnState.finishing:

                // Finish calls Reset, which hides the destination and returns the vehicle to its
                // base pose.
                Finish();

                break;
            }
        }
    }
}
