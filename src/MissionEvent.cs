/*
 * Lists the mission events for picking up and dropping peds, with None as the default.
 */
using UnityEngine;

public enum MissionEvent
{
	None,
	PickPed,
	DropPed
}
