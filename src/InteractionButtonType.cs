/*
 * Lists the interaction button kinds, with None first as the zero default.
 */
using UnityEngine;

public enum InteractionButtonType
{
	None,
	People,
	Vehicle,
	Building,
	GunStore,
	Restaurant,
	DanceBar,
	Blast,
	FastTravel,
}
