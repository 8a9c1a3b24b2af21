/*
 * Runs a rescue mission in which the player carries pedestrians from the mission spot to a rescue
 * point. Awake records each pedestrian's starting pose, and OnEnable restores those poses.
 * OnEnable also points the player's arrow at this object and shows the remaining count. Mission
 * events drive the loop: picking someone up sends the arrow to the rescue point. A drop either
 * finishes the mission after the last person or sends the arrow back here. Reset zeroes the
 * counter and resets each pedestrian.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ZENVOVIK{
public class RescueMission : GenericMission {

	//--------------------------------
	// Declarações
	//--------------------------------
	[SerializeField]
	private Transform m_RescuePoint;
	[SerializeField]
	private AIPed[] m_RescuePeds;
	private int m_TotalPedsRescued;
	private List<Vector3> m_RescuePedsInitialPositions = new List<Vector3>();
	private List<Quaternion>m_RescuePedsInitialRotations = new List<Quaternion>();
	//--------------------------------
	// Métodos
	//--------------------------------
	private void Awake()
	{
		// Poses are captured only once, so every later enable puts the pedestrians back where they
		// stood when this object first woke.
		for(int i=0;i<m_RescuePeds.Length;i++)
		{
			m_RescuePedsInitialPositions.Add(m_RescuePeds[i].transform.position);
			m_RescuePedsInitialRotations.Add(m_RescuePeds[i].transform.rotation);
		}
	}
	 
	private void OnEnable()
	{
		for(int i=0;i<m_RescuePeds.Length;i++)
		{
			m_RescuePeds[i].gameObject.SetActive(true);
			m_RescuePeds[i].transform.position = m_RescuePedsInitialPositions[i];
			m_RescuePeds[i].transform.rotation = m_RescuePedsInitialRotations[i];
		}
		SetPlayerArrowTarget(transform);

		// Shows the full count at first; for example, 3 pedestrians show 3.
		UIManager.Instance.Mission.SetPedsRemaining(m_RescuePeds.Length);
	}

	private void OnDisable()
	{
		if (Pedestrian.MAIN_PEDESTRIAN != null)
		{
			Pedestrian.MAIN_PEDESTRIAN.SuperHero.DisableArrow();
		}

		// Setting 0 clears the remaining-pedestrians display when the mission is switched off.
		UIManager.Instance.Mission.SetPedsRemaining(0);
	}

	public override void OnEventComplete (MissionEvent missionEvent)
	{
		base.OnEventComplete (missionEvent);
		switch (missionEvent)
		{
			case MissionEvent.PickPed:
				SetPlayerArrowTarget(m_RescuePoint);
				UIManager.Instance.Mission.subMissionPopUp.SetActive(true);
				break;
			case MissionEvent.DropPed:
				m_TotalPedsRescued++;
				// With 3 pedestrians and one drop, the display shows 3 - 1 = 2.
				UIManager.Instance.Mission.SetPedsRemaining(m_RescuePeds.Length - m_TotalPedsRescued);

				// Using >= means any drop at or past the total finishes the mission.
				if (m_TotalPedsRescued >= m_RescuePeds.Length)
				{
					Finish();
					if (Pedestrian.MAIN_PEDESTRIAN != null)
					{
						Pedestrian.MAIN_PEDESTRIAN.SuperHero.DisableArrow();
					}
				}
				else
				{
					if (Pedestrian.MAIN_PEDESTRIAN != null && Pedestrian.MAIN_PEDESTRIAN.GetAlive())
					{
						SetPlayerArrowTarget(transform);
					}
				}
				break;
		}
	}

	private void SetPlayerArrowTarget(Transform target)
	{
		// The arrow target is changed only while the player exists and is alive; otherwise the
		// arrow keeps its old target.
		if (Pedestrian.MAIN_PEDESTRIAN != null && Pedestrian.MAIN_PEDESTRIAN.GetAlive())
		{
			Pedestrian.MAIN_PEDESTRIAN.SuperHero.ArrowTarget = target;
		}
	}

	public override void Reset ()
	{
		base.Reset ();
		m_TotalPedsRescued = 0;

		for(int i=0;i<m_RescuePeds.Length;i++)
		{
			m_RescuePeds[i].Reset();
		}
	}
}
}
