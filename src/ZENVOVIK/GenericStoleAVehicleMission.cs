/*
 * Theft mission: the player gets into one specific vehicle, drives it more than 600 units from
 * where it was parked, leaves it, and runs more than 100 units from where they got out. Start
 * records the parked pose. Reset hides the vehicle and puts it back there, and the first working
 * frame shows it and forces its indicator on. After the run, the vehicle is hidden again and
 * Finish follows on the next working frame. Each stage repeats its prompt on every frame until its
 * condition holds, all within the base mission timer.
 */
using UnityEngine;

namespace ZENVOVIK {
    public class GenericStoleAVehicleMission : GenericMission {

        enum cOwnState {
            enableVehicle,
            driveVehicleFar,
            leaveTheCar,
            runFromTheCar,
            finishing,
        }

        cOwnState ownState;

        public GenericVehicle vehicleToStole;

        Vector3 vehicleBasePosition = Vector3.zero;
        Quaternion vehicleBaseRotation = Quaternion.identity;

        /// <summary>
        /// Where the player stood on the first frame they were found out of the vehicle; the run
        /// distance is measured from here.
        /// </summary>
        Vector3 vehicleLeavePosition = Vector3.zero;

        protected override void LoadGenericSpecifics()
        {
            vehicleToStole.IndicatorForcedToDisable = true;
            vehicleBasePosition = vehicleToStole.transform.position;
            vehicleBaseRotation = vehicleToStole.transform.rotation;
        }

        override public void Reset()
        {
			base.Reset();
			// The vehicle stays hidden until the working state begins, so it cannot be taken
			// early.
			vehicleToStole.gameObject.SetActive (false);
            vehicleToStole.transform.position = vehicleBasePosition;
            vehicleToStole.transform.rotation = vehicleBaseRotation;
            ownState = cOwnState.enableVehicle;
        }

        override protected void DoWorkingThings()
        {
            switch (ownState) {

            case cOwnState.enableVehicle:

                vehicleToStole.gameObject.SetActive(true);
                vehicleToStole.IndicatorForcedToDisable = false;
                vehicleToStole.IndicatorForcedToEnable = true;

                UIManager.Instance.Mission.PlayMissionInfoAnimation(false);
                ownState = cOwnState.driveVehicleFar;

                break;

            case cOwnState.driveVehicleFar:
            
                if(MainManager.MAIN_MANAGER.mainCharacter.gameObject == vehicleToStole.gameObject){

                    // Distance is measured in 3D from the parked position, not from where the
                    // player got in.
                    float distance = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, vehicleBasePosition);

                    if (distance > 600.0f)
                    {
                        ownState = cOwnState.leaveTheCar;
                    }
                    else
                    {
                        UIManager.Instance.Mission.ShowMissionInformation((int)distance + " m");
                    }
                }
                else{

                     // Not in the target vehicle: the message differs depending on whether the
                     // player is in some other car.
                     if ( MainManager.MAIN_MANAGER.mainCharacter.controllableType == GenericControllable.cControllableType.car )
                        UIManager.Instance.Mission.ShowMissionInformation("This is not the vehicle!");
                     else
                        UIManager.Instance.Mission.ShowMissionInformation("Find the vehicle!");
                }

                break;

            case cOwnState.leaveTheCar:

                if (MainManager.MAIN_MANAGER.mainCharacter.gameObject != vehicleToStole.gameObject)
                {
                    vehicleLeavePosition = MainManager.MAIN_MANAGER.mainCharacter.transform.position;
                    ownState = cOwnState.runFromTheCar;
                }
                else
                {
                    InputManager.INPUT_MANAGER.ShowGenericInformation("LEAVE THE VEHICLE!", 1.0f);
                    UIManager.Instance.Mission.ShowMissionInformation("Leave the vehicle!");
                }

                break;

            case cOwnState.runFromTheCar:

                float distanceLeaving = Vector3.Distance(MainManager.MAIN_MANAGER.mainCharacter.transform.position, vehicleLeavePosition);

                // Example: leaving the vehicle at (0, 0, 0) and reaching (80, 0, 70) gives about
                // 106.3, which is above 100, so the vehicle is hidden and the state moves to
                // finishing.
                if (distanceLeaving > 100.0f)
                {
                    vehicleToStole.IndicatorForcedToDisable = true;
                    vehicleToStole.IndicatorForcedToEnable = false;
                    vehicleToStole.gameObject.SetActive(false);
                    ownState = cOwnState.finishing;
                }
                else
                {
                    InputManager.INPUT_MANAGER.ShowGenericInformation("RUN FROM THE VEHICLE!", 1.0f);
                    UIManager.Instance.Mission.ShowMissionInformation("Run from the vehicle!");
                }

                break;

            case cOwnState.finishing:

                // Finish calls Reset, which hides the vehicle and returns it to its parked pose.
                Finish();

                break;
            }
        }
    }
}
