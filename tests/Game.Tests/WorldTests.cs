// World jobs of the "_GBA" scene: vehicles, traffic, crocodile, buildings, shops, damage and
// revive, AI pedestrians, cash, outfit, minimap, pause, in-app cash, HUD, achievements.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;

namespace Game.Tests
{
    /// <summary>
    /// Exercises the world scene through its singletons: the hero pedestrian, whatever MainManager
    /// currently controls, and the live config's cash. Helpers place the hero beside a vehicle or
    /// inside a building trigger, advance the engine by frames or seconds, and press input buttons.
    /// Each scenario then checks UI objects, transforms and the saved config. Cash is seeded
    /// through ConfigSaver and saved before the scene loads, so prices can be checked at exactly
    /// their threshold and one short of it. Many checks compare the live config with the file read
    /// back by Saved, which shows that purchases and rewards reach disk without a quit.
    /// </summary>
    public class WorldTests : GameTest
    {
        /// <summary>
        /// The player's own pedestrian, taken from the Pedestrian static.
        /// </summary>
        static Pedestrian Hero { get { return Pedestrian.MAIN_PEDESTRIAN; } }
        /// <summary>
        /// Switches between the hero and a car, bicycle, truck or crocodile, so comparing it with
        /// Hero tells who is in control.
        /// </summary>
        static GenericControllable Driven { get { return MainManager.MAIN_MANAGER.mainCharacter; } }
        /// <summary>
        /// Live cash, which is not necessarily what is on disk yet; Saved reads the file.
        /// </summary>
        static int Cash { get { return ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash; } }

        /// <summary>
        /// GameObject.Find only finds active objects, so World must be active, while Transform.Find
        /// also reaches inactive children such as Crocodrile or Gangster.
        /// </summary>
        static GameObject W(string path)
        {
            return GameObject.Find("World").transform.Find(path).gameObject;
        }

        // The hero steps to the left of a vehicle and presses the vehicle button.
        static void GetIn(Transform vehicle)
        {
            // Subtracting twice the right axis puts the hero 2 units to the vehicle's left. One
            // frame runs before the press so the scene's per-frame code sees the new position.
            Hero.transform.position = vehicle.position - 2f * vehicle.right;
            EngineHost.RunFrames(1);
            Press("EnterOrExitVehicle");
        }

        // Ahead, back, then round a right turn, coming to a stop after each.
        static void AssertDrivesUnderTheStick(Transform vehicle, float distance)
        {
            // Progress is the dot product of the displacement with the starting forward axis, so
            // reversing must give a value below -distance. The turn check needs the new forward to
            // lean toward Cross(up, forward), which is the right side in Unity, with a cosine
            // above 0.5, i.e. within 60 degrees of it.
            Vector3 start = vehicle.position, forward = vehicle.forward;
            Drive(0f, 1f, 2f);
            EngineHost.RunSeconds(3f);
            Assert.True(Vector3.Dot(vehicle.position - start, forward) > distance);
            start = vehicle.position;
            Drive(0f, -1f, 2f);
            EngineHost.RunSeconds(3f);
            Assert.True(Vector3.Dot(vehicle.position - start, forward) < -distance);
            Drive(1f, 1f, 1.5f);
            EngineHost.RunSeconds(3f);
            Assert.True(Vector3.Dot(vehicle.forward, Vector3.Cross(Vector3.up, forward)) > 0.5f);
        }

        /// <summary>
        /// Writes the cash to disk before the scene loads, so the world starts with that amount.
        /// </summary>
        static void StartWithCash(int cash)
        {
            ConfigSaver.LoadIfNotExists();
            ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash = cash;
            ConfigSaver.CONFIG_SAVER.SaveConfig();
            LoadGame();
        }

        // PedestrianManager's pooled AI pedestrians.
        static Pedestrian[] Pool()
        {
            // Lists only direct children of _PEDESTRIANS in hierarchy order; a child without a
            // Pedestrian component would appear as null.
            return GameObject.Find("_PEDESTRIANS").transform.Cast<Transform>().Select(t => t.GetComponent<Pedestrian>()).ToArray();
        }

        static ConfigParameters Saved()
        {
            // Reads the config file again, so checks on it see only what was saved, not the live
            // ConfigSaver object.
            return DataSerialization.Load<ConfigParameters>(MainDefines.SAVE_NAME + MainDefines.VERSION_NUMBER + ".dat");
        }

        // The hero stands in a building's "EnterBuilding" or "ExitBuilding" trigger and presses the button.
        static void UseDoor(string building, string door)
        {
            // The hero is put 1.05 units under the door trigger's position, and one frame passes
            // before the press.
            Hero.transform.position = W(building + "/" + door).transform.position - new Vector3(0f, 1.05f, 0f);
            EngineHost.RunFrames(1);
            Press("EnterOrExitBuilding");
        }

        static void EnterDanceBar()
        {
            UseDoor("DanceBar", "EnterBuilding");
            // Confirming the entry dialog is the step that charges the fee and moves the hero
            // inside, as the 1000 and 999 cases show.
            UnityEngine.Object.FindObjectOfType<DanceBarEntryUI>().OnOKClick();
        }

        [Fact]
        public void StealingATrafficCarSwapsInTheRealCarAndLeavesItByTheDoor()
        {
            LoadGame();
            // The traffic car starting at x = 30 is used; First throws if no impostor sits there.
            VehicleImpostor traffic = UnityEngine.Object.FindObjectsOfType<VehicleImpostor>().First(v => v.transform.position.x == 30f);
            GetIn(traffic.transform);
            // The spot is read after getting in: the impostor is hidden at once, and the real car
            // must appear near that spot.
            Vector3 spot = traffic.transform.position;
            Assert.False(traffic.gameObject.activeSelf);
            // The swap is not immediate, so up to four seconds are allowed for a clone of Car to
            // take control.
            Assert.True(RunUntil(() => Driven.name == "Car(Clone)", 4f));
            Transform car = Driven.transform;
            Near(spot, car.position);
            Assert.Equal("SitPos", Hero.transform.parent.name);
            // Seated means parented to the car's SitPos, idle in the car, with the vehicle button
            // shown.
            Assert.True(Hero.IdleInCar);
            Assert.True(Ui("GameUI/InteractiveButton/VehicleButton").activeSelf);
            AssertDrivesUnderTheStick(car, 10f);

            Press("EnterOrExitVehicle");
            Assert.True(RunUntil(() => Driven == Hero, 4f));
            Assert.Null(Hero.transform.parent);
            // A dot product below -1.5 on the car's right axis means the hero was set down on the
            // left, more than 1.5 units from the car's centre.
            Assert.True(Vector3.Dot(Hero.transform.position - car.position, car.right) < -1.5f);
            Assert.False(Hero.IdleInCar);
            Assert.False(Ui("GameUI/InteractiveButton/VehicleButton").activeSelf);
        }

        [Fact]
        public void RidingTheBicycleHidesTheHeroUntilHeGetsOff()
        {
            LoadGame();
            // Pressing the vehicle button with nothing near leaves the hero in control.
            Press("EnterOrExitVehicle");
            Assert.Same(Hero, Driven);
            Transform bike = W("Bicycle").transform;
            GetIn(bike);
            Assert.Same(bike.gameObject, Driven.gameObject);
            // On the bicycle the hero object is deactivated and a Rider child shows instead;
            // getting off reverses both and places him at PedExit.
            Assert.False(Hero.gameObject.activeSelf);
            Assert.True(bike.Find("Rider").gameObject.activeSelf);
            Assert.True(bike.GetComponent<BicycleCode>().isPlayerRiding);
            AssertDrivesUnderTheStick(bike, 4f);

            Press("EnterOrExitVehicle");
            Assert.Same(Hero, Driven);
            Assert.True(Hero.gameObject.activeSelf);
            Near(bike.Find("PedExit").position, Hero.transform.position);
            Assert.False(bike.Find("Rider").gameObject.activeSelf);
        }

        [Fact]
        public void TrafficDrivesItsLaneAndWaitsForTheHeroInFront()
        {
            LoadGame();
            Transform car = UnityEngine.Object.FindObjectsOfType<VehicleImpostor>().First(v => v.transform.position.x == 30f).transform;
            Vector3 start = car.position;
            EngineHost.RunSeconds(1f);
            // The lane runs along +z: 10 units in one second, within 0.3.
            Near(start + new Vector3(0f, 0f, 10f), car.position, 0.3f);
            // A hero 3.5 units ahead stops the car within two frames and holds it for a full
            // second. Once he is moved to the origin, the car must cover more than 3 units in 2.5
            // seconds.
            Hero.transform.position = car.position + 3.5f * car.forward;
            EngineHost.RunFrames(2);
            Vector3 stopped = car.position;
            EngineHost.RunSeconds(1f);
            Assert.Equal(stopped, car.position);
            Hero.transform.position = new Vector3(0f, 0f, 0f);
            EngineHost.RunSeconds(2.5f);
            Assert.True(car.position.z > stopped.z + 3f);
        }

        [Fact]
        public void CrocodileTakesControlAndEatsAPedestrianItBites()
        {
            LoadGame();
            // Three seconds run before StreetPeds is read, and its first pedestrian becomes the
            // prey.
            EngineHost.RunSeconds(3f);
            Pedestrian prey = StreetPeds()[0];
            GameObject croc = W("Crocodrile");
            // Activating the crocodile is enough to hand control to it within one frame.
            croc.SetActive(true);
            EngineHost.RunFrames(1);
            Assert.Same(croc, Driven.gameObject);
            // The prey is set 5 units ahead in +z and at peace. AnimalForward is held until it
            // dies, then released one frame later, and the crocodile must end past z = -39.
            prey.transform.position = croc.transform.position + new Vector3(0f, 0f, 5f);
            prey.AIState = Pedestrian.cAIState.peace;
            CrossPlatformInputManager.SetButtonDown("AnimalForward");
            Assert.True(RunUntil(() => !prey.GetAlive(), 2f));
            EngineHost.RunFrames(1);
            CrossPlatformInputManager.SetButtonUp("AnimalForward");
            Assert.True(croc.transform.position.z > -39f);
            Assert.False(prey.gameObject.activeSelf);
            // Single requires exactly one eaten copy, parented under PlaceToEat and named like the
            // prey. The kill counts once and pays no cash.
            EatablePedestrian eaten = UnityEngine.Object.FindObjectsOfType<EatablePedestrian>().Single();
            Assert.Equal("PlaceToEat", eaten.transform.parent.name);
            Assert.Equal(prey.name, eaten.name);
            Assert.Equal(1, PedestrianManager.KILLED_PEOPLE_SINCE_LAST_RESTART);
            Assert.Equal(0, Cash);

            // Leaving returns control to the hero and deactivates the crocodile.
            Press("EnterOrExitVehicle");
            Assert.Same(Hero, Driven);
            Assert.False(croc.activeSelf);
        }

        [Theory]
        [InlineData("RoofTop", null)]
        [InlineData("GunStore", "GunStoreInterior")]
        public void BuildingDoorsTakeTheHeroInAndOut(string building, string interior)
        {
            LoadGame();
            UseDoor(building, "EnterBuilding");
            Near(W(building + "/EnterPoint").transform.position, Hero.transform.position);
            Assert.True(Ui("FadeBG").activeSelf);
            // RoofTop has no interior: the minimap stays on and no active Purchase child may
            // exist. GunStore hides the minimap and shows its Purchase trigger and interior.
            Assert.Equal(interior == null, Ui("MiniMap").activeSelf);
            Assert.Equal(interior != null, W(building).transform.Find("Purchase") != null && W(building + "/Purchase").activeSelf);
            if (interior != null)
            {
                Assert.True(W(interior).activeSelf);
            }

            UseDoor(building, "ExitBuilding");
            Near(W(building + "/ExitPoint").transform.position, Hero.transform.position);
            Assert.True(Ui("MiniMap").activeSelf);
            // Two frames after leaving, the context button named from Building.Type plus "Button"
            // must be off.
            EngineHost.RunFrames(2);
            Assert.False(Ui("GameUI/InteractiveButton/" + W(building).GetComponent<Building>().Type + "Button").activeSelf);
            if (interior != null)
            {
                Assert.False(W(interior).activeSelf);
            }
        }

        [Theory]
        [InlineData(1000, true)]
        [InlineData(999, false)]
        public void DanceBarEntryCostsExactly1000(int cash, bool enters)
        {
            // With exactly 1000 the fee leaves 0 and the hero enters. With 999 cash is unchanged,
            // the entry dialog stays open, the in-app screen opens and he stays at the door.
            StartWithCash(cash);
            UseDoor("DanceBar", "EnterBuilding");
            Assert.True(Ui("DanceBarEntry").activeSelf);
            Vector3 door = Hero.transform.position;
            UnityEngine.Object.FindObjectOfType<DanceBarEntryUI>().OnOKClick();
            Assert.Equal(enters ? 0 : cash, Cash);
            Assert.Equal(enters, !Ui("DanceBarEntry").activeSelf);
            Assert.Equal(enters, W("DanceBarInterior").activeSelf);
            Assert.Equal(!enters, Ui("InApp").activeSelf);
            Near(enters ? W("DanceBar/EnterPoint").transform.position : door, Hero.transform.position);
        }

        [Theory]
        [InlineData(1000, true)]
        [InlineData(999, false)]
        public void GunStoreSellsAGunForExactlyItsPrice(int cash, bool bought)
        {
            StartWithCash(cash);
            UseDoor("GunStore", "EnterBuilding");
            // Standing on Purchase opens the store and hides GameUI; Card1 holds the rifle at
            // 1000.
            Hero.transform.position = W("GunStore/Purchase").transform.position - new Vector3(0f, 1.05f, 0f);
            EngineHost.RunFrames(1);
            Assert.True(Ui("GunStore").activeSelf);
            Assert.False(Ui("GameUI").activeSelf);
            WeaponUI rifle = Ui("GunStore/Card1").GetComponent<WeaponUI>();
            Assert.Equal(("Rifle", "$ 1000"), (rifle.gunName.text, rifle.gunPrice.text));

            UIManager.Instance.GunStore.OnBuyClick(rifle);
            Assert.Equal(bought, Ui("GunStore/GunPurchased").activeSelf);
            Assert.Equal(!bought, Ui("GunStore/NotEnoughCash").activeSelf);
            Assert.Equal(bought ? "Equipped" : "", rifle.buyText.text);
            // The file must hold either cash 0 with weapon slot 0 unlocked, or the untouched 999
            // with the slot still locked.
            Assert.Equal((bought ? 0 : cash, bought ? 1 : 0), (Saved().actualTotalCash, Saved().listOfUnlockedWeapons[0]));
            // A second click must not charge again: cash stays 0 after a purchase, and stays 999
            // in the short case.
            UIManager.Instance.GunStore.OnBuyClick(rifle);
            Assert.Equal(bought ? 0 : cash, Cash);

            // Only a bought rifle is armed by ChangeWeapon.
            Press("ChangeWeapon");
            Assert.Equal(bought, Hero.weaponState == Pedestrian.cWeaponState.arming && Hero.CurrentWeapon.gunName == "Rifle");
        }

        [Fact]
        public void DanceBarHeroDancesWhenIdleAndDancersReact()
        {
            StartWithCash(1000);
            EnterDanceBar();
            Pedestrian dancer = W("DanceBarInterior/Dancer1").GetComponent<Pedestrian>();
            // After 4.5 s the hero is still idle while the dancer dances; one more second and the
            // hero dances too.
            EngineHost.RunSeconds(4.5f);
            Assert.Equal(Pedestrian.cPedState.idle, Hero.pedState);
            Assert.Equal(Pedestrian.cPedState.dancing, dancer.pedState);
            EngineHost.RunSeconds(1f);
            Assert.Equal(Pedestrian.cPedState.dancing, Hero.pedState);

            // The hero is put 1.5 units behind the dancer, facing the same way. Three frames later
            // the dancer stops; the gesture then makes it kill and attack within 2.1 s.
            Hero.transform.position = dancer.transform.position - 1.5f * dancer.transform.forward;
            Hero.transform.rotation = dancer.transform.rotation;
            EngineHost.RunFrames(3);
            Assert.Equal(Pedestrian.cPedState.idle, dancer.pedState);
            Press("MiddleFinger");
            EngineHost.RunSeconds(2.1f);
            Assert.Equal(Pedestrian.cAIState.killing, dancer.AIState);
            Assert.True(dancer.attacking);

            UseDoor("DanceBar", "ExitBuilding");
            Near(W("DanceBar/ExitPoint").transform.position, Hero.transform.position);
            Assert.False(W("DanceBarInterior").activeSelf);
            // Leaving the bar hides the interior and calms the dancer, and six more seconds
            // outside must not start the hero dancing.
            Assert.Equal(Pedestrian.cAIState.peace, dancer.AIState);
            EngineHost.RunSeconds(6f);
            Assert.NotEqual(Pedestrian.cPedState.dancing, Hero.pedState);
        }

        [Fact]
        public void PickAndDropButtonsCarryACitizenToSafety()
        {
            // A saved PlayerData with mission 9 is written before loading, and up to 63 seconds
            // are run while waiting for its popup.
            DataSerialization.Save(new PlayerData().FileName, new PlayerData { currentMission = 9 });
            LoadGame();
            Assert.True(RunUntil(() => Ui("MissionUI/MissionPopUp").activeSelf, 63f));
            UIManager.Instance.Mission.OnOkButtonClick();
            GameObject pick = UIManager.Instance.pickPedButton, drop = UIManager.Instance.dropPedButton;
            Transform citizen = W("Citizen1").transform, home = citizen.parent;
            // Half a unit from the citizen only the pick button shows. After picking and moving to
            // RescuePoint, the citizen sits at the hero's CarryPoint and only drop shows.
            Hero.transform.position = citizen.position + new Vector3(0f, 0f, -0.5f);
            EngineHost.RunFrames(2);
            Assert.True(pick.activeSelf && !drop.activeSelf);

            pick.GetComponent<Button>().onClick.Invoke();
            Hero.transform.position = W("RescuePoint").transform.position - new Vector3(0f, 1.05f, 0f);
            EngineHost.RunFrames(2);
            Assert.Equal(Hero.transform.Find("CarryPoint").position, citizen.position);
            Assert.True(!pick.activeSelf && drop.activeSelf);

            drop.GetComponent<Button>().onClick.Invoke();
            // Dropping returns the citizen to its original parent, and it is deactivated within
            // 7.1 seconds.
            Assert.Same(home, citizen.parent);
            EngineHost.RunSeconds(7.1f);
            Assert.False(citizen.gameObject.activeSelf);
        }

        [Fact]
        public void ShotHeroBleedsDiesAndIsRevivedAtTheHospitalForAMedPack()
        {
            StartWithCash(1000);
            // A steady shooter (no dispersion) 8.4 m off: its 0.8 m bullet steps land inside the hero.
            GameObject gangster = W("Gangster");
            gangster.SetActive(true);
            // Only this Rifle's dispersion is cleared. The hero must first be hurt but alive with
            // the blood screen shown, then die within six seconds.
            gangster.transform.Find("Weapons/WeaponsContainer/Rifle").GetComponent<GenericWeapon>().dispersionFactor = 0f;
            Hero.transform.position = gangster.transform.position - new Vector3(0f, 0f, 8.4f);
            Assert.True(RunUntil(() => Hero.life < 100f, 6f));
            Assert.True(Hero.GetAlive());
            Assert.True(Ui("BloodScreen").activeSelf);
            Assert.True(RunUntil(() => !Hero.GetAlive(), 6f));
            // Wasted is up just after 3 s from death and gives way to MedPack 3 s later.
            EngineHost.RunSeconds(3.05f);
            Assert.True(Ui("Wasted").activeSelf);
            Assert.False(Ui("GameUI").activeSelf);
            EngineHost.RunSeconds(3f);
            Assert.False(Ui("Wasted").activeSelf);
            Assert.True(Ui("MedPack").activeSelf);

            // Paying revives with full life at the hospital spawn point and spends the seeded
            // 1000. It also brings back GameUI and the minimap, with the drop button off.
            Ui("MedPack").GetComponent<MedPack>().OnMedPackClick();
            Assert.False(Ui("MedPack").activeSelf);
            Assert.Equal(0, Cash);
            Assert.True(Hero.GetAlive() && Hero.life == 100f);
            Near(W("HospitalSpawnPoint").transform.position, Hero.transform.position);
            Assert.True(Ui("GameUI").activeSelf && Ui("MiniMap").activeSelf);
            Assert.False(UIManager.Instance.dropPedButton.activeSelf);
        }

        [Theory]
        [InlineData(1000, false)]
        [InlineData(999, true)]
        public void MedPackScreenAsksFor1000OrAVideo(int cash, bool shortOfCash)
        {
            StartWithCash(cash);
            Hero.DieForcefully();
            // DieForcefully followed by 6.05 s reaches the MedPack screen (3 s to Wasted plus 3
            // s), and NotEnoughMoney shows only for 999. Watching the video revives the hero in
            // both cases without charging and sets the ads key to 1.
            EngineHost.RunSeconds(6.05f);
            Assert.Equal(shortOfCash, Ui("MedPack/NotEnoughMoney").activeSelf);
            Ui("MedPack").GetComponent<MedPack>().OnWatchVidoClick();
            Assert.False(Ui("MedPack").activeSelf);
            Assert.Equal((cash, 1), (Cash, PlayerPrefs.GetInt("ads")));
            Assert.True(Hero.GetAlive());
            Near(W("HospitalSpawnPoint").transform.position, Hero.transform.position);
        }

        [Fact]
        public void PooledPedestriansWanderAtTheSpawnersNearTheHero()
        {
            LoadGame();
            Pedestrian[] peds = Pool();
            // Two pooled pedestrians, each bound to a different spawner; after 10 s at least one
            // is more than a unit from its spawner.
            Assert.Equal(2, peds.Length);
            Assert.All(peds, p => Assert.True(p.gameObject.activeSelf && p.LinkedSpawner));
            Assert.NotSame(peds[0].LinkedSpawner, peds[1].LinkedSpawner);
            EngineHost.RunSeconds(10f);
            Assert.Contains(peds, p => Vector3.Distance(p.transform.position, p.LinkedSpawner.transform.position) > 1f);

            // At 100 units away both are deactivated and unbound within 3 s; back at the origin
            // both return. The spawner test uses Unity's object truth check, so a null or
            // destroyed spawner counts as unbound.
            Hero.transform.position = new Vector3(0f, 0f, -100f);
            EngineHost.RunSeconds(3f);
            Assert.All(peds, p => Assert.True(!p.gameObject.activeSelf && !p.LinkedSpawner));
            Hero.transform.position = Vector3.zero;
            EngineHost.RunSeconds(3f);
            Assert.All(peds, p => Assert.True(p.gameObject.activeSelf && p.LinkedSpawner));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ScaredPedestriansFleeAngryOnesChase(bool angry)
        {
            LoadGame();
            Pedestrian ped = Pool()[0];
            // Starting 6 units away, a chasing pedestrian must close to under 2 within 2 s and a
            // scared one must get beyond 10. The distance is shown as the failure message.
            ped.transform.position = Hero.transform.position + new Vector3(6f, 0f, 0f);
            if (angry)
            {
                ped.TurnToKillingState();
            }
            else
            {
                ped.Scare();
            }
            EngineHost.RunSeconds(2f);
            float distance = Vector3.Distance(ped.transform.position, Hero.transform.position);
            Assert.True(angry ? distance < 2f : distance > 10f, distance.ToString());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CashGiverPaysOnlyTheHeroOnFoot(bool driving)
        {
            LoadGame();
            GameObject giver = W("CashGiver");
            // When driving, the FoodTruck itself is moved onto the giver, so the giver stays
            // active and cash stays 0. On foot the giver is used up and pays one of 100, 200, 300
            // or 500, saved at once with the money sound playing.
            Transform body = driving ? W("FoodTruck").transform : Hero.transform;
            if (driving)
            {
                GetIn(body);
                Assert.True(RunUntil(() => Driven.transform == body, 4f));
            }
            body.position = giver.transform.position;
            EngineHost.RunFrames(2);
            Assert.Equal(driving, giver.activeSelf);
            Assert.Contains(Cash, driving ? new[] { 0 } : new[] { 100, 200, 300, 500 });
            Assert.Equal(Cash, Saved().actualTotalCash);
            Assert.Equal(!driving, GameObject.Find("MissionManager/GetMoneySound").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void KillRewardPopsUpTheCashReceived()
        {
            LoadGame();
            GameObject popUp = Ui("CashRecieved");
            foreach (Pedestrian ped in Pool())
            {
                // Each hit of 1000 at Spine1 must show the popup with "$", a tab and 200. The
                // popup must close within 1.1 s before the next hit, so two pooled pedestrians add
                // up to 400 on disk.
                ped.Hit(ped.transform.position, 45f, 1000f, true, false, false, "Spine1");
                Assert.True(popUp.activeSelf);
                Assert.Equal("$\t200", popUp.transform.Find("Amount").GetComponent<Text>().text);
                Assert.True(RunUntil(() => !popUp.activeSelf, 1.1f));   // the tween's end closes it
            }
            Assert.Equal(400, Saved().actualTotalCash);
            Assert.True(GameObject.Find("MissionManager/GetMoneySound").GetComponent<AudioSource>().isPlaying);
        }

        [Theory]
        [InlineData(new int[0], new[] { 0 })]
        [InlineData(new[] { 10 }, new[] { 2, 0 })]
        [InlineData(new[] { 9, 11 }, new[] { 1, 3, 0 })]
        public void OutfitChangeStepsThroughUnlockedOutfits(int[] unlocked, int[] steps)
        {
            ConfigSaver.LoadIfNotExists();
            foreach (int i in unlocked)
            {
                // Unlocks are set on the live config before loading. With property 10 the first
                // change picks outfit 2 and the next goes to 0; with 9 and 11 it goes 1, 3, 0;
                // with none it stays at 0.
                ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedProperties[i] = 1;
            }
            LoadGame();
            Renderer suit = Hero.transform.Find("PedBase/H_DDS_CrowdRes").GetComponent<Renderer>();
            foreach (int outfit in steps)
            {
                OutfitManager.OUTFIT_MANAGER.ChangeOutfit();
                EngineHost.RunFrames(1);
                // Each step must reach both the live config and the file, and the suit's material
                // must be that entry of outfitMaterialList.
                Assert.Equal((outfit, outfit), (ConfigSaver.CONFIG_SAVER.parameters.selectedOufit, Saved().selectedOufit));
                Assert.Same(OutfitManager.OUTFIT_MANAGER.outfitMaterialList[outfit], suit.material);
            }
        }

        [Fact]
        public void MiniMapFollowsTheHeroAndKeepsIconsInRange()
        {
            LoadGame();
            // MiniMapManager's indicators: fog, player arrow, then the FoodTruck's.
            Transform[] marks = GameObject.Find("_INDICATORS").transform.Cast<Transform>().ToArray();
            // Indices 1 and 2 depend on the child order described above.
            Transform arrow = marks[1], truck = marks[2], mapCamera = GameObject.Find("MiniMapManager/MiniMapCamera").transform;
            Hero.transform.position = new Vector3(40f, 0f, -20f);
            EngineHost.RunSeconds(0.25f);
            // With the hero at (40, 0, -20), the arrow sits at height 350 and the map camera is
            // centred on x 40, z -20, while the FoodTruck icon sits at (10, 300, -20).
            Assert.Equal(new Vector3(40f, 350f, -20f), arrow.position);
            Assert.Equal((40f, -20f), (mapCamera.position.x, mapCamera.position.z));
            Near(new Vector3(10f, 300f, -20f), truck.position, 0.01f);
            // Activating Contact adds exactly one indicator child.
            W("Contact").SetActive(true);
            EngineHost.RunSeconds(0.25f);
            Assert.Equal(marks.Length + 1, GameObject.Find("_INDICATORS").transform.childCount);

            GetIn(W("FoodTruck").transform);
            Assert.True(RunUntil(() => Driven.name == "FoodTruck", 4f));
            EngineHost.RunSeconds(0.25f);
            // Once the truck is being driven, its own indicator is parked at 99999 on every axis.
            Assert.Equal(99999f * Vector3.one, truck.position);

            // With the truck at x 150, the GunStore icon must lie 130 units from the hero on the
            // ground plane, to 2 decimals, and be rotated like the map camera.
            Driven.transform.position = new Vector3(150f, 0f, -20f);
            EngineHost.RunSeconds(0.25f);
            Transform icon = W("GunStore/MapIcon").transform;
            Vector3 from = Hero.transform.position;
            Assert.Equal(130f, Vector3.Distance(new Vector3(from.x, 0f, from.z), new Vector3(icon.position.x, 0f, icon.position.z)), 2);
            Assert.Equal(mapCamera.rotation, icon.rotation);
        }

        [Fact]
        public void PauseStopsTheHeroSetsSensitivityAndResumesOrQuitsToTheMenu()
        {
            LoadGame();
            GameObject pause = Ui("PauseScreen");
            pause.SetActive(true);
            Slider slider = pause.transform.Find("Sensitivity").GetComponent<Slider>();
            // Sensitivity starts at 1; setting 1.6 stores it in PlayerPrefs and gives a look turn
            // speed of 0.8 to three decimals.
            Assert.Equal(1f, slider.value);
            slider.value = 1.6f;
            pause.GetComponent<PauseScreen>().OnSensitivityChange();
            Assert.Equal(1.6f, PlayerPrefs.GetFloat("Sensitivity"));
            Assert.Equal(0.8f, Hero.freeLookCam.turnSpeed, 3);

            Vector3 start = Hero.transform.position;
            // While paused, forward stick leaves the hero in place; after resuming, one second
            // moves him more than 3 units.
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
            EngineHost.RunSeconds(1f);
            Near(start, Hero.transform.position);
            pause.GetComponent<PauseScreen>().OnResumeClick();
            pause.SetActive(false);
            EngineHost.RunSeconds(1f);
            Assert.True(Vector3.Distance(start, Hero.transform.position) > 3f);
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 0f);

            using (LocalWebServer server = LocalWebServer.Start())
            {
                // The main-menu request goes through a local server set as http_proxy for one
                // frame, and the variable is cleared before the server is disposed.
                Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
                pause.SetActive(true);
                pause.GetComponent<PauseScreen>().OnMainMenuClick();
                EngineHost.RunFrames(1);
                Environment.SetEnvironmentVariable("http_proxy", null);
            }
            // The menu's _ManageUI is present and MainPedestrian is gone; a new LoadGame must then
            // respond to the stick again.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<_ManageUI>());
            Assert.Null(GameObject.Find("MainPedestrian"));
            LoadGame();
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", 1f);
            EngineHost.RunSeconds(1f);
            Assert.True(Vector3.Distance(start, Hero.transform.position) > 3f);
        }

        [Fact]
        public void InAppVideoCreditsAThousand()
        {
            StartWithCash(2000);
            PlayerPrefs.SetInt("ads", 0);
            Ui("InApp").GetComponent<IAPScreen>().OnWatchVideoClick();
            // Starting from 2000, the video adds 1000 live and on disk and sets ads to 1. The
            // success screen shows old, added and total cash.
            Assert.Equal((3000, 3000, 1), (Cash, Saved().actualTotalCash, PlayerPrefs.GetInt("ads")));
            string[] texts = { "OldCash", "NewCash", "TotalCash" };
            Assert.Equal(new[] { "$ 2000", "$ 1000", "$ 3000" }, texts.Select(t => Ui("PurchaseSuccess/" + t).GetComponent<Text>().text));
        }

        /// <summary>
        /// Billing store that records the product id it was asked for and reports every purchase as
        /// paid.
        /// </summary>
        sealed class PaidStore : IBillingStore
        {
            public string Asked;

            public bool Purchase(string productId)
            {
                Asked = productId;
                return true;
            }
        }

        [Theory]
        [InlineData("On1000CashClick", Constant.CASH_1000, false, 0)]
        [InlineData("On1000CashClick", Constant.CASH_1000, true, 1000)]
        [InlineData("On4999CashClick", Constant.CASH_4999, true, 4999)]
        [InlineData("On10000CashClick", Constant.CASH_10000, true, 10000)]
        public void InAppCashIsCreditedOnlyWhenPaid(string button, string product, bool paid, int credited)
        {
            LoadGame();
            IBillingStore unpaid = Billing.Store;
            PaidStore store = new PaidStore();
            Billing.Store = paid ? store : unpaid;
            try
            {
                // Reflection calls the named public click handler; a wrong name makes GetMethod
                // return null, so Invoke throws.
                typeof(IAPScreen).GetMethod(button).Invoke(Ui("InApp").GetComponent<IAPScreen>(), null);
            }
            finally
            {
                // Restoring in finally puts the original store back even if the invoked handler
                // throws.
                Billing.Store = unpaid;
            }
            Assert.True(Logged("Billing: " + product + (paid ? " paid" : " unpaid")));
            // Asked stays null in the unpaid case because PaidStore is created but never
            // installed, and nothing is credited.
            Assert.Equal(paid ? product : null, store.Asked);
            Assert.Equal((credited, credited), (Cash, Saved().actualTotalCash));
        }

        [Fact]
        public void ContextButtonsShowNearVehiclesAndDoors()
        {
            LoadGame();
            GameObject vehicle = Ui("GameUI/InteractiveButton/VehicleButton"), door = Ui("GameUI/InteractiveButton/BuildingButton");
            Transform truck = W("FoodTruck").transform;
            // Standing 2 units to the truck's left and facing its right axis, i.e. toward it,
            // shows the vehicle button within three frames.
            Hero.transform.position = truck.position - 2f * truck.right;
            Hero.transform.rotation = Quaternion.LookRotation(truck.right);
            EngineHost.RunFrames(3);
            Assert.True(vehicle.activeSelf);
            Hero.transform.position = W("RoofTop").transform.position;
            EngineHost.RunFrames(2);
            Assert.False(vehicle.activeSelf);
            Assert.True(door.activeSelf);
            Hero.transform.position = Vector3.zero;
            EngineHost.RunFrames(2);
            Assert.False(door.activeSelf);

            // The People button is switched directly rather than by standing near someone.
            InputManager.INPUT_MANAGER.ToggleInteractionButton(InteractionButtonType.People, true);
            Assert.True(Ui("GameUI/InteractiveButton/PeopleButton").activeSelf);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MessagesShowForTheirTime(bool special)
        {
            LoadGame();
            Text text = GameObject.Find("Canvas").transform.Find(special ? "SpecialText" : "GenericText").GetComponent<Text>();
            // The cast gives both branches the same delegate type, so the conditional compiles.
            Action<string, float> show = special ? (Action<string, float>)InputManager.INPUT_MANAGER.ShowSpecialInformation : InputManager.INPUT_MANAGER.ShowGenericInformation;
            show("FIRST", 1f);
            EngineHost.RunSeconds(0.5f);
            // SECOND replaces FIRST after 0.5 s. At 1.4 s it still shows, although FIRST would
            // have ended at 1.0; by 1.6 s it is gone, 1.1 s after its own start.
            show("SECOND", 1f);
            EngineHost.RunSeconds(0.9f);
            Assert.True(text.gameObject.activeSelf);
            Assert.Equal("SECOND", text.text);
            EngineHost.RunSeconds(0.2f);
            Assert.False(text.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("RoofTop", "FIRST_ROOFTOP")]
        [InlineData("DanceBar", "FIRST_DANCE_BAR")]
        [InlineData("GunStore", "FIRST_WEAPON_UNLOCKED")]
        [InlineData("Bicycle", "CYCLE_RIDE")]
        public void GameEventsReportTheirAchievement(string deed, string achievement)
        {
            Social.localUser.Authenticate(success => { });
            StartWithCash(1000);
            switch (deed)
            {
                case "RoofTop": UseDoor("RoofTop", "EnterBuilding"); break;
                case "DanceBar": EnterDanceBar(); break;
                // The store UI is opened directly and Card1 is bought without walking in; the
                // seeded 1000 covers its price.
                case "GunStore": UIManager.Instance.GunStore.gameObject.SetActive(true); UIManager.Instance.GunStore.OnBuyClick(Ui("GunStore/Card1").GetComponent<WeaponUI>()); break;
                case "Bicycle": GetIn(W("Bicycle").transform); break;
            }
            // Each deed must log a ReportProgress line carrying its achievement's id.
            Assert.True(Logged("ReportProgress YOUR_ACHIEVEMENT_" + achievement + "_ID"));
        }
    }
}
