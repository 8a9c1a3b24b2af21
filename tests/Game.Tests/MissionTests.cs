// Mission jobs: the mission cycle, each mission type and sharing the mission picture, through
// MissionManager, MissionUI and the missions of the "_GBA" scene as the game joins them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;

namespace Game.Tests
{
    public class MissionTests : GameTest
    {
        /// <summary>
        /// These shortcuts read game singletons and are valid only after LoadGame has built the
        /// scene.
        /// </summary>
        static MissionUI UI { get { return UIManager.Instance.Mission; } }
        static GenericMission Mission { get { return MissionManager.MISSION_MANAGER.actualEnabledMission; } }
        static Transform Hero { get { return Pedestrian.MAIN_PEDESTRIAN.transform; } }
        static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }
        static string Info { get { return Label("MissionInfo/Text"); } }

        static string Label(string path)
        {
            // Paths are relative to the mission UI's transform, e.g. "MissionInfo/Text".
            return UI.transform.Find(path).GetComponent<Text>().text;
        }

        static bool Shown(string panel)
        {
            return UI.transform.Find(panel).gameObject.activeSelf;
        }

        static T Find<T>(string name) where T : Component
        {
            // GameObject.Find sees only active objects, so an inactive or missing name makes this
            // throw.
            return GameObject.Find(name).GetComponent<T>();
        }

        // The game as it starts after n - 1 done missions (saved progress), run until mission n's
        // contract shows (2 s, then the 30..60 s countdown).
        static GenericMission Contract(int n)
        {
            // The save is written before LoadGame so the game starts from it; e.g. Contract(4)
            // saves currentMission 3, making mission 4 next.
            DataSerialization.Save(new PlayerData().FileName, new PlayerData { currentMission = n - 1 });
            LoadGame();
            return NextContract();
        }

        // EnableNextMission: 2 s, then the next mission counts down and shows its contract.
        static GenericMission NextContract()
        {
            // 2.1 s covers the 2 s delay before the countdown, with margin.
            EngineHost.RunSeconds(2.1f);
            // The 61 s limit exceeds the 60 s longest countdown; both the reading state and the
            // pop-up must hold at once.
            Assert.True(RunUntil(() => Mission.missionState == MissionState.readingSummary && Shown("MissionPopUp"), 61f));
            return Mission;
        }

        // OK on the contract: the mission is working from the next frame.
        static GenericMission Accept(GenericMission mission)
        {
            UI.OnOkButtonClick();
            // OK switches the state within the same call; the two frames let the mission's
            // per-frame logic begin.
            Assert.Equal(MissionState.working, mission.missionState);
            EngineHost.RunFrames(2);
            return mission;
        }

        static bool Completed(float seconds = 1f)
        {
            // Callers pair a false and a true call to bracket a timing, e.g. not done within 3.9 s
            // but done within a further 0.2 s.
            return RunUntil(() => Shown("MissionCompleted"), seconds);
        }

        // A failed mission: the failed panel, then OK offers the same mission again.
        static void AssertFailedAndOfferedAgain(GenericMission mission)
        {
            Assert.True(Shown("MissionFailed"));
            Assert.False(Shown("MissionTimer"));
            Assert.False(mission.gameObject.activeSelf);
            UI.OnOkButtonClick();
            // Same asserts the offered mission is the very instance that failed, not a new one.
            Assert.Same(mission, NextContract());
        }

        // The hero walks up to a car's door and presses the vehicle button.
        static GenericControllable EnterCar(string car)
        {
            Transform body = GameObject.Find(car).transform;
            // 2.5 units along the car's negative right axis puts the hero beside its left side.
            Hero.position = body.position - 2.5f * body.right;
            EngineHost.RunFrames(2);
            Press("EnterOrExitVehicle");
            // Entering is not instant: mainCharacter switches to the car's object once seated,
            // within 2 s.
            Assert.True(RunUntil(() => MainManager.MAIN_MANAGER.mainCharacter.name == car, 2f));
            EngineHost.RunFrames(1);
            return MainManager.MAIN_MANAGER.mainCharacter;
        }

        static void ExitCar()
        {
            Press("EnterOrExitVehicle");
            // Exiting ends when control returns to the main pedestrian, within 3 s.
            Assert.True(RunUntil(() => MainManager.MAIN_MANAGER.mainCharacter == Pedestrian.MAIN_PEDESTRIAN, 3f));
            EngineHost.RunFrames(1);
        }

        // What a bullet does to a pedestrian it hits.
        static void Shoot(Pedestrian ped)
        {
            // Passes the arguments a bullet hit would, aimed at the pedestrian's own position and
            // the "Spine1" part.
            ped.Hit(ped.transform.position, 10f, 1000f, true, false, false, "Spine1");
        }

        // Both bystanders die in the same frame (one grenade would do it).
        static void ShootBystanders()
        {
            Shoot(Find<Pedestrian>("Bystander"));
            Shoot(Find<Pedestrian>("Passerby"));
            // Both hits land before any frame runs, so both deaths are seen in the same frame.
            EngineHost.RunFrames(1);
        }

        static void Click(GameObject button)
        {
            // The button must be shown; its onClick event is then invoked directly, as a tap
            // would.
            Assert.True(button.activeSelf);
            button.GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void NextMissionIsAnnouncedStartedAndTimedAfterOk()
        {
            LoadGame();
            EngineHost.RunSeconds(2.1f);
            // In "Your next mission starts in N seconds" the sixth word, index 5, is N.
            int countdown = int.Parse(Info.Split(' ')[5]);
            Assert.InRange(countdown, 29, 58);
            Assert.Equal("Your next mission starts in " + countdown + " seconds", Info);
            Assert.True(Shown("MissionInfo"));
            // The contract must not appear before the countdown ends; 0.5 s of margin keeps the
            // check clear of the boundary.
            Assert.False(RunUntil(() => Shown("MissionPopUp"), countdown - 0.5f));

            GenericMission mission = NextContract();
            // On a fresh save the first contract is mission 1.
            Assert.Equal(1, mission.index);
            Assert.False(Shown("MissionInfo"));
            Assert.Equal("Mission", Label("MissionPopUp/Header"));
            Assert.Equal("Kill a pedestrian.\n", Label("MissionPopUp/Summary"));
            Assert.Equal("Start Mission", Label("MissionPopUp/ButtonText"));

            Accept(mission);
            EngineHost.RunSeconds(1.5f);
            Assert.False(Shown("MissionPopUp"));
            Assert.True(Shown("MissionTimer"));
            Assert.Equal("Time Remaining : 298 sec", UI.missionTimerText.text);
            Assert.True(Shown("MissionInfo"));
            Assert.Equal("1 pedestrian left!", Info);
        }

        [Fact]
        public void CancelSkipsToTheNextMission()
        {
            Contract(1);
            // Cancelling drops mission 1 without a retry; the next contract is mission 2, the
            // get-cash mission.
            UI.OnCancelMissionClick();
            Assert.False(Shown("MissionPopUp"));
            Assert.IsType<GenericGetCashMission>(NextContract());
        }

        [Fact]
        public void KillingAPedestrianFinishesPaysSavesAndLeadsToTheNextMission()
        {
            // A fresh save with the rifle drawn: mission 1 is next; the hero fires at a street pedestrian.
            Arm("100");
            GenericMission mission = Accept(NextContract());
            int cash = Cash;
            Pedestrian target = StreetPeds()[0];
            // Standing 6 units back on z with identity rotation faces the hero along +z, straight
            // at the target.
            Hero.position = target.transform.position + new Vector3(0f, 0f, -6f);
            Hero.rotation = Quaternion.identity;
            CrossPlatformInputManager.SetButtonDown("Attack1Button");
            // The fire button is held until the target dies, for at most 0.5 s.
            Assert.True(RunUntil(() => !target.GetAlive(), 0.5f));
            CrossPlatformInputManager.SetButtonUp("Attack1Button");
            Assert.True(Ui("CashRecieved").activeSelf);
            Assert.True(Completed());
            EngineHost.RunFrames(2);
            // The completed pictures are read from a private field by reflection; mission 1 uses
            // the first entry.
            Sprite[] pictures = (Sprite[])typeof(MissionUI).GetField("m_MissionCompletedSprites", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UI);
            Assert.Same(pictures[0], UI.transform.Find("MissionCompleted").GetComponent<Image>().sprite);
            // The kill pays 200 and the mission 500, e.g. 0 cash becomes 700.
            Assert.Equal(cash + 200 + 500, Cash);
            // The save now records one finished mission.
            Assert.Equal(1, DataSerialization.Load<PlayerData>(new PlayerData().FileName).currentMission);
            Assert.False(Shown("MissionTimer"));
            Assert.False(Shown("MissionInfo"));
            // The kill's 200 opened the cash pop-up; the mission's 500 toggled it closed, off the screen.
            EngineHost.RunSeconds(2f);
            Assert.False(Ui("CashRecieved").activeSelf);
            UI.OnOkButtonClick();
            Assert.IsType<GenericGetCashMission>(NextContract());
            Assert.Equal(cash + 200 + 500, SavedCash());
        }

        [Fact]
        public void GetCashFailsWhenTimeRunsOutAndFinishesOn2500More()
        {
            GenericMission mission = Accept(Contract(2));
            // Still running at 299 s but gone within 2 s more: the failure lands at the time
            // limit.
            Assert.False(RunUntil(() => !mission.gameObject.activeSelf, 299f));
            Assert.True(RunUntil(() => !mission.gameObject.activeSelf, 2f));
            AssertFailedAndOfferedAgain(mission);
            Accept(mission);
            IAPScreen inApp = UIManager.Instance.transform.Find("InApp").GetComponent<IAPScreen>();
            inApp.OnWatchVideoClick();
            inApp.OnWatchVideoClick();
            // Each video pays 1000: after two, 2500 - 2000 = 500 is still needed, so the mission
            // is not done.
            Assert.False(Completed());
            Assert.Equal("500$ left!", Info);
            inApp.OnWatchVideoClick();
            // The third video covers the last 500 and completes the mission.
            Assert.True(Completed());
        }

        [Fact]
        public void DriveSomethingFailsOnLeavingTheCarAndFinishesAfter30Seconds()
        {
            GenericMission mission = Accept(Contract(3));
            EnterCar("FoodTruck");
            // Two seconds of driving, then leaving the truck, fails the mission.
            Drive(0f, 0.5f, 2f);
            ExitCar();
            AssertFailedAndOfferedAgain(mission);
            Accept(mission);
            EnterCar("FoodTruck");
            CrossPlatformInputManager.SetAxis("Joystick_Horizontal", 1f);   // rounds on full lock
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
            // 30 s of driving, then a 4 s pause before the finish.
            Assert.False(Completed(33f));
            Assert.True(Completed(2f));
        }

        [Fact]
        public void StealAVehicleFinishesWhenTheCarIsTakenFarAndLeftBehind()
        {
            Accept(Contract(4));
            Assert.Equal("Find the vehicle!", Info);
            GenericControllable car = EnterCar("MissionCar");
            Vector3 parked = car.transform.position;
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
            // Driving straight ahead is held until the info asks to leave, within 40 s, by which
            // point the car is more than 600 units from where it was parked.
            Assert.True(RunUntil(() => Info == "Leave the vehicle!", 40f));
            Assert.True(Vector3.Distance(parked, car.transform.position) > 600f);
            Drive(0f, 0f, 4f);
            ExitCar();
            Vector3 left = Hero.position;
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
            // Walking away after leaving the car until the hero is over 99 units from the exit
            // point.
            Assert.True(RunUntil(() => Vector3.Distance(left, Hero.position) > 99f, 20f));
            Assert.False(Completed(0f));
            Assert.True(Completed(0.5f));
            // Finishing is not immediate but comes within 0.5 s, and the car is then deactivated.
            Assert.False(car.gameObject.activeSelf);
        }

        [Fact]
        public void ProvideFoodFinishesWhenTheTruckIsLeftAtThePlace()
        {
            Accept(Contract(5));
            EnterCar("FoodTruck");
            // On entering the truck the info shows the distance to the food place.
            Assert.Equal("40 m", Info);
            Assert.True(DriveTo(GameObject.Find("FoodPlace").transform.position, 9f, 20f));
            Assert.Equal("Leave the vehicle!", Info);
            // The truck stays at the place for 3 s before the hero leaves it.
            EngineHost.RunSeconds(3f);
            ExitCar();
            Assert.True(Completed());
        }

        [Fact]
        public void MeetContactFailsAfter120SecondsAndFinishesNearTheContact()
        {
            GenericMission mission = Accept(Contract(6));
            Transform contact = GameObject.Find("Contact").transform;
            // Still running at 119 s but gone within 2 s more: the contact leaves at about 120 s.
            Assert.False(RunUntil(() => !mission.gameObject.activeSelf, 119f));
            Assert.True(RunUntil(() => !mission.gameObject.activeSelf, 2f));
            Assert.Equal("THE CONTACT HAS GONE!", Find<Text>("GenericText").text);
            AssertFailedAndOfferedAgain(mission);
            Accept(mission);
            Hero.position = contact.position + new Vector3(6.5f, 0f, 0f);
            Assert.False(Completed());
            Hero.position = contact.position + new Vector3(5.5f, 0f, 0f);
            // The finish radius lies between 5.5 and 6.5 units from the contact along x.
            Assert.True(Completed());
        }

        [Fact]
        public void SimpleStoryFinishesOnStart()
        {
            Accept(Contract(7));
            // The story completes within 0.1 s of being accepted.
            Assert.True(Completed(0.1f));
            // The story never opened the info panel, so its end leaves it closed for the next countdown.
            Assert.False(Shown("MissionInfo"));
            UI.OnOkButtonClick();
            EngineHost.RunSeconds(2.1f);
            // After OK the next countdown reopens the info panel once the 2 s delay has passed.
            Assert.True(Shown("MissionInfo"));
            Assert.StartsWith("Your next mission starts in ", Info);
        }

        [Fact]
        public void ShareHandsTheMissionPictureToTheShareSheet()
        {
            Accept(Contract(7));
            Assert.True(Completed());
            UI.OnShareButtonClick();
            string copy = Path.Combine(DataPath, "7.png");
            Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "7.png")), File.ReadAllBytes(copy));
            Assert.True(Logged("Share file: " + copy + " (image/*, exists=true)"));
        }

        [Fact]
        public void AssassinFailsOnDeadBystandersAndFinishesOnTheGangster()
        {
            GenericMission mission = Accept(Contract(8));
            Pedestrian gangster = Find<Pedestrian>("Gangster");
            // Killing the bystanders alone fails the mission.
            ShootBystanders();
            AssertFailedAndOfferedAgain(mission);
            Accept(mission);
            Shoot(gangster);
            Assert.False(Completed(3.9f));
            // Completion comes between 3.9 and 4.1 s after the gangster is shot, and the gangster
            // is then deactivated.
            Assert.True(Completed(0.2f));
            Assert.False(gangster.gameObject.activeSelf);
        }

        [Fact]
        public void TimeBombFailsOnDeadBystandersAndFinishesAfterTheBlast()
        {
            GenericMission mission = Accept(Contract(9));
            ShootBystanders();
            AssertFailedAndOfferedAgain(mission);
            Accept(mission);
            // The gangster is killed first; then the bomb is planted.
            Shoot(Find<Pedestrian>("Gangster"));
            GameObject target = GameObject.Find("BlastTarget");
            // Walked up to it (the plant starts from a fresh idle, as after a walk).
            Hero.position = target.transform.position + new Vector3(0f, -1.05f, -2.6f);
            Drive(0f, 0.6f, 0.5f);
            EngineHost.RunFrames(2);
            Press("TimerBomb");
            // The blast target is deactivated within 5.6 s of planting.
            Assert.True(RunUntil(() => !target.activeSelf, 5.6f));
            Assert.False(Completed(2.9f));
            // Completion follows between 2.9 and 3.1 s after the blast.
            Assert.True(Completed(0.2f));
        }

        [Fact]
        public void RescueFinishesWhenEveryCitizenIsCarriedToTheRescuePoint()
        {
            Accept(Contract(10));
            Vector3 safety = GameObject.Find("RescuePoint").transform.position - new Vector3(0f, 1.05f, 0f);
            foreach (string citizen in new[] { "Citizen1", "Citizen2" })
            {
                // The mission stays unfinished until the last citizen is dropped at the point.
                Assert.False(Completed());
                Hero.position = GameObject.Find(citizen).transform.position + new Vector3(0f, 0f, -0.5f);
                EngineHost.RunFrames(2);
                Click(UIManager.Instance.pickPedButton);
                // Picking up a citizen opens the sub-mission pop-up.
                Assert.True(Shown("SubMissionPopUp"));
                Hero.position = safety;
                EngineHost.RunFrames(2);
                Click(UIManager.Instance.dropPedButton);
            }
            Assert.Equal("Citizen Remaining -> 1", Label("RemainingPeds/Text"));
            Assert.True(Completed(1.1f));
        }

        [Fact]
        public void ParkVehicleFinishesOnlyWhenAVehicleStopsOnTheMarkedSpot()
        {
            Accept(Contract(11));
            // Either spot may be the active one; GameObject.Find returns null for an inactive
            // object, and Unity's object-to-bool test chooses whichever was found.
            Transform spot = GameObject.Find("ParkingSpot1") ? GameObject.Find("ParkingSpot1").transform : GameObject.Find("ParkingSpot2").transform;
            Hero.position = spot.position;
            // The hero standing on the spot on foot does not finish the mission, and neither does
            // merely entering a car.
            Assert.False(Completed());
            EnterCar("FoodTruck");
            Assert.False(Completed());
            Assert.True(DriveTo(spot.position, 10f, 20f));
            // Stopping the truck on the spot finishes the mission within 0.1 s.
            Assert.True(Completed(0.1f));
        }

        [Fact]
        public void AfterTheLastMissionRandomMissionsRunUnderTheirOwnNumber()
        {
            UnityEngine.Random.InitState(8);   // the first random pick is then the assassin mission
            // Saving 11 finished missions makes the next start take a random mission, here index
            // 8.
            GenericMission mission = Contract(12);
            Assert.Equal(8, mission.index);
            Assert.True(DataSerialization.Load<PlayerData>(new PlayerData().FileName).allMissionsCompleted);
            // The start log carries the random mission's own number, not the count of missions
            // played.
            Assert.True(Logged("Mission Started device ID=" + SystemInfo.deviceUniqueIdentifier + ", Mission No.=" + mission.index));
            UI.OnShareButtonClick();
            // Sharing uses that mission's own picture, e.g. "8.png".
            Assert.True(Logged("Share file: " + Path.Combine(DataPath, mission.index + ".png") + " (image/*, exists=true)"));

            // A random mission that fails is followed by another random one, under its own number.
            Accept(mission);
            ShootBystanders();
            Assert.True(Shown("MissionFailed"));
            UI.OnOkButtonClick();
            // After a random mission fails, the next random pick's index is what the player data
            // stores as the current mission.
            Assert.Equal(NextContract().index, PlayerManager.Instance.playerData.currentMission);
        }
    }
}
