/*
 * Runs an assassination mission as a three-step state machine driven by DoWorkingThings. It first
 * places the enemies and crowd at the positions captured in LoadGenericSpecifics, then checks on
 * them on each call, and finally waits a short countdown before calling Finish. If any crowd
 * member dies, the mission fails at once. Reset hides everyone, restores enemy health, and rewinds
 * both the state and the countdown, so the next working pass starts again from putEnemies. The
 * base-position lists are filled in the same order as the pedestrian lists and are read by index,
 * so each pair must stay the same length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

namespace ZENVOVIK
{
    public class GenericAssassinMission : GenericMission
    {
        /// <summary>
        /// Optional object shown while the mission runs; its starting pose is captured once so that
        /// each run puts it back where it began.
        /// </summary>
        [SerializeField]
        Transform m_ObjToEnable;
        Vector3 m_ObjInitialPosition;
        Quaternion m_ObjInitialRotation;

        protected enum cOwnState
        {
            putEnemies = 0,
            lookForEnabledEnemies = 1,
            finishing = 2
        }

        protected cOwnState ownState = cOwnState.putEnemies;
        public List<Pedestrian> enemyList = new List<Pedestrian>();
        public List<Pedestrian> crowdList = new List<Pedestrian>();

        public string informationTextForOneEnemy = "1 ENEMY STILL ALIVE!";
        public string informationTextForMultipleEnemy = " ENEMIES STILL ALIVE!";

        /// <summary>
        /// Spawn positions read by index when placing pedestrians, so entry i belongs to
        /// enemyList[i] or crowdList[i].
        /// </summary>
        protected List<Vector3> enemyListBasePosition = new List<Vector3>();
        protected List<Vector3> crowdListBasePosition = new List<Vector3>();

        /// <summary>
        /// Seconds to wait in the finishing state before the mission really finishes; Reset sets it
        /// back to 4.
        /// </summary>
        public float counterBeforeRealFinish = 4.0f;

        /// <summary>
        /// Captures the starting positions before anything moves, and forces enemy indicators off
        /// until the enemies are placed.
        /// </summary>
        protected override void LoadGenericSpecifics()
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyListBasePosition.Add(enemyList[i].transform.position);

                enemyList[i].IndicatorForcedToDisable = true;
            }

            for (int i = 0; i < crowdList.Count; i++)
            {
                crowdListBasePosition.Add(crowdList[i].transform.position);
            }

            if (m_ObjToEnable)
            {
                m_ObjInitialPosition = m_ObjToEnable.position;
                m_ObjInitialRotation = m_ObjToEnable.rotation;
            }
        }

        public override void Reset()
        {
            base.Reset();

            counterBeforeRealFinish = 4.0f;
            for (int i = 0; i < enemyList.Count; i++)
            {
                enemyList[i].gameObject.SetActive(false);
                enemyList[i].icon.SetActive(false);

                // Restores full life and the alive flag, so enemies killed in an earlier run count
                // as living when they are placed again.
                enemyList[i].life = 100.0f;
                enemyList[i].alive = true;
            }
            for (int i = 0; i < crowdList.Count; i++)
            {
                crowdList[i].gameObject.SetActive(false);
                crowdList[i].icon.SetActive(false);
            }

            ownState = cOwnState.putEnemies;
        }

        protected override void DoWorkingThings()
        {
            switch (ownState)
            {
                // Runs once per start: it shows each enemy, revives it at its captured position,
                // sets it to killing state and shows its icon. It then revives the crowd and
                // restores the optional object before moving to the next state.
                case cOwnState.putEnemies:
                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        enemyList[i].gameObject.SetActive(true);
                        enemyList[i].IndicatorForcedToDisable = false;

                        enemyList[i].Resurrect(enemyListBasePosition[i]);
                        enemyList[i].TurnToKillingState();
                        enemyList[i].icon.SetActive(true);
                    }

                    for (int i = 0; i < crowdList.Count; i++)
                    {
                        crowdList[i].gameObject.SetActive(true);
                        crowdList[i].Resurrect(crowdListBasePosition[i]);
                    }

                    if (m_ObjToEnable)
                    {
                        m_ObjToEnable.position = m_ObjInitialPosition;
                        m_ObjToEnable.rotation = m_ObjInitialRotation;
                        m_ObjToEnable.gameObject.SetActive(true);
                    }

                    ownState = cOwnState.lookForEnabledEnemies;
                    break;

                case cOwnState.lookForEnabledEnemies:
                    int counterActiveEnemies = 0;

                    // Killing any crowd member fails the mission immediately, before the enemies
                    // are counted.
                    for (int i = 0; i < crowdList.Count; i++)
                    {
                        if (!crowdList[i].GetAlive())
                        {
                            Fail();
                            return;
                        }
                    }

                    for (int i = 0; i < enemyList.Count; i++)
                    {
                        // Killing state and indicator are reapplied on every call, and a dead
                        // enemy keeps its indicator forced off.
                        enemyList[i].TurnToKillingState();
                        enemyList[i].IndicatorForcedToDisable = !enemyList[i].GetAlive();

                        // Only enemies that are both active and alive are counted. For example,
                        // three enemies with two dead gives 1, so the state stays here; at 0 it
                        // moves on.
                        if (enemyList[i].gameObject.activeSelf &&
                            enemyList[i].GetAlive()) counterActiveEnemies++;
                    }
                    if (counterActiveEnemies == 0)
                    {
                        ownState = cOwnState.finishing;
                    }
                break;

                case cOwnState.finishing:
                    // With the default 4 seconds, the enemies stay visible for about four seconds
                    // after the last kill. They and their icons are then hidden before Finish is
                    // called.
                    if (counterBeforeRealFinish <= 0)
                    {
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            enemyList[i].gameObject.SetActive(false);
                            enemyList[i].icon.SetActive(false);
                        }

                        Finish();
                    }
                    counterBeforeRealFinish -= Time.deltaTime;

                    break;
            }
        }
    }
}
