// Hero jobs of the "_GBA" scene (spawn, walking and turning, falling, swimming, flying, web, climbing,
// weapons, shooting, grenade, bazooka, interactions, timer bomb) from their input to their result,
// and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using ZENVOVIK;

namespace Game.Tests
{
    public class HeroTests : GameTest
    {
        /// <summary>
        /// The handle is read on each use rather than cached, so after a scene load it gives the
        /// hero that scene made.
        /// </summary>
        static Pedestrian Hero { get { return Pedestrian.MAIN_PEDESTRIAN; } }

        /// <summary>
        /// Paths are relative to the hero's root. Transform.Find gives null for a missing part, and
        /// several asserts rely on that, such as a mesh moved off the rig or a bomb reparented
        /// away.
        /// </summary>
        static Transform Part(string path)
        {
            return Hero.transform.Find(path);
        }

        /// <summary>
        /// Looks up the spawn points, targets and pedestrians that the tests aim at, all of which
        /// sit under the scene's "World" root.
        /// </summary>
        static Transform World(string path)
        {
            return GameObject.Find("World").transform.Find(path);
        }

        /// <summary>
        /// Only the current state of animator layer 0 counts, so a clip that a transition is still
        /// moving towards is not yet reported as playing.
        /// </summary>
        static bool Plays(Pedestrian ped, string clip)
        {
            return ped.transform.Find("PedBase").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(clip);
        }

        static void Stick(float vertical)
        {
            // Only the vertical axis is set, and it stays set across frames until a later call
            // changes it, so tests that need the hero to stop call Stick(0f).
            CrossPlatformInputManager.SetAxis("Joystick_Vertical", vertical);
        }

        static void Place(Vector3 at, float yaw = 0f)
        {
            Hero.transform.position = at;
            Hero.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            // Four frames let physics and the hero's own update react to the move before anything
            // is read. The interaction tests rely on this when they read isPlayerNearBy straight
            // after Place.
            EngineHost.RunFrames(4);
        }

        // The gun in the hero's hand ("-" for none); the HUD shows its picture.
        static string Gun()
        {
            foreach (Transform gun in Part("Weapons/WeaponsContainer"))
            {
                // The first active gun wins. Its sprite must also be the HUD's gunImage sprite, so
                // a gun shown in hand with a stale HUD picture fails here instead of returning a
                // name.
                if (gun.gameObject.activeSelf)
                {
                    Assert.Same(gun.GetComponent<GenericWeapon>().gunSprite, WeaponManager.WEAPON_MANAGER.gunImage.sprite);
                    return gun.name;
                }
            }
            return "-";
        }

        static string FlyButtons()
        {
            UIManager ui = UIManager.Instance;
            // The order is fixed as fly, boost, land, so on the ground this reads "FlyButton" and
            // in flight "FlyBoostButton,LandButton". An empty string means no fly button is shown.
            return string.Join(",", new[] { ui.flyButton, ui.flyBoostButton, ui.landButton }.Where(b => b.activeSelf).Select(b => b.name));
        }

        // Attack1Button unarmed starts the web clip; its SpiderHandStart event fires the strand.
        static void FireWeb()
        {
            // The button is held for the default two frames, so the clip is already current on
            // release. The strand is asserted hidden until the clip's event fires, which the 0.2 s
            // run reaches.
            Hold("Attack1Button");
            Assert.True(Plays(Hero, "SpiderHandStart"));
            Assert.False(Part("FireWeb").gameObject.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.True(Part("FireWeb").gameObject.activeSelf);
        }

        // Each of the hero's parts sits on its same-named bone of the rig under body.
        static void AssertPartsOnRig(Transform body, int hero)
        {
            foreach (string bone in Example.Scenes.HeroBones)
            {
                // The path goes pelvis, bone, the part named as the bone, then the hero-numbered
                // suit: with hero 1 and a bone B it is Bip001/Bip001 Pelvis/B/B/Hero1Suit.
                Assert.NotNull(body.Find("Bip001/Bip001 Pelvis/" + bone + "/" + bone + "/Hero" + hero + "Suit"));
            }
        }

        // The spawn point is drawn at random: seed 1 draws the first, seed 2 the second.
        [Theory]
        [InlineData(1, 1.81f, 1, "PlayerSpawnPoint1")]
        [InlineData(2, 1.7f, 2, "PlayerSpawnPoint2")]
        public void SceneStartSpawnsTheChosenHeroUnderTheCameraAndIcons(int chosen, float height, int seed, string spawn)
        {
            // The seed is set before the scene loads so that the spawn draw made at scene start
            // repeats. It overrides the base constructor's seed of 1.
            UnityEngine.Random.InitState(seed);
            PlayerPrefs.SetInt("Player", chosen);
            EngineHost.LoadScene(Constant.GAME_SCENE);
            EngineHost.RunFrames(2);

            GameObject hero = GameObject.Find("MainPedestrian");
            Assert.Same(hero, Hero.gameObject);
            Assert.Same(Hero, MainManager.MAIN_MANAGER.mainCharacter);
            Near(World(spawn).position, hero.transform.position);
            Assert.Same(Part("mainFocus"), Camera.main.transform.parent);
            AssertPartsOnRig(Part("PedBase"), chosen);
            // Once its parts are on the rig, the chosen hero's mesh holder is gone. The other
            // hero's holder stays: 3 - chosen turns 1 into 2 and 2 into 1.
            Assert.Null(Part("PedBase/Hero" + chosen + "Mesh"));
            Assert.NotNull(Part("PedBase/Hero" + (3 - chosen) + "Mesh"));
            // The collider height depends on the chosen hero: 1.81 for hero 1 and 1.7 for hero 2.
            Assert.Equal(height, hero.GetComponent<BoxCollider>().size.y);

            // The icon is checked only after the hero jumps to (300, 0, 0) and a frame runs, so
            // (170, 50, 0) is where it is expected with the hero there.
            hero.transform.position = new Vector3(300f, 0f, 0f);
            EngineHost.RunFrames(1);
            Near(new Vector3(170f, 50f, 0f), World("GunStore/MapIcon").position);
        }

        // CharacterSetterForScene makes the same swap on a scene's own rig.
        [Fact]
        public void SceneSetterMovesEveryPartOfTheChosenHeroOntoTheRig()
        {
            PlayerPrefs.SetInt("Player", 1);
            GameObject stage = Example.Scenes.Root("Stage");
            Example.Scenes.Rig(stage);
            Example.Scenes.Add<CharacterSetterForScene>(stage, "m_TempCharacters", new[] { Example.Scenes.HeroModel("Hero1") },
                "m_SkinnedMeshCharacters", new[] { Example.Scenes.Child(stage, "Hero1Mesh") });
            // The stage is activated only after the setter and its lists are attached, then two
            // frames run so the swap is done before the asserts.
            stage.SetActive(true);
            EngineHost.RunFrames(2);

            AssertPartsOnRig(stage.transform, 1);
            Assert.Null(stage.transform.Find("Hero1Mesh"));
        }

        /// <summary>
        /// Drag offsets are measured from the press point (200, 200): 100 up runs at 6 m/s, 60 up
        /// walks at 2, 100 down runs backward at 4, and 100 sideways strafes at 2. vx and vz are
        /// the metres covered in the one second.
        /// </summary>
        [Theory]
        [InlineData(0, 100, "RunForward", 0f, 6f)]
        [InlineData(0, 60, "walking 0", 0f, 2f)]
        [InlineData(0, -100, "RunBackward", 0f, -4f)]
        [InlineData(-100, 0, "strafeLeft", -2f, 0f)]
        [InlineData(100, 0, "strafeRight", 2f, 0f)]
        public void JoystickMovesTheHeroWithClipAndFootsteps(int dx, int dy, string clip, float vx, float vz)
        {
            LoadGame();
            Vector3 start = Hero.transform.position;
            JoystickArea area = Ui("GameUI/JoystickArea").GetComponent<JoystickArea>();
            area.OnPointerDown(new PointerEventData { position = new Vector2(200f, 200f) });
            // There is a press and a drag but no pointer up, so the stick stays deflected for the
            // whole second like a held thumb.
            area.OnDrag(new PointerEventData { position = new Vector2(200f + dx, 200f + dy) });
            EngineHost.RunSeconds(1f);

            Near(start + new Vector3(vx, 0f, vz), Hero.transform.position);
            Assert.True(Plays(Hero, clip));
            // The shoot buttons hide while the hero moves and come back once he stands idle after
            // the release.
            Assert.False(UIManager.Instance.shootButtonContainer.activeSelf);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.gameObject == Hero.gameObject && s.clip != null);
            Assert.False(Logged("Exception"));   // the clips' OnFootSound events play through SoundManager

            // After the release he must stop within 0.5 s, at most 0.15 m from where the second of
            // movement left him, and return to the idle clip.
            area.OnPointerUp(new PointerEventData { position = new Vector2(200f + dx, 200f + dy) });
            EngineHost.RunSeconds(0.5f);
            Near(start + new Vector3(vx, 0f, vz), Hero.transform.position, 0.15f);
            Assert.True(Plays(Hero, "vincent@idlenormal"));
            Assert.True(UIManager.Instance.shootButtonContainer.activeSelf);
        }

        // The touchpad turns the hero by turnSpeed (the sensitivity's half) degrees a frame.
        [Fact]
        public void LookTouchpadTurnsTheHeroAndHisWalk()
        {
            LoadGame();
            Vector3 start = Hero.transform.position;
            // The hero turns 0.5 degrees a frame: 180 frames (3.6 s at 0.02 s a frame) turn him
            // from yaw 0 to 90, so he faces +X.
            CrossPlatformInputManager.SetAxis("MoveTouchpad_X", 1f);
            EngineHost.RunFrames(180);
            CrossPlatformInputManager.SetAxis("MoveTouchpad_X", 0f);
            Assert.Equal(90f, Hero.transform.eulerAngles.y, 1);

            // A stick of 0.6 is a walk, 2 m/s in the joystick cases, so one second now carries him
            // 2 m along +X instead of +Z.
            Stick(0.6f);
            EngineHost.RunSeconds(1f);
            Near(start + new Vector3(2f, 0f, 0f), Hero.transform.position);
        }

        // Off the roof's edge he falls (no control) and lands on the ground, then runs on.
        [Fact]
        public void HeroRunningOffTheRoofFallsLandsAndRunsOn()
        {
            LoadGame();
            // (3, 20, 33) is on the roof at y 20. Facing +Z at full stick, he reaches its edge and
            // starts falling within a second.
            Place(new Vector3(3f, 20f, 33f));
            Near(new Vector3(3f, 20f, 33f), Hero.transform.position);
            Stick(1f);
            Assert.True(RunUntil(() => Plays(Hero, "Falling"), 1f));
            Assert.Equal(Pedestrian.cPedState.falling, Hero.pedState);
            float edge = Hero.transform.position.z;
            EngineHost.RunSeconds(1f);
            // He has no control while falling: z stays at the edge value to three decimals though
            // the stick is still full ahead, and y drops more than 3 m in the second.
            Assert.Equal(edge, Hero.transform.position.z, 3);
            Assert.True(Hero.transform.position.y < 17f);

            // By 2.5 s after the edge he has landed at y 0 and runs on more than 2 m past it.
            EngineHost.RunSeconds(1.5f);
            Assert.Equal(Pedestrian.cPedState.running, Hero.pedState);
            Assert.True(Hero.transform.position.z > edge + 2f);
            Near(new Vector3(3f, 0f, Hero.transform.position.z), Hero.transform.position);
        }

        [Fact]
        public void WadingIntoTheWaterSwimsAtRunSpeedWithActionsOff()
        {
            LoadGame();
            // Yaw 270 faces -X, and half a second of walking from x -39.5 takes him into the
            // water.
            Place(new Vector3(-39.5f, 0f, -40f), 270f);
            Stick(0.6f);
            EngineHost.RunSeconds(0.5f);
            Assert.True(Hero.Swimming);
            Assert.True(Plays(Hero, "Swim_Crawl"));
            float x = Hero.transform.position.x;
            EngineHost.RunSeconds(1f);
            // A stick of 0.6 would walk at 2 m/s on land, yet swimming covers 6 m in the second,
            // the run speed of the joystick cases.
            Assert.Equal(x - 6f, Hero.transform.position.x, 2);

            // Attack is ignored in the water: after the press, attacking stays false.
            Hold("Attack1Button");
            Assert.False(Hero.attacking);
        }

        [Fact]
        public void FlyTakesOffBoostsAndLandsSwappingTheHudButtons()
        {
            LoadGame();
            Vector3 start = Hero.transform.position;
            Assert.Equal("FlyButton", FlyButtons());
            // Take-off swaps the fly button for boost and land, and 7 s then let him climb and
            // level out between 30 and 30.1 m.
            Hold("Fly");
            Assert.Equal("FlyBoostButton,LandButton", FlyButtons());
            EngineHost.RunSeconds(7f);
            Assert.InRange(Hero.transform.position.y, 30f, 30.1f);
            Assert.Equal(Pedestrian.cPedState.fly, Hero.pedState);
            Assert.True(Plays(Hero, "FlyBlend"));

            // At full stick he flies 30 m along +Z in one second, checked to one decimal.
            Stick(1f);
            EngineHost.RunSeconds(1f);
            Assert.Equal(start.z + 30f, Hero.transform.position.z, 1);
            Assert.True(Part("FlyEffect").gameObject.activeSelf);
            // With boost held, that second must cover more than 45 m, going from start.z + 30 to
            // beyond start.z + 75. After the release he is back to 30 m a second.
            CrossPlatformInputManager.SetButtonDown("FlyBoost");
            EngineHost.RunSeconds(1f);
            Assert.True(Hero.transform.position.z > start.z + 75f);
            CrossPlatformInputManager.SetButtonUp("FlyBoost");
            float z = Hero.transform.position.z;
            EngineHost.RunSeconds(1f);
            Assert.Equal(z + 30f, Hero.transform.position.z, 1);

            // With the stick at rest, Land drops him into falling. Three seconds later he is idle
            // on the ground within 0.1 m of where the last flight second ended, so he has drifted
            // no further forward.
            Stick(0f);
            Hold("Land");
            Assert.Equal("FlyButton", FlyButtons());
            Assert.Equal(Pedestrian.cPedState.falling, Hero.pedState);
            EngineHost.RunSeconds(3f);
            Assert.Equal(Pedestrian.cPedState.idle, Hero.pedState);
            Near(new Vector3(start.x, 0f, z + 30f), Hero.transform.position, 0.1f);
        }

        // Facing the "Building" tower 25 m ahead, or open ground.
        [Theory]
        [InlineData(0f, true)]
        [InlineData(180f, false)]
        public void WebZipsTheHeroToABuildingOrRetractsOnAMiss(float yaw, bool hit)
        {
            LoadGame();
            Place(new Vector3(3f, 0f, 0f), yaw);
            FireWeb();
            EngineHost.RunSeconds(3f);

            // After 3 s the strand is gone either way. A hit leaves him climbing at z 25 on the
            // tower face, and a miss leaves him idle where he stood, at z 0.
            Assert.False(Part("FireWeb").gameObject.activeSelf);
            Assert.False(Hero.throwWeb);
            Assert.False(Hero.attacking);
            Assert.Equal(hit, Hero.isClimbing);
            Assert.Equal(hit ? 25f : 0f, Hero.transform.position.z, 0);
            Assert.True(Plays(Hero, hit ? "Climb" : "vincent@idlenormal"));
        }

        // Climbs at x = 3: above x = 0 the rooftop's ExitBuilding trigger stops the dismount ray.
        [Fact]
        public void AfterTheWebHitTheHeroClimbsAndDismountsOnTheRoof()
        {
            LoadGame();
            Place(new Vector3(3f, 0f, 0f));
            FireWeb();
            EngineHost.RunSeconds(3f);
            // The power button is hidden while he climbs and comes back at the top dismount.
            Assert.False(UIManager.Instance.powerButton.activeSelf);

            float y = Hero.transform.position.y;
            // Full stick for 4 s raises him 8 m, a climbing speed of 2 m/s.
            Stick(1f);
            EngineHost.RunSeconds(4f);
            Assert.True(Plays(Hero, "Climb"));
            Assert.Equal(y + 8f, Hero.transform.position.y, 1);
            // He keeps climbing until the top dismount starts within 7 s more, and climbing is
            // then disabled (canClimb is false).
            Assert.True(RunUntil(() => Plays(Hero, "Vine Top Dismount"), 7f));
            Assert.False(Hero.canClimb);
            Assert.True(UIManager.Instance.powerButton.activeSelf);

            // With the stick released, the dismount ends on the roof at y 20, just past the face
            // (z 25 to 26) and not falling. He is still at y 20 one second later.
            Stick(0f);
            EngineHost.RunSeconds(1.5f);
            Assert.False(Hero.isClimbing);
            Assert.NotEqual(Pedestrian.cPedState.falling, Hero.pedState);
            Assert.InRange(Hero.transform.position.z, 25f, 26f);
            Assert.Equal(20f, Hero.transform.position.y, 0);
            EngineHost.RunSeconds(1f);
            Assert.Equal(20f, Hero.transform.position.y, 0);
        }

        [Fact]
        public void ClimbingDownTheHeroDismountsOntoTheGround()
        {
            LoadGame();
            Place(new Vector3(3f, 0f, 0f));
            FireWeb();
            EngineHost.RunSeconds(3f);
            // One second of climbing first lifts him off the ground before the stick reverses.
            Stick(1f);
            EngineHost.RunSeconds(1f);

            // Full stick down reaches the bottom dismount within 2 s, and he still counts as
            // climbing while it plays.
            Stick(-1f);
            Assert.True(RunUntil(() => Plays(Hero, "Vine Bottom Dismount"), 2f));
            Assert.True(Hero.isClimbing);
            EngineHost.RunSeconds(1.5f);
            // Once the dismount ends he is off the wall in walkingBackward, standing on the ground
            // within the 5 cm settle (y from -0.06 to 0).
            Assert.False(Hero.isClimbing);
            Assert.Equal(Pedestrian.cPedState.walkingBackward, Hero.pedState);
            Assert.InRange(Hero.transform.position.y, -0.06f, 0f);
        }

        /// <summary>
        /// Each unlocked string holds a save's weapon flags by index: 0 rifle, 1 grenade, 2
        /// bazooka. Each cycle entry is what Gun() reads after one ChangeWeapon, so the entry count
        /// sets the number of presses. With "101" he goes Rifle, Bazooka, holstered, then wraps to
        /// Rifle. A fourth flag ("0011") adds nothing the cycle shows.
        /// </summary>
        [Theory]
        [InlineData("101", "Rifle,Bazooka,-,Rifle")]
        [InlineData("010", "Grenade,-,Grenade")]
        [InlineData("000", "-,-")]
        [InlineData("0011", "Bazooka,-,Bazooka")]
        public void ChangeWeaponCyclesUnlockedGunsThenHolstersAndUseHandsHolsters(string unlocked, string cycle)
        {
            LoadGameWith(unlocked);
            string seen = string.Join(",", cycle.Split(',').Select(_ =>
            {
                Hold("ChangeWeapon");
                // Each press waits 1.2 s, the same wait Arm uses, so the swap has finished before
                // the hand is read.
                EngineHost.RunSeconds(1.2f);
                return Gun();
            }));
            Assert.Equal(cycle, seen);

            Hold("UseHands");
            EngineHost.RunSeconds(1.2f);
            Assert.Equal("-", Gun());
        }

        [Fact]
        public void RifleFireKillsAPedestrianForCashAndAKill()
        {
            // Only the rifle is unlocked. The first street pedestrian stands 6 m straight ahead of
            // the hero, who faces +Z, and takes 25 frames (0.5 s) of held fire.
            Arm("100");
            Pedestrian ped = StreetPeds()[0];
            Place(ped.transform.position + new Vector3(0f, 0f, -6f));
            Hold("Attack1Button", 25);
            EngineHost.RunSeconds(0.5f);

            // This is one rewarded kill: Kill goes to 1 and 200 cash is saved. The cash is read
            // back from a fresh load of the save.
            Assert.False(ped.GetAlive());
            Assert.Equal(1, PlayerPrefs.GetInt("Kill"));
            Assert.True(Ui("CashRecieved").activeSelf);
            Assert.Equal(200, SavedCash());
        }

        /// <summary>
        /// A hit at speed 45 kills and a hit at 1 does not, since the cut is below 2. Only a dead
        /// peaceful pedestrian hit with freeCashGivers pays 200 and counts a kill, so Kill is
        /// reward / 200, either 1 or 0.
        /// </summary>
        [Theory]
        [InlineData(false, 45f, true, 200)]
        [InlineData(true, 45f, true, 0)]
        [InlineData(false, 45f, false, 0)]
        [InlineData(false, 1f, true, 0)]
        public void KillRewardOnlyForPeacefulPedestrians(bool gangster, float speed, bool freeCashGivers, int reward)
        {
            LoadGame();
            Pedestrian ped = StreetPeds()[0];
            if (gangster)
            {
                // The gangster is switched on here, and one frame lets it start before the hit.
                ped = World("Gangster").GetComponent<Pedestrian>();
                ped.gameObject.SetActive(true);
                EngineHost.RunFrames(1);
            }
            ped.Hit(ped.transform.position, speed, 150f, freeCashGivers, false, false, "Test");
            EngineHost.RunFrames(1);

            Assert.Equal(speed < 2f, ped.GetAlive());
            Assert.Equal(reward / 200, PlayerPrefs.GetInt("Kill"));
            Assert.Equal(reward, SavedCash());
        }

        // The throw clip's event lets the grenade go; it arcs down towards the tower face 10 m ahead
        // and bursts by the pedestrian in front of it (flying straight, it would pass 5 m above him).
        [Fact]
        public void GrenadeArcsOntoItsTargetAndKillsPedestriansInItsRadiusOnly()
        {
            Arm("010");
            Pedestrian near = StreetPeds()[0], far = StreetPeds()[1];
            // The hero stands at z 15 facing +Z, with the tower face 10 m ahead at z 25. The near
            // pedestrian is put 2 m to the side and 2 m short of the face, and the far one stays
            // where it was.
            Place(new Vector3(0f, 0f, 15f));
            near.transform.position = new Vector3(2f, 0f, 23f);
            Hold("Attack1Button");
            Assert.True(Plays(Hero, "GrenadeThrow"));
            // Right after the press the grenade still hangs in the WeaponsContainer, because only
            // the clip's event lets it go.
            Assert.Equal("WeaponsContainer", Part("Weapons/WeaponsContainer/Grenade").parent.name);
            EngineHost.RunSeconds(2f);

            Assert.True(Logged("hit : Grenade"));
            // Only the pedestrian in range dies, which gives one kill's 200 cash, and the grenade
            // stays the gun in hand.
            Assert.False(near.GetAlive());
            Assert.True(far.GetAlive());
            Assert.Equal(200, SavedCash());
            Assert.Equal("Grenade", Gun());
        }

        // Looking down at the ground by his feet, far more than 30 degrees below the grenade: it drops
        // there and bursts.
        [Fact]
        public void GrenadeAimedSteeplyDownDropsAndBursts()
        {
            Arm("010");
            Place(new Vector3(0f, 0f, 15f), 180f);
            // Pitching the camera 40 degrees down aims the throw at the ground. Half a second
            // later the grenade has left the hand (no parent) and is low, with y from 0 to 1.3.
            Camera.main.transform.localRotation = Quaternion.Euler(40f, 0f, 0f);
            Transform grenade = Part("Weapons/WeaponsContainer/Grenade");
            Hold("Attack1Button");
            EngineHost.RunSeconds(0.5f);
            Assert.Null(grenade.parent);
            Assert.InRange(grenade.position.y, 0f, 1.3f);
            EngineHost.RunSeconds(1f);

            Assert.True(Logged("hit : Grenade"));
        }

        // The missile's collider comes on after 0.2 s (8 m), so the car is 14 m off.
        [Fact]
        public void BazookaMissileBlowsUpTheCarItHits()
        {
            Arm("001");
            GameObject truck = World("FoodTruck").gameObject;
            // The hero faces -Z from (-8, 0, -4). canShootBazooka drops as the missile leaves and
            // is back within the second, by which time the truck is switched off and CarBlast
            // counts 1.
            Place(new Vector3(-8f, 0f, -4f), 180f);
            Hold("Attack1Button");
            Assert.False(WeaponManager.WEAPON_MANAGER.canShootBazooka);
            EngineHost.RunSeconds(1f);

            Assert.False(truck.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("CarBlast"));
            Assert.True(WeaponManager.WEAPON_MANAGER.canShootBazooka);
        }

        // Street pedestrians attack or flee (a coin toss); a dance-bar dancer dances on request (the bar
        // entered as the entry screen's video reward does, through EnterDanceBarOnWatchVideo).
        [Theory]
        [InlineData("Slap", false, "SlapWithoutGun", 99f)]
        [InlineData("MiddleFinger", false, "FingerWithoutGun", 100f)]
        [InlineData("DanceRequest", true, "vincent@idlenormal", 100f)]
        public void InteractionButtonsProvokeOrMakeDance(string button, bool dancer, string clip, float life)
        {
            LoadGame();
            Pedestrian ped = StreetPeds()[0];
            if (dancer)
            {
                Hero.EnterDanceBarOnWatchVideo();
                ped = World("DanceBarInterior/Dancer1").GetComponent<Pedestrian>();
            }
            // The hero stands 1.2 m short of the pedestrian along Z, facing him, which is close
            // enough for isPlayerNearBy once Place's frames have run.
            Place(ped.transform.position + new Vector3(0f, 0f, -1.2f));
            Assert.True(ped.isPlayerNearBy);
            Assert.False(Plays(ped, "Dancing"));
            Hold(button);
            Assert.True(Plays(Hero, clip));
            EngineHost.RunSeconds(2.5f);

            // After 2.5 s a slap has cost 1 life (100 to 99) and the finger none. The dancer
            // dances while the hero is back to idle, and a street pedestrian is either attacking
            // (killing) or fleeing.
            Assert.Equal(life, ped.life);
            Assert.Equal(dancer, Plays(ped, "Dancing"));
            Assert.Equal(!dancer, ped.AIState == Pedestrian.cAIState.killing || ped.triyingToScape);
        }

        // The pedestrian would react 2 s after the gesture; the hero has walked off by then.
        [Fact]
        public void WalkingOffAfterTheMiddleFingerLeavesThePedestrianBe()
        {
            LoadGame();
            Pedestrian ped = StreetPeds()[0];
            Place(ped.transform.position + new Vector3(0f, 0f, -1.2f));
            Hold("MiddleFinger");
            // He is moved 20 m off at once, so isPlayerNearBy is already false when the reaction
            // comes due at 2 s. The 2.5 s run covers that moment.
            Place(ped.transform.position + new Vector3(0f, 0f, -20f));
            Assert.False(ped.isPlayerNearBy);
            EngineHost.RunSeconds(2.5f);

            Assert.False(Logged("Exception"));
            Assert.Equal(Pedestrian.cAIState.peace, ped.AIState);
        }

        // The plant clip's events show the bomb and set it searching; it ticks 2 s after sticking, blows 3 s later.
        [Theory]
        [InlineData(15f, -22f, "BlastTarget", true)]
        [InlineData(-8f, -23f, "FoodTruck", true)]
        [InlineData(3f, 23f, "Tower", false)]
        public void TimerBombSticksToVehiclesAndBlastObjectsAndBlowsThemUp(float x, float z, string target, bool sticks)
        {
            LoadGame();
            GameObject goal = World(target).gameObject;
            Place(new Vector3(x, 0f, z));
            Hold("TimerBomb");
            Assert.True(Plays(Hero, "PlantBomb"));
            // Right after the press the plant clip plays, but the hero's bomb is still hidden
            // until the clip's events show it.
            Assert.False(Part("TimerBomb").gameObject.activeSelf);
            EngineHost.RunSeconds(1f);

            // Once stuck, the bomb is reparented to its target, so the hero no longer finds it and
            // the target is searched instead. fixing is the clip playing 1 s in.
            Transform bomb = Part("TimerBomb") ?? goal.transform.Find("TimerBomb");
            AudioSource sound = bomb.GetComponent<AudioSource>();
            AudioClip fixing = sound.clip;
            Assert.Equal(sticks, bomb.parent == goal.transform);
            EngineHost.RunSeconds(2f);
            // Two seconds after sticking, a stuck bomb plays a different clip; a bomb that found
            // nothing does not.
            Assert.Equal(sticks, sound.clip != fixing && sound.isPlaying);
            EngineHost.RunSeconds(3f);

            // Three seconds later a stuck bomb has blown, switching off both target and bomb, and
            // in every case the bomb is back under the hero. Only the food truck counts as a car
            // blast.
            Assert.Equal(!sticks, goal.activeSelf);
            Assert.Equal(!sticks, bomb.gameObject.activeSelf);
            Assert.Same(Hero.transform, bomb.parent);
            Assert.Equal(target == "FoodTruck" ? 1 : 0, PlayerPrefs.GetInt("CarBlast"));
        }
    }
}
