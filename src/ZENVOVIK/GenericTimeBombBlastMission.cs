/*
 * Runs a bomb-blast assassination mission as two state machines that advance together on every
 * working tick. EnemyUpdate handles the marked enemies and bystanders: it spawns them at their
 * base positions, fails the mission if any bystander dies, keeps the enemy-count message current,
 * and hides the enemies once none are alive. The switch in DoWorkingThings shows the blast object
 * and waits for it to become inactive. It then waits m_MissionFinishTime seconds before finishing,
 * or fails if the player dies. The blast sequence never checks the enemy count.
 */
using UnityEngine;

namespace ZENVOVIK{
public class GenericTimeBombBlastMission : GenericAssassinMission {

	//--------------------------------
	// Declaracões
	//--------------------------------
	enum MissionState{ 
		Start,
		OnMission,
		Finish,
	}
	[SerializeField]
	private GenericControllable m_BlastObj;
	private MissionState m_MissionState;
	private float m_CurrentTimer;
	private float m_MissionFinishTime = 3f;
	//--------------------------------
	// Métodos
	//--------------------------------
	public override void Reset () {
		base.Reset ();
		m_MissionState = MissionState.Start;
		// Hiding the blast object here means only the Start case of the next run makes it visible
		// again.
		m_BlastObj.gameObject.SetActive (false);
		m_CurrentTimer = 0;
	}

	protected override void DoWorkingThings(){
		EnemyUpdate ();
		switch (m_MissionState) {
		case MissionState.Start:
			m_BlastObj.gameObject.SetActive (true);
			m_MissionState = MissionState.OnMission;

			break;
		case MissionState.OnMission:
			// Nothing in this class deactivates the blast object. The mission moves on once its
			// object has become inactive.
			if(!m_BlastObj.gameObject.activeSelf){
				m_MissionState = MissionState.Finish;
			}
			break;
		case MissionState.Finish:
			if(!Pedestrian.MAIN_PEDESTRIAN.GetAlive()){
				Fail ();
			}

			else if(m_CurrentTimer >= m_MissionFinishTime){
				// The timer only grows while the player is alive. With the default of 3, Finish
				// runs on the first tick after about 3 seconds of accumulated deltaTime.
				Finish ();
			}

			else{
				m_CurrentTimer += Time.deltaTime;
			}
			break;
		}
	}

	void EnemyUpdate(){
		switch (ownState) {
		case cOwnState.putEnemies:
			for (int i = 0; i < enemyList.Count; i++) {
				enemyList [i].gameObject.SetActive (true);
				enemyList [i].IndicatorForcedToDisable = false;
				// Positions are matched by index, so each base-position list needs at least as
				// many entries as its enemy or crowd list.
				enemyList [i].Resurrect (enemyListBasePosition [i]);
				enemyList [i].TurnToKillingState ();
				enemyList [i].icon.SetActive (true);
			}
			for (int i = 0; i < crowdList.Count; i++) {
				crowdList [i].gameObject.SetActive (true);
				crowdList [i].Resurrect (crowdListBasePosition [i]);
			}

			if (enemyList.Count > 0) {
				UIManager.Instance.Mission.PlayMissionInfoAnimation (false);
			}
			ownState = cOwnState.lookForEnabledEnemies;
			break;
		case cOwnState.lookForEnabledEnemies:
			int amountOfEnemy = 0;
			// This runs on every tick, so any dead bystander fails the mission at any point while
			// enemies remain.
			for (int i = 0; i < crowdList.Count; i++) {
				if (!crowdList [i].GetAlive ()) {
					Fail ();
					return;
				}
			}
			for (int i = 0; i < enemyList.Count; i++) {
				enemyList [i].TurnToKillingState ();
				// Dead enemies get their indicator forced off, and living ones get it back.
				enemyList [i].IndicatorForcedToDisable = !enemyList[i].GetAlive();
				if (enemyList [i].gameObject.activeSelf && enemyList[i].GetAlive()) {
					amountOfEnemy++;
				}
			}
			// For example, three living enemies show "3" followed by the multiple-enemy text, and
			// one shows the single-enemy text.
			if (amountOfEnemy == 0) {
				ownState = cOwnState.finishing;
			}
			else if (amountOfEnemy > 1) {
					Debug.Log (" --- a ---");
					UIManager.Instance.Mission.ShowMissionInformation (amountOfEnemy + informationTextForMultipleEnemy);
				}
				else {
					Debug.Log (" --- b ---");
					UIManager.Instance.Mission.ShowMissionInformation (informationTextForOneEnemy);
				}
			break;
		case cOwnState.finishing:
			// The finishing state hides the enemies and their icons again on every tick.
			for (int i = 0; i < enemyList.Count; i++) {
				enemyList [i].gameObject.SetActive (false);
				enemyList [i].icon.SetActive (false);
			}
			break;
		}



	}

}
}
