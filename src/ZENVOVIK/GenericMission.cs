/*
 * Base component for every mission: a trigger in the world that, once entered, steps through a
 * fixed state machine in Update, from showing the contract to working, paying and finally
 * deactivating. Derived missions hook in at Start through LoadGenericSpecifics and LoadSpecifics,
 * and keep their own state in Reset. They also override DoWorkingThings, which runs on each frame
 * of the working state and ends by calling Finish or Fail. MissionManager starts the mission and
 * UIManager shows its text, timer and result. An outside call to ChangeMissionState moves the
 * mission from reading the summary into work. While the mission is idle, Update also keeps a
 * letter indicator placed around the player, or hides it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZENVOVIK {
    [System.Serializable]
    public class GenericMission : MonoBehaviour
    {

        /// <summary>
        /// Entering the trigger starts the mission only when this is true, and the idle indicator
        /// shows only when it is true.
        /// </summary>
        public bool missionEnabled;

        /// <summary>
        /// Used as the slot in the saved done-missions list, as the letter on the indicator and as
        /// the number reported on completion.
        /// </summary>
        public int index = -1;

        /// <summary>
        /// Seconds allowed in the working state; Reset copies this into m_CurrentTime.
        /// </summary>
        [SerializeField]
        protected float m_MissionTime;
        float m_CurrentTime;

        /// <summary>
        /// Handed to UIManager in the paying state.
        /// </summary>
        public int missionPayment = 500;

        public bool addsOnFinish = true;

        [HideInInspector]
        public bool mainStoryMission = true;
        [HideInInspector]
        public bool superSimpleMission;

        [HideInInspector]
        public bool missionForcedEnabled;

        [HideInInspector]
        public bool alwaysEnabledMission;

        [HideInInspector]
        public bool hasIndicator = true;
        [HideInInspector]
        public bool startingTextOn = true;
        [HideInInspector]
        public bool startingSoundOn = true;

        [HideInInspector]
        public GenericMission linkedMission;

        public List<string> descriptionTextList = new List<string>();
        public List<string> summaryTextList = new List<string>();
        float counterFinishingAndPaying = 2.0f;

        [HideInInspector]
        public MissionState missionState;

        bool rendererEnabledAtStarting;

        float showingContractCounter; //This one is just to show sometime the contract before starting.

        string descriptionText = string.Empty;
        string m_SummaryText;

        GameObject indicator;
        public GameObject Indicator { get { return indicator; } }

        GenericSplineFunction splineForVisuals;

        //Related to when is disabled
        [SerializeField]
        float m_MissionDisableTime;
        /// <summary>
        /// Seconds spent in the done state; the object deactivates once this reaches
        /// m_MissionDisableTime, and Reset sets it back to 0.
        /// </summary>
        float m_MissionCurrentTime;

        public string DescriptionText {
            get {
                return descriptionText;
            }
        }

        /// <summary>
        /// Adds a newline after every entry, the last one included: the entries Go and Now give Go,
        /// newline, Now, newline. An empty list leaves an empty string.
        /// </summary>
        void ProcessDescriptionText()
        {
            descriptionText = string.Empty;
            for (int i = 0; i < descriptionTextList.Count; i++)
            {
                descriptionText += descriptionTextList[i] + "\n";
            }
        }

        /// <summary>
        /// Joins the summary list the same way ProcessDescriptionText joins the description list.
        /// </summary>
        void ProcessSummaryText()
        {
            m_SummaryText = string.Empty;
            for (int i = 0; i < summaryTextList.Count; i++)
            {
                m_SummaryText += summaryTextList[i] + "\n";
            }
        }

        /// <summary>
        /// Called from Start before LoadSpecifics, so derived types can hide objects or record
        /// poses before the first Reset.
        /// </summary>
        protected virtual void LoadGenericSpecifics()
        {

        }

        protected virtual void LoadSpecifics()
        {

        }

        void Start()
        {
            // Builds a three-point spline over the local scale, going from normal size to 1.5
            // times and back.
            splineForVisuals = new GenericSplineFunction();
            splineForVisuals.AddPoint(transform.localScale);
            splineForVisuals.AddPoint(1.5f * transform.localScale);
            splineForVisuals.AddPoint(transform.localScale, true);
            // Needs a Renderer on this object; its starting enabled state is what Update restores
            // when the indicator is shown.
            rendererEnabledAtStarting = GetComponent<Renderer>().enabled;
            LoadGenericSpecifics();
            LoadSpecifics();
            ProcessDescriptionText();
            ProcessSummaryText();
            // Reset comes last so that overrides can rely on what the load hooks set up.
            Reset();
        }

        /// <summary>
        /// Empty by default; derived missions override it to react when an outside contact trigger
        /// is reached.
        /// </summary>
        public virtual void ContactTriggerReached()
        {

        }

        void OnTriggerEnter(Collider col)
        {
            // Only colliders named MainPedestrian or Crocodrile start the mission, and only while
            // missionEnabled is set.
            if (col.name == "MainPedestrian" || col.name == "Crocodrile")
            {
                if (missionEnabled)
                {
                    InitialiseMissionIfIsPossible(false);
                }
            }
        }

        public void InitialiseMissionIfIsPossible(bool force)
        {
            // Asks MissionManager to start and enters initialising only from the inactive state;
            // in any other state the call does nothing, whatever force is.
            if (missionState == MissionState.inactive)
            {
                MissionManager.MISSION_MANAGER.StartMission();
                missionState = MissionState.initialising;
            }
        }

        public bool GetToDoMission()
        {
            return (missionState == MissionState.inactive);
        }

        public bool GetWeAreShowingContract()
        {
            return (missionState == MissionState.showingContract);
        }

        /// <summary>
        /// True from initialising through paying; false before the start and after done.
        /// </summary>
        public bool GetWeAreInsideAMission()
        {
            return (missionState != MissionState.inactive && missionState != MissionState.done);
        }

        /// <summary>
        /// Restarts the working countdown and the done timer. Overrides call this first and then
        /// reset their own state. Finish and Fail both call it.
        /// </summary>
        virtual public void Reset()
        {
            m_CurrentTime = m_MissionTime;
            m_MissionCurrentTime = 0;
        }

        public void LoadIndicator(GameObject indicatorPrefab)
        {
            // The indicator instance is placed under a shared _MISSIONS_INDICATORS container
            // object.
            indicator = Instantiate(indicatorPrefab) as GameObject;
            GameObject clueContainer = BasicFunctions.CreateContainerIfNotExists("_MISSIONS_INDICATORS");
            indicator.transform.parent = clueContainer.transform;
            TextMesh textMesh = indicator.GetComponent<TextMesh>();
            if (textMesh)
            {
                textMesh.GetComponent<Renderer>().material.color = Color.yellow;
                // MISSION_A, MISSION_B, etc.
                textMesh.text = ((char)('A' + index - 1)).ToString();
                textMesh.fontStyle = FontStyle.Bold;
                textMesh.color = Color.blue;
            }
        }

        public void GoToWorkingState()
        {
            // Acts only from showingContract; the Reset here restarts the countdown just before
            // work begins.
            if (missionState == MissionState.showingContract)
            {
                if (startingTextOn && InputManager.INPUT_MANAGER)
                {
                    InputManager.INPUT_MANAGER.ShowGenericInformation("MISSION STARTED!", 2.0f);
                }
                Reset();
                missionState = MissionState.working;
            }
        }

        public bool GetActualMissionWorking()
        {
            return (missionState != MissionState.inactive && missionState != MissionState.done);
        }

        /// <summary>
        /// Derived missions call this from DoWorkingThings. Moving to finishing stops any further
        /// DoWorkingThings calls, and the Reset below also clears the derived state for the next
        /// run.
        /// </summary>
        public void Finish()
        {
            UIManager.Instance.Mission.PlayMissionInfoAnimation(true);

            counterFinishingAndPaying = 2.0f;
            missionState = MissionState.finishing;

            // Shows an IronSource rewarded video when one is ready, and records ads as 1 in
            // PlayerPrefs.
            if (IronSource.Agent.isRewardedVideoAvailable()){

              IronSource.Agent.showRewardedVideo();

                UnityEngine.PlayerPrefs.SetInt("ads", 1);
             }
            Reset(); 

            // Progress is saved here only while not every mission is completed.
            if (!PlayerManager.Instance.playerData.allMissionsCompleted)
            {
                PlayerManager.Instance.playerData.currentMission = MissionManager.MISSION_MANAGER.currentMission;
                PlayerManager.Instance.SaveData();
            }
        }

        /// <summary>
        /// Deactivating the object stops its Update, so the mission stays inactive until something
        /// turns it back on. The current-mission counter is stepped back unless every mission is
        /// done.
        /// </summary>
        public void Fail()
        {
            gameObject.SetActive(false);
            UIManager.Instance.Mission.missionTimerGameObj.SetActive(false);
            UIManager.Instance.Mission.missionFailed.SetActive(true);
            UIManager.Instance.Mission.PlayMissionInfoAnimation(true);
            Reset();
            missionState = MissionState.inactive;
            if (!PlayerManager.Instance.playerData.allMissionsCompleted)
                MissionManager.MISSION_MANAGER.currentMission--;
        }

        void Update()
        {
            // Indicator handling runs only after LoadIndicator has created an indicator.
            if (indicator)
            {
                    // The idle branch needs an inactive mission with hasIndicator set and an entry
                    // of 0 in listOfDoneMissions.
                    if (hasIndicator && missionState == MissionState.inactive && ConfigSaver.CONFIG_SAVER.parameters.listOfDoneMissions[index] == 0)
                    {
                        if (MissionManager.MISSION_MANAGER && !MissionManager.MISSION_MANAGER.GetActualMissionWorking() && missionEnabled)
                        {
                            GetComponent<Renderer>().enabled = rendererEnabledAtStarting;
                            GetComponent<Collider>().enabled = true;
                            if (indicator && MainManager.MAIN_MANAGER)
                            {
                                Transform mainTransform = MainManager.MAIN_MANAGER.mainCharacter.transform;
                                Vector3 playerVector3 = mainTransform.position;
                                playerVector3.y = transform.position.y;
                                // Within ICON_DISTANCE, measured at this object's height, the
                                // indicator sits over the mission. Farther away, it is pinned at
                                // ICON_DISTANCE from the player in the mission's direction,
                                // keeping its own height. Example: with the mission 50 units east
                                // and an ICON_DISTANCE of 20, the indicator sits 20 units east of
                                // the player.
                                if (Vector3.Distance(transform.position, playerVector3) < Constant.ICON_DISTANCE)
                                {
                                    Vector3 indicatorPosition = transform.position;
                                    indicatorPosition.y = indicator.transform.position.y;
                                    indicator.transform.position = indicatorPosition;
                                }
                                else
                                {
                                    Vector3 resultingForce = (transform.position - mainTransform.position).normalized;
                                    Vector3 indicatorPosition = mainTransform.position + (Constant.ICON_DISTANCE * resultingForce);
                                    indicatorPosition.y = indicator.transform.position.y;
                                    indicator.transform.position = indicatorPosition;
                                }
                            }
                        }
                        else
                        {
                            // Hides the mission renderer and collider, moves the indicator to
                            // TOO_FAR_POSITION in x and z, and deactivates it; this is skipped
                            // when the indicator already sits exactly at that position.
                            if (indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
                            {
                                GetComponent<Renderer>().enabled = false;
                                GetComponent<Collider>().enabled = false;
                                indicator.transform.position = new Vector3(BasicDefines.TOO_FAR_POSITION.x, indicator.transform.position.y, BasicDefines.TOO_FAR_POSITION.z);
                                indicator.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // Same hiding as above, for missions that are running, done or without an
                        // indicator.
                        if (indicator.transform.position != BasicDefines.TOO_FAR_POSITION)
                        {
                            GetComponent<Renderer>().enabled = false;
                            GetComponent<Collider>().enabled = false;
                            indicator.transform.position = new Vector3(BasicDefines.TOO_FAR_POSITION.x, indicator.transform.position.y, BasicDefines.TOO_FAR_POSITION.z);
                            indicator.gameObject.SetActive(false);
                        }
                    }
            }
            switch (missionState)
            {

                case MissionState.inactive:

                    break;

                case MissionState.initialising:
                    // Initialising lasts one frame: it plays the start sound only when both sound
                    // and text are on, reports the start to analytics and moves on.
                    showingContractCounter = 2.0f;
                    if(startingSoundOn && startingTextOn)
                        MissionManager.MISSION_MANAGER.PlayMissionStartedSound();

                    AnalyticsManager.Instance.OnMissionStarted();

                    missionState = MissionState.showingContract;

                    break;

                case MissionState.showingContract:

                    // Hands the description to UIManager once, then waits in readingSummary.
                    UIManager.Instance.Mission.MissionStart(descriptionText);

                    missionState = MissionState.readingSummary;

                    break;

                case MissionState.readingSummary:
                    //Will stay here until the "ChangeMissionState" function is triggered.
                    break;

                case MissionState.working:

                    // DoWorkingThings runs before the timer check. If it calls Finish, Reset has
                    // already refilled m_CurrentTime, so the same frame cannot also fail. Example:
                    // m_MissionTime 90 gives 90 s of work, shown rounded down on each frame.
                    DoWorkingThings();
                    if (m_CurrentTime <= 0f)
                    {
                        Fail();
                    }
                    else
                    {
                        m_CurrentTime -= Time.deltaTime;
                        UIManager.Instance.Mission.missionTimerText.text = "Time Remaining : " + (int)m_CurrentTime + " sec";
                    }
                    break;

                case MissionState.finishing:

                    // Finishing and paying each last one frame, so the completion screen, sound,
                    // payment and analytics happen on consecutive frames.
                    UIManager.Instance.Mission.missionTimerGameObj.SetActive(false);
                    MissionManager.MISSION_MANAGER.PlayMissionCompletedSound();

					UIManager.Instance.Mission.MissionCompleted ();

                    missionState = MissionState.paying;

                    break;

                // A linked mission starts here only if it is inactive, since
                // InitialiseMissionIfIsPossible ignores any other state.
                case MissionState.paying:

                    //HERE WE HAVE TO INITIALISE THE "LINKED MISSION"
                    if (linkedMission)
                        linkedMission.InitialiseMissionIfIsPossible(true);

                    AnalyticsManager.Instance.OnMissionOver();

                    // Pays missionPayment through UIManager and reports index as completed before
                    // settling in done.
                    UIManager.Instance.RecieveCash(missionPayment);

                    GPGSManager.Instance.MissionComplete(index);

                    missionState = MissionState.done;

                    break;

                case MissionState.done:
                    // With m_MissionDisableTime at 0, the object deactivates on the first done
                    // frame; with 5, it stays about five seconds.
                    m_MissionCurrentTime += Time.deltaTime;
                    if (m_MissionCurrentTime >= m_MissionDisableTime) {
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called from outside to leave readingSummary; in any other state it does nothing. Unlike
        /// GoToWorkingState it does not call Reset, so the countdown left by the last Reset is
        /// used.
        /// </summary>
        public void ChangeMissionState()
        {
            if (missionState == MissionState.readingSummary)
            {
                missionState = MissionState.working;
            }
        }

        /// <summary>
        /// Empty by default; derived missions run their per-frame logic here and call Finish or
        /// Fail.
        /// </summary>
        protected virtual void DoWorkingThings()
        {

        }

        /// <summary>
        /// Empty by default; a hook for derived missions that handle a MissionEvent.
        /// </summary>
        public virtual void OnEventComplete (MissionEvent missionEvent)
        {
        }
    }
}
