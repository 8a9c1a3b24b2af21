/*
 * Lists the interaction actions, with None first as the zero default.
 */
using UnityEngine;

public enum InteractionType
{
	None,
	PlantTimerBomb,
	ShowMiddleFinger,
	Slap,
	Punch,
	Dance
}
