/*
 * Shows the rider model under PedBase only while this object's GenericCar is the main character,
 * and forces its animator into Idle-b every frame.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class MotorCycle : MonoBehaviour
	{
		private Transform PedBase;
		private Animator mainAnimator;
		private GenericCar genericCar;

		void Start()
		{
			PedBase = BasicFunctions.GetTransformInChildsByName (transform, "PedBase");

			if(PedBase)
			{
				mainAnimator = PedBase.GetComponent<Animator>();
				genericCar = gameObject.GetComponent<GenericCar>();
				
				// The rider's child rigidbodies are turned off, so they stay still while the model
				// rides along.
				BasicFunctions.DesactivateChildsRigidBody (PedBase.transform);
			}
			else
			{
				// Without PedBase the component turns itself off and Update never runs.
				enabled = false;
			}
		}

		void Update()
		{
			if(MainManager.MAIN_MANAGER && MainManager.MAIN_MANAGER.mainCharacter && PedBase)
			{
				PedBase.gameObject.SetActive (MainManager.MAIN_MANAGER.mainCharacter == genericCar);

				mainAnimator.CrossFade("Idle-b", 0);
			}
		}
	}
}
