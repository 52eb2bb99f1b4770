/*
 * Holds analytics event names as string constants. The class is abstract and declares nothing
 * else, so the names are read through the type name and no instance is ever created.
 */
using UnityEngine;

public abstract class AnalyticsEvent
{
    /// <summary>
    /// Events for starting a run, either a fresh game or a restart from the start position.
    /// </summary>
    public const string NEW_GAME = "new_game";
    public const string RESTART_FROM_START_POSITION = "restart_from_start_position";

    /// <summary>
    /// Sector progress names begin at sector 2 only.
    /// </summary>
    public const string SECTOR_2_REACHED = "sector_2_reached";
    public const string SECTOR_3_REACHED = "sector_3_reached";

    /// <summary>
    /// Mission 0 has only a finish event. Missions 1 to 3 each have a start and a finish, and
    /// mission 3 adds four section checkpoints in between.
    /// </summary>
    public const string FINISH_MISSION_0 = "finish_mission_0";
    public const string START_MISSION_1 = "start_mission_1";
    public const string FINISH_MISSION_1 = "finish_mission_1";
    public const string START_MISSION_2 = "start_mission_2";
    public const string FINISH_MISSION_2 = "finish_mission_2";
    public const string START_MISSION_3 = "start_mission_3";
    public const string MISSION_3_SEC_1 = "mission_3_sec_1";
    public const string MISSION_3_SEC_2 = "mission_3_sec_2";
    public const string MISSION_3_SEC_3 = "mission_3_sec_3";
    public const string MISSION_3_SEC_4 = "mission_3_sec_4";
    public const string FINISH_MISSION_3 = "finish_mission_3";

    public const string SECRET_1 = "secret_1";
    public const string SECRET_2 = "secret_2";

    /// <summary>
    /// Save and load actions, with loading either from the mission start or from the last save.
    /// </summary>
    public const string SAVE_BUTTON = "save_button";

    public const string LOAD_START_MISSION = "load_start_mission";
    public const string LOAD_LAST_SAVE = "load_last_save";

    /// <summary>
    /// Names for services and pickups, each kept as its own event.
    /// </summary>
    public const string REFILL = "refill";
    public const string REPAIR = "repair";
    public const string HEALTH_IN_HOSPITAL = "health_in_hospital";
    public const string SMALL_AID_KIT = "small_aid_kit";
    public const string BIG_AID_KIT = "big_aid_kit";
    public const string RIFLE = "rifle";
    public const string RIFLE_AMMO = "rifle_ammo";
    public const string GRENADE_AMMO = "grenade_ammo";

    /// <summary>
    /// Menu and end-of-game actions.
    /// </summary>
    public const string DELIVER = "deliver";
    public const string MORE_GAMES = "more_games";
    public const string RATE_GAME = "rate_game";
    public const string CONTINUE = "continue";
}
