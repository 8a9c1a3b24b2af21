/*
 * Holds the scene's missions, schedules them one after another, and owns the shared mission and
 * movement sounds. Start registers the static instance, gathers missions from direct children,
 * starts the delayed enabling coroutine, looks up audio sources by child name, and reads the saved
 * mission progress. The coroutine picks the next mission in child order, or a random one once
 * progress passes the end. It then shows a countdown and triggers the start through the UI. The
 * remaining methods forward queries and commands to actualEnabledMission, which is null while no
 * mission is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager MISSION_MANAGER = null;
        public GameObject GenericMiniMapIndicatorPrefab = null;
        public Camera MiniMapCamera;

        [HideInInspector]
        public GenericMission actualEnabledMission = null;

        /// <summary>
        /// Filled in child order by LoadMissions, so entry k is mission number k+1 in the saved
        /// progress.
        /// </summary>
        List<GenericMission> missionList = new List<GenericMission>();

        AudioSource MissionStarted;
        AudioSource MissionCompleted;
        AudioSource GetMoneySound;
        AudioSource SwimSound;
        AudioSource JetpackSound;

        [HideInInspector]
        public bool isMissionActive = false;
        [HideInInspector]
        public int currentMission;

        void Start()
        {
            MISSION_MANAGER = this;

            // The config must be loaded before missions or progress are read.
            ConfigSaver.LoadIfNotExists();

            LoadMissions();

            // The coroutine waits two seconds before choosing, so the sound lookups and
            // currentMission below are set before it picks a mission.
            EnableNextMission();

            //clips
            MissionStarted = BasicFunctions.GetTransformInChildsByName(this.transform, "MissionStarted").gameObject.GetComponent<AudioSource>();
            MissionCompleted = BasicFunctions.GetTransformInChildsByName(this.transform, "MissionCompleted").gameObject.GetComponent<AudioSource>();
            GetMoneySound = BasicFunctions.GetTransformInChildsByName(this.transform, "GetMoneySound").gameObject.GetComponent<AudioSource>();
            SwimSound = BasicFunctions.GetTransformInChildsByName(this.transform, "SwimSound").gameObject.GetComponent<AudioSource>();
            JetpackSound = BasicFunctions.GetTransformInChildsByName(this.transform, "JetpackSound").gameObject.GetComponent<AudioSource>();

            currentMission = PlayerManager.Instance.playerData.currentMission;
        }

        void LoadMissions()
        {
            // Iterating a Transform visits only its direct children, so missions nested deeper are
            // not collected.
            foreach (Transform t in this.transform)
            {
                if (t.GetComponent<GenericMission>())
                {
                    missionList.Add(t.GetComponent<GenericMission>());
                }
            }
        }

        public void EnableNextMission()
        {
            StartCoroutine(WaitAndEnableMission(2.0f));
        }

        IEnumerator WaitAndEnableMission(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // Integer overload of Random.Range: a whole number of seconds from 30 to 59.
            float enableTime = Random.Range(30, 60);

            // Past the last mission, the all-completed flag is saved only once and a random
            // mission is chosen. Progress stores its one-based number, so index 4 is saved as 5.
            if(currentMission >= missionList.Count)
            {
                if (!PlayerManager.Instance.playerData.allMissionsCompleted)
                {
                    PlayerManager.Instance.playerData.allMissionsCompleted = true;
                    PlayerManager.Instance.SaveData();
                }

                int randMission = Random.Range(0, missionList.Count);

                actualEnabledMission = missionList[randMission];

                PlayerManager.Instance.playerData.currentMission = randMission + 1;
            }
            else
            {
                currentMission++;

                actualEnabledMission = missionList[currentMission - 1];
            }

            if (actualEnabledMission != null)
            {
                actualEnabledMission.missionState = MissionState.inactive;

                UIManager.Instance.Mission.PlayInfoAnimation();

                // Counts down by frame time and shows the whole seconds left. A start of 45
                // therefore reads 44 after the first frame, and 0 during the last second.
                while (enableTime > 0)
                {
                    enableTime -= Time.deltaTime;

                    UIManager.Instance.Mission.ShowMissionInformation("Your next mission starts in " + (int)enableTime + " seconds");

                    yield return null;
                }

                UIManager.Instance.Mission.PlayInfoAnimation();
                // The UI start handler is what launches the mission once the countdown ends.
                UIManager.Instance.Mission.OnStartMissionClick();
            }          
        }

        public void PlayMissionStartedSound()
        {
            // Calling Stop before Play restarts the clip from the beginning, even if it is already
            // playing.
            if (MissionStarted)
            {
                MissionStarted.Stop();
                MissionStarted.Play();
            }
        }

        public void PlayMissionCompletedSound()
        {
            if (MissionCompleted)
            {
                MissionCompleted.Stop();
                MissionCompleted.Play();
            }
        }

        public void PlayGetMoneySoundSound()
        {
            if (GetMoneySound)
            {
                GetMoneySound.Stop();
                GetMoneySound.Play();
            }
        }

        public void PlayJetpackSound(bool jetpackup, bool play)
        {
            if (JetpackSound)
            {
                if (play)
                {
                    // Pitch is 2 while rising and 1 otherwise. Play is skipped if the sound is
                    // already playing, so a pitch change alters the running loop without
                    // restarting it.
                    if (jetpackup)
                    {
                        JetpackSound.pitch = 2.0f;
                        if (!JetpackSound.isPlaying) JetpackSound.Play();
                    }
                    else
                    {
                        JetpackSound.pitch = 1.0f;
                        if (!JetpackSound.isPlaying) JetpackSound.Play();
                    }
                }
                else
                {
                    JetpackSound.Stop();
                }
            }
        }

        public void PlaySwimSound(bool play)
        {
            if (SwimSound)
            {
                if (play)
                {
                    if (!SwimSound.isPlaying) SwimSound.Play();
                }
                else
                {
                    SwimSound.Stop();
                }
            }
        }

        /// <summary>
        /// Resets the enabled mission, if there is one, and clears the reference so the forwarding
        /// methods return their defaults.
        /// </summary>
        public void Reset()
        {
            if (actualEnabledMission) actualEnabledMission.Reset();

            actualEnabledMission = null;
        }

        public void SetActualEnabledMission(GenericMission m)
        {
            actualEnabledMission = m;
        }

        public bool GetWeAreShowingContract()
        {
            if (actualEnabledMission) return actualEnabledMission.GetWeAreShowingContract();

            return false;
        }

        public string GetActualMissionText()
        {
            if (actualEnabledMission) return actualEnabledMission.DescriptionText;

            return string.Empty;
        }

        public void GoToWorkingState()
        {
            if (actualEnabledMission)
            {
                actualEnabledMission.GoToWorkingState();
            }
        }

        public bool GetActualMissionWorking()
        {
            if (actualEnabledMission)
            {
                return actualEnabledMission.GetActualMissionWorking();
            }

            return false;
        }

        /// <summary>
        /// These three methods use actualEnabledMission without a null check, so they must only be
        /// called while a mission is enabled.
        /// </summary>
        public void InitialiseMission()
        {
            actualEnabledMission.InitialiseMissionIfIsPossible(false);
        }

        public void StartMission()
        {
            actualEnabledMission.gameObject.SetActive(true);
        }

        public void FinishCurrentMission()
        {
            actualEnabledMission.missionState = MissionState.finishing;
        }
    }
}
