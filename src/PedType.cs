/*
 * Lists the ped categories: None is the zero default, and Rescue is the only other member.
 */
using UnityEngine;
using UnityEngine.AI;

public enum PedType
{
	None,
	Rescue,
}
