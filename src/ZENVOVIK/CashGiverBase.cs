/*
 * Pays the player a random cash amount when the main character walks into this trigger on foot,
 * then deactivates the parent CashGiver so it can't be collected again while inactive.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class CashGiverBase : MonoBehaviour {
		private CashGiver cashGiver;
		
		private void Start () {
			cashGiver = transform.parent.gameObject.GetComponent<CashGiver>();
		}
		
		private void OnTriggerEnter(Collider col) {
			if(MainManager.MAIN_MANAGER && MissionManager.MISSION_MANAGER){
				if(col.gameObject == MainManager.MAIN_MANAGER.mainCharacter.gameObject){
					if(MainManager.MAIN_MANAGER.mainCharacter.GetComponent<GenericControllable>().controllableType == GenericControllable.cControllableType.pedestrian){
						MissionManager.MISSION_MANAGER.PlayGetMoneySoundSound();
						cashGiver.gameObject.SetActive(false);
						
						int cash=0;
						// Range(0, 100) gives 0 to 99, so the odds are 40% for 100, 30% for 200,
						// 20% for 300 and 10% for 500; for example r = 75 gives 300.
						int r=UnityEngine.Random.Range(0, 100);
						if(r < 40){
							cash = 100;
						}else if(r < 70){
							cash = 200;
						}else if(r < 90){
							cash = 300;
						}else{
							cash = 500;
						}
						
						MainManager.MAIN_MANAGER.AddNewCash(cash);
					}
				}
			}
		}
	}
}
