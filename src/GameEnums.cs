/*
 * Declares enums for gizmo shapes, UI screens, weapons and rewarded-video reasons; apart from
 * GizmoShape, each one starts with None as its zero default.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GizmoShape { Cube, Sphere }

public enum ScreenType
{
	None,
	MiniMap,
	GameUI,
	GunStore,
	DanceBarEntry,
	FadeBG,
	Wasted,
	BuyMedPack,
	InApp,
	PurchaseSuccess,
}

public enum WeaponType
{
	None,
	Rifle,
	Grenade,
	Bazooka
}

public enum RewardedVideoType
{
	None,
	DanceBar,
	MissionOver,
	CashPurchase,
	MedPack
}
