// This file is auto-generated. Order of strings is not guaranteed.

public static class GPGSIds {
	/// <summary>
	/// Every member is a const string, so its value is compiled into each caller, and callers must
	/// be rebuilt when a value changes.
	/// </summary>
	public const string achievement_first_kill = "ACHIEVEMENT_FIRST_KILL_ID";
	public const string achievement_pilot_license_unlocked = "ACHIEVEMENT_PILOT_LICENSE_UNLOCKED_ID";
	public const string achievement_first_weapon_unlocked = "ACHIEVEMENT_FIRST_WEAPON_UNLOCKED_ID";
	public const string achievement_mission_5_finished = "ACHIEVEMENT_MISSION_5_FINISHED_ID";
	public const string achievement_first_rooftop_entry = "ACHIEVEMENT_FIRST_ROOFTOP_ENTRY_ID";
	/// <summary>
	/// Callers reach this ID through its field name, which has an extra segment that the string
	/// value does not have.
	/// </summary>
	public const string achievement_san_andreas_city_gangster_king = "ACHIEVEMENT_CITY_GANGSTER_KING_ID";
	public const string achievement_road_rampage_king = "ACHIEVEMENT_ROAD_RAMPAGE_KING_ID";
	public const string achievement_first_car_blast = "ACHIEVEMENT_FIRST_CAR_BLAST_ID";
	public const string achievement_mission_2_finished = "ACHIEVEMENT_MISSION_2_FINISHED_ID";
	public const string achievement_mission_4_finished = "ACHIEVEMENT_MISSION_4_FINISHED_ID";
	public const string achievement_first_car_steal = "ACHIEVEMENT_FIRST_CAR_STEAL_ID";
	public const string achievement_mission_3_finished = "ACHIEVEMENT_MISSION_3_FINISHED_ID";
	/// <summary>
	/// This is the only leaderboard constant; every other member names an achievement.
	/// </summary>
	public const string leaderboard_cash_earned = "LEADERBOARD_CASH_EARNED_ID";
	public const string achievement_mission_6_finished = "ACHIEVEMENT_MISSION_6_FINISHED_ID";
	public const string achievement_dance_bar_entry = "ACHIEVEMENT_DANCE_BAR_ENTRY_ID";
	public const string achievement_first_bicycle_ride = "ACHIEVEMENT_FIRST_BICYCLE_RIDE_ID";
	/// <summary>
	/// The declaration order does not follow mission numbers, and mission 1 comes last.
	/// </summary>
	public const string achievement_mission_1_finished = "ACHIEVEMENT_MISSION_1_FINISHED_ID";
}
