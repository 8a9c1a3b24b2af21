/*
 * Declares mission status and mission state enums, whose zero defaults are Start and inactive.
 */
using SolveDor;
using UnityEngine;

public enum MissionStatus
{
	Start,
	Finish,
	Failed
}
public enum MissionState
{
	inactive,
	initialising,
	showingContract,
	readingSummary,
	working,
	finishing,
	paying,
	done,
}
