/*
 * While a collider tagged Player stays inside this trigger, it refreshes the parent
 * GenericVehicle's pedestrian-near window.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class ImpostorDetectorForPedestrians : MonoBehaviour
	{
		private GenericVehicle parentGenericVehicle;

		void Start()
		{
			parentGenericVehicle = transform.parent.GetComponent<GenericVehicle>();
		}

		void OnTriggerStay (Collider col)
		{
			if(col.tag == "Player")
			{
				parentGenericVehicle.WarnThereIsAPedesitrianNear();
			}
		}
	}
}
