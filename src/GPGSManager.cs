/*
 * Reports scores and achievements to the platform game service through Unity's Social API, from
 * one persistent GPGSManager held as a singleton. Every call first checks
 * Social.localUser.authenticated. When the user is not signed in, the leaderboard and achievement
 * screens call LogIn instead, and the reporting methods send nothing. The one-off achievements
 * read a PlayerPrefs counter and report 100 percent progress only while it equals the target value
 * exactly. A counter that has already passed the target reports nothing. Results appear only in
 * the debug log.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGSManager : MonoBehaviour
{

    /// <summary>
    /// This field is public, so other code can assign it directly; Instance falls back to
    /// FindObjectOfType only while it is null.
    /// </summary>
    public static GPGSManager _instance;

    public static GPGSManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GPGSManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// The first instance keeps the slot and any later copy destroys its GameObject, matching the
    /// other managers.
    /// </summary>
    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start ()
    {

    }

    void LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Login " + success);
        });
    }

    /// <summary>
    /// When the user is not signed in, nothing is shown and LogIn runs instead, so the screen opens
    /// only on a later call after sign-in.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            LogIn();
        }
    }

    /// <summary>
    /// Same fallback as ShowLeaderboard, but opens the achievements screen.
    /// </summary>
    public void ShowAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        } else
        {
            LogIn();
        }
    }

    /// <summary>
    /// The cast to long truncates toward zero, so 99.9 is reported as 99. Nothing is sent and
    /// nothing is logged when the user is not authenticated.
    /// </summary>
    public void AddToLeaderBorad(float money)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore((long)money, "YOUR_LEADERBOARD_MONEY_COLLECTION_ID",
            (bool success) => {
                if (success)
                {
                    Debug.Log("Update Money Success " + money);
                }
                else
                {
                    Debug.Log("Update Money Fail");
                }
            });
        }
    }

    /// <summary>
    /// Only the exact milestone numbers 10, 20, 30, 40, 50, 60 and 70 report an achievement, each
    /// to its own ID, and any other value, such as 15, does nothing. The checks are separate ifs,
    /// but one number can match at most one of them.
    /// </summary>
    public void MissionComplete(int missionNo)
    {
        if (Social.localUser.authenticated)
        {
            if (missionNo == 10)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_1_ID"
                    , 100.0f, (bool success) =>
                    {
                        Debug.Log("Mission 1 completed " + success);
                    });

            }
            if (missionNo == 20)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_2_ID"
                   , 100.0f, (bool success) =>
                   {
                       Debug.Log("Mission 2 completed " + success);
                   });

            }
            if (missionNo == 30)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_3_ID"
                   , 100.0f, (bool success) =>
                   {
                       Debug.Log("Mission 3 completed " + success);
                   });

            }
            if (missionNo == 40)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_4_ID"
                   , 100.0f, (bool success) =>
                   {
                       Debug.Log("Mission 4 completed " + success);
                   });


            }
            if (missionNo == 50)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_5_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Mission 5 completed " + success);
                  });

            }
            if (missionNo == 60)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_MISSION_6_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Mission 6 completed " + success);
                  });

            }
            // Mission 70 reports the achievement for finishing every mission.
            if (missionNo == 70) //complete all missions
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ALL_MISSIONS_ID"
                 , 100.0f, (bool success) =>
                 {
                     Debug.Log("San Andreas Gangster 2017 King Completed " + success);
                 });

            }
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so nothing is reported until "Kill" has been
    /// stored as exactly 1.
    /// </summary>
    public void KillAchievement()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("Kill") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_KILL_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("First kill completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same single-trigger pattern as KillAchievement, keyed on the "CarSteel" preference being 1.
    /// </summary>
    public void SteelCar()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("CarSteel") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_CAR_STEAL_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("First car steel completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same pattern, keyed on the "CarBlast" preference being 1.
    /// </summary>
    public void CarBlast()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("CarBlast") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_CAR_BLAST_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("First car blast completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same pattern, keyed on the "FlyCopter" preference being 1.
    /// </summary>
    public void FlyCopter()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("FlyCopter") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_COPTER_FLY_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("First copter fly completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same pattern, keyed on the "WeaponUnlocked" preference being 1.
    /// </summary>
    public void WeaponUnlocked()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("WeaponUnlocked") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_WEAPON_UNLOCKED_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Unlock first weapon completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same pattern, keyed on the "EnteredDanceBar" preference being 1.
    /// </summary>
    public void EnteredDanceBar()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("EnteredDanceBar") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_DANCE_BAR_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Entered first dance bar completed " + success);
                  });
            }
        }
    }

    /// <summary>
    /// Same pattern, keyed on the "EnteredRoofTop" preference being 1.
    /// </summary>
    public void EnteredRoofTop()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("EnteredRoofTop") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_FIRST_ROOFTOP_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Entered first rooftop completed " + success);
                  });
            }
        }
    }


    /// <summary>
    /// Unlike the others, this one needs the "RoadRampage" counter to equal 5, so values 1 to 4,
    /// and anything above 5, report nothing.
    /// </summary>
    public void RoadRampage()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("RoadRampage") == 5)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ROAD_RAMPAGE_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("Road Rampage completed succesfully " + success);
                  });
            }
        }
    }



    /// <summary>
    /// Same single-trigger pattern, keyed on the "CycleRide" preference being 1.
    /// </summary>
    public void CycleRide()
    {

        if (Social.localUser.authenticated)
        {
            if (PlayerPrefs.GetInt("CycleRide") == 1)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_CYCLE_RIDE_ID"
                  , 100.0f, (bool success) =>
                  {
                      Debug.Log("First cycle ride completed succesfully " + success);
                  });
            }
        }
    }

}
