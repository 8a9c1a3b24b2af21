/*
 * Turns a pedestrian copy into a passive prop held in the crocodile's jaws. It snaps to its
 * parent's origin, and every frame it forces the Swim_Crawl animation and switches off the
 * collider, navigation, pedestrian logic, mouse look and physics.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class EatablePedestrian : MonoBehaviour {
		
		private Transform PedBase;
		private Animator mainAnimator;
		
		private void Start () {
			PedBase = BasicFunctions.GetTransformInChildsByName(transform, "PedBase");
			mainAnimator = PedBase.GetComponent<Animator>();
			
			// Resetting the local transform makes the copy sit exactly on its parent.
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			
			DisableThings();
		}
		
		private void DisableThings(){
			gameObject.GetComponent<Collider>().enabled = false;
			gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			gameObject.GetComponent<Pedestrian>().enabled = false;
			gameObject.GetComponent<SmoothMouseLook>().enabled = false;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
		
		private void Update(){
			mainAnimator.CrossFade("Swim_Crawl", 0);
			DisableThings();
		}
	}
}
