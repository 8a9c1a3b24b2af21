// The host's part that Unity's scene files would play: builds each scene the code loads, in code.
// Meshes and art are blank placeholders (empty objects named as the code looks them up).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENVOVIK;

namespace Example
{
    /// <summary>
    /// Builds, in code, each scene the run loads. Register hands EngineHost one builder per scene
    /// name; each builder creates inactive roots with Root, hangs children and components under
    /// them, and switches the roots on last in a fixed order. Add sets serialized fields by name
    /// through EngineHost.SetField, so the field names in its argument lists must match the
    /// component's fields. Reusable objects (explosion, blood, guns, bullets, heroes, cars,
    /// pedestrians) become prefabs through EngineHost.MakePrefab and are passed along as Transforms
    /// or components. Later parts find earlier ones by child path, so the names given to Child,
    /// Node and Box are what the game code and Program look up.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Game is keyed by Constant.GAME_SCENE, the same constant Program prints after the loading
        /// screen's continue, so the name and its builder cannot drift apart.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("MainMenu", MainMenu);
            EngineHost.RegisterScene("Loading", Loading);
            EngineHost.RegisterScene(Constant.GAME_SCENE, Game);
        }

        // ---- Shared helpers ----

        // A scene root, inactive while it is put together (as a scene file is loaded before Awake).
        public static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            // Objects attached below this root with Child stay inactive in the hierarchy too, so
            // nothing under it wakes until the builder switches the root on; a root left off keeps
            // its whole subtree dormant.
            go.SetActive(false);
            return go;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            // worldPositionStays is false, so the new object keeps its identity local pose and
            // lands exactly on its parent; Node moves it to a world point afterwards.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // Adds a component and sets its serialized fields by name: Add<T>(go, "m_Field", value, ...).
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            // Walks the arguments two at a time as name/value pairs: Add<Building>(house,
            // "m_BuildingType", type) sets m_BuildingType to type. Names must be strings and the
            // count even, since fields[i + 1] is read for every name.
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(component, (string)fields[i], fields[i + 1]);
            }
            return component;
        }

        // ---- MainMenu and Loading (menu helper's region) ----

        // Menu canvas (cash label, video popup, hero selection panel), the two heroes and their camera,
        // the daily reward and exit dialogs, the in-house ad banner and the start-up services.
        public static void MainMenu()
        {
            GameObject camera = Root("Main Camera");
            camera.transform.position = new Vector3(0f, 1.5f, -4f);

            GameObject heroes = Root("Heroes");
            // Filled in Hero1, Hero2 order and handed to CharacterSelection as m_Characters, so
            // index 0 is Hero1.
            Transform[] models = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject hero = Child(heroes, "Hero" + (i + 1));
                // The heroes stand 3 units apart on x (Hero1 at 0, Hero2 at 3); the camera at (0,
                // 1.5, -4) keeps its default rotation, looking along +z toward them.
                hero.transform.position = new Vector3(3f * i, 0f, 0f);
                Add<Animator>(hero);
                Add<MainMenu_Player>(hero);
                models[i] = hero.transform;
            }

            GameObject menu = Root("MenuCanvas");
            Canvas menuCanvas = Add<Canvas>(menu);
            menuCanvas.enabled = false;   // the daily reward shows first; its okay button turns the menu on
            Text cash = Add<Text>(Child(menu, "CashText"));
            GameObject congrats = Child(menu, "CongratsPopUp");
            // Both pop-ups start hidden.
            congrats.SetActive(false);
            GameObject recieved = Child(menu, "CashRecieved");
            recieved.SetActive(false);
            // The cash Text made here also goes to CharacterSelection, so the menu and the
            // selection panel write the same label Program reads from MenuCanvas/CashText.
            Add<_ManageUI>(menu,
                "m_CashText", cash,
                "m_CongratsPopUp", congrats,
                "m_CashRecievedTween", Add<EasyTween>(recieved),
                "m_CashAudio", Add<AudioSource>(menu));

            GameObject select = Child(menu, "CharacterSelection");
            GameObject lowCash = Child(select, "LowCash");
            lowCash.SetActive(false);
            GameObject watch = Child(select, "WatchVideo");
            // CharacterSelection gets the camera, both hero transforms and the shared cash Text;
            // of its panels only LowCash starts hidden.
            Add<CharacterSelection>(select,
                "m_Characters", models,
                "m_CamTransform", camera.transform,
                "m_CamSpeed", 5f,
                "m_Continue", Child(select, "Continue"),
                "m_WatchVideo", watch,
                "m_LowCash", lowCash,
                "m_CashText", cash,
                "m_BuyText", Add<Text>(Child(select, "BuyText")),
                "m_WatchVideoText", Add<Text>(Child(watch, "Text")));

            GameObject reward = Root("DailyRewards");
            Add<Canvas>(reward);
            Add<AudioSource>(reward);
            // DailyRewards holds the MenuCanvas Canvas and its own OkayButton; the Canvas on the
            // reward root is a separate one.
            Add<DailyRewards>(reward,
                "menuCanvas", menuCanvas,
                "okayButton", Add<Button>(Child(reward, "OkayButton")));

            GameObject exit = Root("ExitGame");
            Add<exitgame>(exit, "exitCanvas", Add<Canvas>(Child(exit, "ExitCanvas")));

            GameObject ad = Root("InHouseAd");
            GameObject banner = Child(ad, "AdBanner");
            banner.SetActive(false);
            // The banner starts off, with its image and game name text under it.
            Add<SolveDor.Ad.InHouseAd>(ad,
                "m_AdGameObj", banner,
                "m_GameImage", Add<RawImage>(Child(banner, "GameImage")),
                "m_GameNameText", Add<Text>(Child(banner, "GameName")));

            // Activation follows this order, so the scene objects wake before the six service
            // roots, each a single-component object named after its component.
            GameObject[] roots =
            {
                camera, heroes, menu, reward, exit, ad,
                ServiceRoot<irnSource>("irnSource"), ServiceRoot<InitOneSignal>("InitOneSignal"),
                ServiceRoot<Unity3DAds>("Unity3DAds"), ServiceRoot<AnalyticsManager>("AnalyticsManager"),
                ServiceRoot<GPGSManager>("GPGSManager"), ServiceRoot<PlayerManager>("PlayerManager"),
            };
            foreach (GameObject root in roots)
            {
                root.SetActive(true);
            }
        }

        /// <summary>
        /// Same as Keeper, except that the caller names the root.
        /// </summary>
        static GameObject ServiceRoot<T>(string name) where T : Component
        {
            GameObject go = Root(name);
            Add<T>(go);
            return go;
        }

        public static void Loading()
        {
            GameObject loading = Root("Loading");
            // global:: is needed because inside Scenes the bare name Loading resolves to this
            // method, not to the Loading component type.
            Add<global::Loading>(loading);
            loading.SetActive(true);
        }

        // ---- _GBA (game helper's region) ----

        // The game scene. Managers the code finds by type or name (with copies of the menu's
        // PlayerManager and GPGSManager, which step aside when the menu's exist, so the scene also
        // loads on its own), the camera, the HUD canvas, a compact world, the hero and AI prefabs,
        // traffic and one mission of each type. Roots are switched on at the end, the canvas before
        // PedestrianManager spawns the hero (SuperHero wires the pick/drop buttons in Awake).
        public static void Game()
        {
            // Built first, so PlayerManager has loaded the saved progress before MissionManager reads it.
            GameObject player = Keeper<PlayerManager>(), services = Keeper<GPGSManager>(), analytics = Keeper<AnalyticsManager>();
            GameObject explosion = Root("Explosion");
            // m_DisableTime 1 and m_Recylce true, the field names spelled as DisableObject
            // declares them.
            Add<DisableObject>(explosion, "m_DisableTime", 1f, "m_Recylce", true);
            GameObject blood = Root("Blood");
            Add<Blood>(blood);
            GameObject indicator = Root("MiniMapIndicator");
            Add<MeshRenderer>(indicator);
            // boom and bleed are the prefab transforms that every weapon, vehicle and pedestrian
            // built below receives as its explosion and blood.
            Transform boom = EngineHost.MakePrefab(explosion).transform, bleed = EngineHost.MakePrefab(blood).transform;
            // MakePrefab's result is not kept here; MiniMapManager below receives the indicator
            // object itself in all six of its prefab slots.
            EngineHost.MakePrefab(indicator);

            GameObject sound = Root("SoundManager");
            Add<SoundManager>(sound, "m_PopUpAudio", new AudioClip(), "footStep", new AudioClip());
            GameObject camera = Root("Main Camera");
            // Tagged MainCamera so Camera.main returns it; Program reads Camera.main's parent name
            // to report what the camera is attached to.
            camera.tag = "MainCamera";
            Add<Camera>(camera);

            GameObject miniMap = Root("MiniMapManager");
            // The minimap camera sits 300 units above the origin; the same transform goes to the
            // HUD's MiniMap and to IconManager.
            GameObject mapCamera = Node(miniMap, "MiniMapCamera", V(0, 300, 0));
            Add<Camera>(mapCamera);
            Add<MiniMapManager>(miniMap, "MiniMapFogPrefab", indicator, "MiniMapArrowPrefab", indicator, "MiniMapCarPrefab", indicator,
                "MiniMapPlayerPrefab", indicator, "MiniMapPlacePrefab", indicator, "MiniMapBoughtPrefab", indicator);

            Image gunImage;
            // Hud builds the canvas and hands back the gun Image, which WeaponManager receives
            // next as gunImage.
            GameObject canvas = Hud(camera.transform, mapCamera.transform, out gunImage);

            GameObject weapons = Root("WeaponManager");
            // The shoot light becomes a prefab inline; the other helpers return prefabs, and the
            // missile helper returns the BazookaMissile component on its prefab.
            Add<WeaponManager>(weapons, "genericBullet", BulletPrefab(), "weaponsPrefab", GunsPrefab(boom),
                "shootLightPrefab", EngineHost.MakePrefab(Root("ShootLight")), "ManualWeaponPrefab", FistPrefab(),
                "bazookaMissile", MissilePrefab(boom), "gunImage", gunImage, "handSprite", new Sprite());

            // World comes first because Missions places its props in it, and IconManager,
            // PedestrianManager and MainManager look up its children by path (GunStore/MapIcon,
            // PlayerSpawnPoint1, HospitalSpawnPoint); a wrong name yields a null Transform, not an
            // error.
            GameObject world = World(bleed, boom);
            GameObject missions = Missions(world, bleed, boom);

            GameObject icons = Root("IconManager");
            // Four map icons: the MapIcon nodes of the three Houses and the one under the rescue
            // point made in Missions.
            Add<IconManager>(icons, "m_Icons", new[] { Find(world, "GunStore/MapIcon"), Find(world, "DanceBar/MapIcon"),
                Find(world, "RoofTop/MapIcon"), Find(world, "RescuePoint/MapIcon") }, "m_MiniMapCamTransform", mapCamera.transform);
            GameObject outfits = Root("OutfitManager");
            Add<OutfitManager>(outfits, "outfitMaterialList", Blank<Material>(4));

            GameObject vehicles = Root("VehicleManager");
            Add<VehicleManager>(vehicles,
                "impostorVehiclePrefabList", new[] { EngineHost.MakePrefab(Car(null, "TrafficCar", Vector3.zero, true, boom)) },
                "realVehiclePrefabList", new[] { EngineHost.MakePrefab(Car(null, "Car", Vector3.zero, false, boom)) });

            GameObject peds = Root("PedestrianManager");
            // Two player spawn points (z -10 and z 0), a male and a female pedestrian prefab, and
            // one new AudioClip in each scream list.
            Add<PedestrianManager>(peds, "m_PlayerPed", new[] { HeroPrefab(bleed, boom) },
                "m_PlayerSpawnPoint", new[] { Find(world, "PlayerSpawnPoint1"), Find(world, "PlayerSpawnPoint2") },
                "pedestrianPrefabList", new[] { PedPrefab("PedMale", Pedestrian.cVisualType.male, bleed), PedPrefab("PedFemale", Pedestrian.cVisualType.female, bleed) },
                "maleScreamAudioList", Blank<AudioClip>(1), "femaleScreamAudioList", Blank<AudioClip>(1));

            GameObject main = Root("MainManager");
            // SmoothFollow is added to the camera object inside this call, and the HUD canvas goes
            // in as m_Canvas.
            Add<MainManager>(main, "m_SmoothFollow", Add<SmoothFollow>(camera), "m_MainCamera", camera.transform,
                "m_IconManager", icons.GetComponent<IconManager>(), "m_HospitalSpawnPoint", Find(world, "HospitalSpawnPoint"), "m_Canvas", canvas);

            GameObject[] roots =
            {
                player, services, analytics, sound, camera, miniMap, canvas,
                weapons, world, icons, outfits, vehicles, peds, main, missions,
            };
            // Activation follows the array: the Keeper roots first, MissionManager last, after
            // every object its missions refer to.
            foreach (GameObject root in roots)
            {
                root.SetActive(true);
            }
        }

        /// <summary>
        /// The root is named after the component type, e.g. Keeper&lt;GPGSManager&gt;() makes a
        /// root called "GPGSManager".
        /// </summary>
        static GameObject Keeper<T>() where T : Component
        {
            GameObject go = Root(typeof(T).Name);
            Add<T>(go);
            return go;
        }

        static Vector3 V(float x, float y, float z)
        {
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Creates count separate instances, so T needs a public parameterless constructor;
        /// Blank&lt;AudioClip&gt;(3) yields three distinct clips.
        /// </summary>
        static T[] Blank<T>(int count) where T : new()
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new T();
            }
            return items;
        }

        /// <summary>
        /// Returns its argument so it can wrap a construction inline, as in Off(Child(hud,
        /// "LandButton")).
        /// </summary>
        static GameObject Off(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The path is slash-separated and relative to root; Transform.Find returns null when any
        /// segment is missing.
        /// </summary>
        static Transform Find(GameObject root, string path)
        {
            return root.transform.Find(path);
        }

        // A child placed at a world position (the roots are built at the origin).
        static GameObject Node(GameObject parent, string name, Vector3 at)
        {
            GameObject go = Child(parent, name);
            // The position is set in world space, so the node lands on the given point whatever
            // its parent's position; House's triggers use world points even though the house node
            // sits at the door.
            go.transform.position = at;
            return go;
        }

        static GameObject Box(GameObject parent, string name, Vector3 at, Vector3 size, string tag = "Untagged", bool trigger = false)
        {
            GameObject go = Node(parent, name, at);
            go.tag = tag;
            BoxCollider box = Add<BoxCollider>(go);
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        static Text Txt(GameObject parent, string name)
        {
            return Add<Text>(Child(parent, name));
        }

        // Ground, the climbable "Building" tower with its rooftop entry, the gun store and dance bar
        // (interiors far off, shown on entry), water, two traffic lanes, spawn points, hospital,
        // pedestrian spawners, cash, a bicycle and the crocodile (off: when on, it takes control
        // every frame through MainManager.ForceVehicle).
        static GameObject World(Transform bleed, Transform boom)
        {
            GameObject world = Root("World");
            // Centre y -0.5 with height 1 puts the ground's top face at y 0, where every spawn
            // point and waypoint stands.
            Box(world, "Ground", V(0, -0.5f, 0), V(2000, 1, 2000), "Ground");
            // The 10x20x10 box spans y 0 to 20 and z 25 to 35, so the RoofTop entry point (0, 20,
            // 30) lands on the middle of its roof, while the door at (7, 0, 24) stands just past
            // its corner.
            Box(world, "Tower", V(0, 10, 30), V(10, 20, 10), "Building");
            House(world, "RoofTop", InteractionButtonType.Building, V(7, 0, 24), V(0, 20, 30), null);

            // The interiors sit 150 units off on x, away from the street; they start off and go to
            // House as the building model.
            GameObject store = Off(Node(world, "GunStoreInterior", V(-150, 0, 0)));
            // The gun owner stands 6 units into the store interior; GunShop gets two audio clips.
            Add<GunShop>(store, "m_GunOwner", AiPed(store, "GunOwner", V(-150, 0, 6), Pedestrian.cVisualType.male, false, bleed),
                "m_GunOwnerAudio", Blank<AudioClip>(2));
            House(world, "GunStore", InteractionButtonType.GunStore, V(-20, 0, 0), V(-150, 0, 0), store);
            GameObject bar = Off(Node(world, "DanceBarInterior", V(-150, 0, 60)));
            Add<DanceBar>(bar, "m_PartyPedestrian", new[] {
                AiPed(bar, "Dancer1", V(-148, 0, 66), Pedestrian.cVisualType.danceBarFemale, false, bleed),
                AiPed(bar, "Dancer2", V(-152, 0, 66), Pedestrian.cVisualType.danceBarMale, false, bleed) });
            // House returns the Building, and its object takes the DanceBar tag.
            House(world, "DanceBar", InteractionButtonType.DanceBar, V(-20, 0, 30), V(-150, 0, 60), bar).gameObject.tag = "DanceBar";

            // The ocean is a 40x1x40 trigger centred at (-60, 0, -40).
            GameObject ocean = Box(world, "Ocean", V(-60, 0, -40), V(40, 1, 40), "Ocean", true);
            Add<MeshRenderer>(ocean);
            Add<Ocean>(ocean);
            // A solid, untagged box of the same size at the same spot, centred 0.3 lower.
            Box(world, "WaterDetector", V(-60, -0.3f, -40), V(40, 1, 40));

            // Lane n's two waypoints run along z from -50 to 50 at x = 24 + 6n: lane 1 at x 30,
            // lane 2 at x 36, both clear of the tower.
            for (int lane = 1; lane <= 2; lane++)
            {
                GameObject route = Child(world, "_CAR_SPAWNER_" + lane);
                Node(route, "Waypoint1", V(24 + 6 * lane, 0, -50));
                Node(route, "Waypoint2", V(24 + 6 * lane, 0, 50));
            }
            Node(world, "PlayerSpawnPoint1", V(0, 0, -10));
            Node(world, "PlayerSpawnPoint2", V(0, 0, 0));
            Node(world, "HospitalSpawnPoint", V(0, 0, -30));
            Add<PedestrianSpawner>(Node(world, "PedestrianSpawner1", V(-8, 0, 12)));
            Add<PedestrianSpawner>(Node(world, "PedestrianSpawner2", V(8, 0, -8)));
            // Each cash point is a CashGiver node with a 1x2x1 CashGiverBase trigger centred 1.05
            // above it, so the trigger's bottom sits at y 0.05.
            foreach (Vector3 at in new[] { V(0.8f, 0, 4), V(10, 0, 5) })
            {
                GameObject cash = Node(world, "CashGiver", at);
                Add<CashGiver>(cash);
                Add<CashGiverBase>(Box(cash, "CashGiverBase", at + V(0, 1.05f, 0), V(1, 2, 1), "Untagged", true));
            }

            // The bike's Vehicle has killer speed 0; its PedExit is 2 units to the bike's -x side,
            // and its Rider child starts off.
            GameObject bike = Vehicle(world, "Bicycle", V(6, 0, -6), 0f);
            Add<BicycleCode>(bike, "currentCycleRider", Off(Child(bike, "Rider")), "pedExit", Node(bike, "PedExit", V(4, 0, -6)).transform);
            Add<GenericVehicle>(bike, "controllableType", GenericControllable.cControllableType.cycle, "m_Explosion", boom);

            // Placed at the ocean's centre (-60, 0, -40), with killer speed 5.
            GameObject croc = Off(Vehicle(world, "Crocodrile", V(-60, 0, -40), 5f));
            // Overrides the kinematic body that Vehicle gave it, so physics moves the crocodile.
            croc.GetComponent<Rigidbody>().isKinematic = false;
            Add<AudioSource>(croc);
            Add<AudioSource>(Child(croc, "WaterSound"));
            Child(croc, "WaterSplashBig");
            Child(croc, "BloodSplashBig");
            Child(croc, "PlaceToEat");
            // The Animation sits on MainBody/Model.
            Add<Animation>(Child(Child(croc, "MainBody"), "Model"));
            Add<Crocodrile>(croc, "controllableType", GenericControllable.cControllableType.animal, "m_Explosion", boom);
            return world;
        }

        // A Building: "EnterBuilding" trigger at the door, "ExitBuilding" trigger by the inside spawn
        // point (both direct children, as the hero reads the Building off the trigger's parent), the
        // gun store's "Purchase" trigger (off until entry) and a minimap icon.
        static Building House(GameObject world, string name, InteractionButtonType type, Vector3 door, Vector3 inside, GameObject model)
        {
            // The house node sits at the door; its children are placed by world point, not
            // relative to it.
            GameObject house = Node(world, name, door);
            // Both triggers are 2x2x2 and centred 1.05 up; ExitBuilding is 4 units toward -z from
            // the inside point, e.g. (-150, 1.05, -4) for the gun store.
            Box(house, "EnterBuilding", door + V(0, 1.05f, 0), V(2, 2, 2), "EnterBuilding", true);
            Box(house, "ExitBuilding", inside + V(0, 1.05f, -4), V(2, 2, 2), "ExitBuilding", true);
            Node(house, "MapIcon", door + V(0, 50, 0));
            // Only the gun store gets the Purchase trigger, 4 units along x from the inside point;
            // every other building passes null.
            GameObject purchase = type == InteractionButtonType.GunStore ? Off(Box(house, "Purchase", inside + V(4, 1.05f, 0), V(2, 2, 2), "Purchase", true)) : null;
            return Add<Building>(house, "m_BuildingType", type, "m_BuildingModel", model, "m_PurchaseTrigger", purchase,
                "m_EnterSpawnPoint", Node(house, "EnterPoint", inside).transform, "m_ExitSpawnPoint", Node(house, "ExitPoint", door + V(0, 0, -3)).transform);
        }

        // The hero (tag "Player"): body, PedBase rig with the bones the code looks up and the two
        // heroes' placeholders that CharacterSetUp swaps, camera focus points, raycast origins, the
        // web and timer bomb PedestrianAnimator fires, fly effect, carry point and mission arrow.
        static Pedestrian HeroPrefab(Transform bleed, Transform boom)
        {
            GameObject hero = Root("Hero");
            hero.tag = "Player";
            Add<Rigidbody>(hero);
            BoxCollider body = Add<BoxCollider>(hero);
            body.center = V(0, 0.96f, 0);
            // The box spans y 0.055 to 1.865, so the body stands on the ground plane at the hero's
            // feet.
            body.size = V(0.74f, 1.81f, 0.48f);
            Add<UnityEngine.AI.NavMeshAgent>(hero);
            Add<SmoothMouseLook>(hero);
            // Voice runs before any other AudioSource is added to the hero, so the voice is its
            // first source.
            Voice(hero);
            // The hero root is at the origin while it is built, so these world points are offsets
            // from its feet; both main focus points share one spot, and the shooting focus is
            // nearer and 0.6 to the right.
            Node(hero, "mainFocus", V(0, 2.2f, -3.5f));
            Node(hero, "mainFocusNormal", V(0, 2.2f, -3.5f));
            Node(hero, "mainFocusShooting", V(0.6f, 2.1f, -2));
            Node(hero, "Weapons", V(0.3f, 1.3f, 0.4f));

            GameObject pedBase = Child(hero, "PedBase");
            // PedestrianAnimator and CharacterSound go onto PedBase, the same object as this
            // Animator, which is where Unity delivers the clips' animation events.
            HeroClips(Add<Animator>(pedBase));
            Add<CharacterSound>(pedBase);
            // Hips, Spine1, Spine2 and Chest, each nested inside the one before.
            Child(Child(Child(Child(pedBase, "mixamorig:Hips"), "mixamorig:Spine1"), "mixamorig:Spine2"), "mixamorig:Chest");
            Add<MeshRenderer>(Child(pedBase, "H_DDS_CrowdRes"));
            Rig(pedBase);
            // Index-aligned pairs: m_TempCharacters[0] is Hero1's model prefab, and
            // m_SkinnedMeshCharacters[0] is Hero1's mesh node under PedBase.
            Add<CharacterSetUp>(hero, "m_TempCharacters", new[] { HeroModel("Hero1"), HeroModel("Hero2") },
                "m_SkinnedMeshCharacters", new[] { Child(pedBase, "Hero1Mesh"), Child(pedBase, "Hero2Mesh") });

            GameObject web = Off(Child(hero, "FireWeb"));
            // WebTip sits 1 unit ahead of the hero's origin, under the web object; the web reaches
            // 30 and scales at 20.
            Add<FireWeb>(web, "m_WebSpawnPoint", Node(hero, "WebSpawnPoint", V(0.3f, 1.4f, 0.3f)).transform,
                "m_WebRaycast", Node(web, "WebTip", V(0, 0, 1)).transform, "m_WebDistance", 30f, "m_WebScaleSpeed", 20f);
            GameObject bomb = Off(Node(hero, "TimerBomb", V(0, 0.2f, 0.5f)));
            Add<AudioSource>(bomb);
            Add<TimerBomb>(bomb, "m_ExplosionRadius", 5f, "m_BombTriggerTime", 3f, "m_Explosion", boom,
                "m_RayTransform", new[] { Node(bomb, "BombRay", V(0, 0.7f, 0.3f)).transform },
                "m_FixingTimeBombAudioClip", new AudioClip(), "m_TimeBombTimerAudioClip", new AudioClip());
            Add<PedestrianAnimator>(pedBase, "m_TimerBomb", bomb.GetComponent<TimerBomb>(), "m_FireWeb", web.GetComponent<FireWeb>(), "m_ChestOffset", V(0, 30, 0));

            // The carry point is 0.4 to the right at height 1.4; the arrow floats 2.4 above and
            // starts off.
            Add<SuperHero>(hero, "m_RescuePoint", Node(hero, "CarryPoint", V(0.4f, 1.4f, 0)).transform, "m_Arrow", Off(Node(hero, "Arrow", V(0, 2.4f, 0))).transform);
            Pedestrian ped = Add<Pedestrian>(hero, "weAreAI", false, "freeLookCam", Add<UnityStandardAssets.Cameras.FreeLookCam>(Child(hero, "FreeLookCameraRig")),
                "m_InteractionRaycastDistance", 2f, "m_InteractionRaycast", Node(hero, "InteractionRaycast", V(0, 1, 0.3f)).transform,
                "m_GroundRaycast", Node(hero, "GroundRaycast", V(0, 0.5f, 0)).transform, "m_ClimbingRaycast", Node(hero, "ClimbingRaycast", V(0, 1, -0.2f)).transform,
                "m_WebFlySpeed", 20f, "m_LookRotationSpeed", 5f, "m_Blood", bleed, "m_MinFlyDistance", 30f, "m_NormalFlySpeed", 5f,
                "m_FlyBoostSpeed", 15f, "m_FlyEffect", Off(Child(hero, "FlyEffect")));
            // Made a prefab only after every component is on, and the Pedestrian returned is the
            // one on that object.
            EngineHost.MakePrefab(hero);
            return ped;
        }

        // The events of the hero's clips, as the project's clips hold them: PedestrianAnimator's
        // actions (ActionType ids), CharacterSound's footsteps and attack ends.
        static void HeroClips(Animator animator)
        {
            foreach (string state in new[] { "SpiderHandStart", "FlyWebStart" })
            {
                // Both start states fire PerformAction with SpiderHandStart at 0.2, and both end
                // states fire SpiderHandEnd at 0.5, so web flying uses the same action ids as the
                // hand.
                Clip(animator, state, false, "PerformAction", 0.2f, ActionType.SpiderHandStart);
            }
            foreach (string state in new[] { "SpiderHandEnd", "FlyWebEnd" })
            {
                Clip(animator, state, false, "PerformAction", 0.5f, ActionType.SpiderHandEnd);
            }
            Clip(animator, "GrenadeThrow", false, "PerformAction", 0.4f, ActionType.ThrowGrenade);
            foreach (string state in new[] { "PlantBomb", "PlantBombWIthGun" })
            {
                // Two events per clip: EnableObject at 0.2 and then PerformAction at 0.5, both
                // carrying the PlantTimerBomb id.
                Clip(animator, state, false, "EnableObject", 0.2f, ActionType.PlantTimerBomb, "PerformAction", 0.5f, ActionType.PlantTimerBomb);
            }
            foreach (string state in new[] { "Vine Top Dismount", "Vine Bottom Dismount" })
            {
                Clip(animator, state, false, "PerformAction", 1f, ActionType.Climb);
            }
            foreach (string state in new[] { "walking 0", "RunForward", "RunBackward", "strafeLeft", "strafeRight", "Rifle_WalkFwdLoop",
                "Rifle_WalkBwdLoop 0", "Rifle_RunFwdLoop", "Rifle_StrafeLeftLoop", "Rifle_StrafeRightLoop" })
            {
                // The walk and run loops step twice per cycle, at 0.25 and 0.75, with parameter 0.
                Clip(animator, state, true, "OnFootSound", 0.25f, 0, "OnFootSound", 0.75f, 0);
            }
            foreach (string state in new[] { "vincent@standing left uppercut punch - loop", "vincent@a cross punch - loop", "kick", "Rifle_Grenade_Throw_Far" })
            {
                // The attack and far-throw clips report AttackComplete at 0.9.
                Clip(animator, state, false, "AttackComplete", 0.9f, 0);
            }
        }

        // A state's clip with its events, given as (function, time, int parameter) triples.
        static void Clip(Animator animator, string state, bool loop, params object[] events)
        {
            AnimationClip clip = new AnimationClip { name = state, isLooping = loop };
            // Reads the events as triples; the times must be boxed floats (0.2f, 1f), since the
            // (float) unboxing cast throws on a boxed int.
            for (int i = 0; i < events.Length; i += 3)
            {
                // Convert.ToInt32 accepts both the ActionType values and the plain 0 that the
                // footstep and attack events pass.
                clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = (float)events[i + 1], intParameter = Convert.ToInt32(events[i + 2]) });
            }
            animator.SetClip(state, clip);
        }

        // The bones under "Bip001 Pelvis" that a hero's parts go onto.
        public static readonly string[] HeroBones = { "Bip001 Spine", "Bip001 L Thigh", "Bip001 R Thigh" };

        public static void Rig(GameObject body)
        {
            // Builds body/Bip001/Bip001 Pelvis, with the three HeroBones under the pelvis.
            GameObject pelvis = Child(Child(body, "Bip001"), "Bip001 Pelvis");
            foreach (string bone in HeroBones)
            {
                Child(pelvis, bone);
            }
        }

        // What CharacterSetUp instantiates for a hero: its parts under "Group_3", each named after the
        // rig bone it goes onto.
        public static GameObject HeroModel(string name)
        {
            // HeroModel("Hero1") builds Hero1Model/Group_3/Bip001 Spine/Hero1Suit, and likewise
            // for both thighs, so each part's parent carries the name of a bone that Rig makes.
            GameObject model = Root(name + "Model");
            GameObject parts = Child(model, "Group_3");
            foreach (string bone in HeroBones)
            {
                Add<MeshRenderer>(Child(Child(parts, bone), name + "Suit"));
            }
            return EngineHost.MakePrefab(model);
        }

        // PedestrianSound with its sources (the voice first: GunShop plays through the first one).
        static void Voice(GameObject ped)
        {
            AudioSource voice = Add<AudioSource>(ped);
            // Step intervals are 0.5 walking and 0.3 running; three footstep clips, one clip in
            // each other list.
            Add<PedestrianSound>(ped, "m_InteractionAudioSource", voice, "m_FootStepAudioSource", Add<AudioSource>(ped),
                "m_FlyAudioSource", Add<AudioSource>(ped), "m_WalkStepInterval", 0.5f, "m_RunStepInterval", 0.3f,
                "m_FootstepSounds", Blank<AudioClip>(3), "m_FallFromBuilding", Blank<AudioClip>(1),
                "m_StealingCar", Blank<AudioClip>(1), "m_KilledPedestrian", Blank<AudioClip>(1),
                "m_ProvokePedestrian", Blank<AudioClip>(1), "m_PlayerNearBy", Blank<AudioClip>(1),
                "m_TriggerEnter", new AudioClip(), "m_TriggerExit", new AudioClip(), "m_WebShoot", new AudioClip(),
                "m_HereToHelpYou", new AudioClip(), "m_HoldTight", new AudioClip(), "m_TakeCare", new AudioClip());
        }

        static Pedestrian PedPrefab(string name, Pedestrian.cVisualType type, Transform bleed)
        {
            // A null parent makes AiPed build a free root at the origin; this prefab is never a
            // shooter.
            Pedestrian ped = AiPed(null, name, Vector3.zero, type, false, bleed);
            EngineHost.MakePrefab(ped.gameObject);
            return ped;
        }

        // An AI pedestrian (tag "HumanArea", as the hero's interaction ray reads the body it hits):
        // kinematic body walked by its NavMeshAgent, PedBase with the bones the code looks up (hands
        // and right foot get fists from WeaponManager), the "HumanArea" trigger the hero interacts in,
        // voice, a minimap icon and, for a shooter, a rifle.
        static Pedestrian AiPed(GameObject parent, string name, Vector3 at, Pedestrian.cVisualType type, bool shooter, Transform bleed)
        {
            // UnityEngine.Object converts to false when null, so a missing parent builds a root
            // instead of a child.
            GameObject ped = parent ? Node(parent, name, at) : Root(name);
            ped.tag = "HumanArea";
            Add<Rigidbody>(ped).isKinematic = true;
            CapsuleCollider body = Add<CapsuleCollider>(ped);
            body.center = V(0, 1.05f, 0);
            body.radius = 0.3f;
            Add<UnityEngine.AI.NavMeshAgent>(ped);
            Add<SmoothMouseLook>(ped);
            Voice(ped);
            // The trigger is centred 1.6 above the feet with radius 1.5, so it reaches from y 0.1
            // to 3.1; the body and the trigger both carry the HumanArea tag.
            SphereCollider area = Add<SphereCollider>(Node(ped, "HumanArea", at + V(0, 1.6f, 0)));
            area.gameObject.tag = "HumanArea";
            area.isTrigger = true;
            area.radius = 1.5f;

            GameObject pedBase = Child(ped, "PedBase");
            Add<Animator>(pedBase);
            GameObject hips = Child(pedBase, "Hips");
            GameObject spine = Child(Child(hips, "Spine1"), "Spine2");
            // The hands hang under Spine2 at height 1.1, 0.4 to each side; the right foot hangs
            // under Hips.
            Node(spine, "LeftHand", at + V(-0.4f, 1.1f, 0.2f));
            Node(spine, "RightHand", at + V(0.4f, 1.1f, 0.2f));
            Node(hips, "RightFoot", at + V(0.2f, 0.1f, 0.2f));
            if (shooter)
            {
                // A shooter's rifle has price 0, damage 30, accuracy 60, 0.5 between shots and no
                // explosion, under Weapons/WeaponsContainer.
                Weapon(Child(Node(ped, "Weapons", at + V(0.3f, 1.3f, 0.4f)), "WeaponsContainer"), "Rifle", WeaponType.Rifle, 0, 30f, 60f, 0.5f, null);
            }
            return Add<Pedestrian>(ped, "visualType", type, "AICanShoot", shooter, "m_Blood", bleed, "m_LookRotationSpeed", 5f,
                "icon", Off(Child(ped, "Icon")));
        }

        // WeaponManager's guns, in the order the gun store cards and the saved unlock flags use.
        static GameObject GunsPrefab(Transform boom)
        {
            GameObject guns = Root("WeaponsContainer");
            // Rifle, Grenade and Bazooka cost 1000, 2000 and 5000, so index 0 is the rifle.
            Weapon(guns, "Rifle", WeaponType.Rifle, 1000, 50f, 70f, 0.1f, boom);
            Weapon(guns, "Grenade", WeaponType.Grenade, 2000, 80f, 40f, 1f, boom);
            Weapon(guns, "Bazooka", WeaponType.Bazooka, 5000, 100f, 90f, 2f, boom);
            return EngineHost.MakePrefab(guns);
        }

        // A gun with its sound and "weaponLaunchZone" (rifle bullets leave along its up axis, the
        // missile along its forward), or a grenade (thrown body, collider on 0.2 s after the throw).
        static void Weapon(GameObject parent, string name, WeaponType type, int price, float damage, float accuracy, float rate, Transform boom)
        {
            GameObject gun = Child(parent, name);
            Add<AudioSource>(gun);
            // The same name/value pairs serve GenericWeapon and Grenade; numberOfBullesPerShoot is
            // 1 for every gun.
            object[] stats = { "gunName", name, "gunSprite", new Sprite(), "type", type, "price", price, "damage", damage,
                "accuracy", accuracy, "timeBetweenShoots", rate, "numberOfBullesPerShoot", 1f };
            if (type != WeaponType.Grenade)
            {
                Transform zone = Child(gun, "weaponLaunchZone").transform;
                // The launch zone sits 0.8 ahead of the gun.
                zone.localPosition = V(0, 0, 0.8f);
                // Euler(90, 0, 0) turns the zone's up axis onto the gun's forward, so rifle
                // bullets leaving along up fly straight ahead; the bazooka keeps identity and
                // fires along forward.
                zone.localRotation = type == WeaponType.Rifle ? Quaternion.Euler(90, 0, 0) : Quaternion.identity;
                Add<GenericWeapon>(gun, stats);
                return;
            }
            // The grenade waits kinematic and without gravity, with its collider and trail off.
            Rigidbody rb = Add<Rigidbody>(gun);
            rb.isKinematic = true;
            rb.useGravity = false;
            Add<SphereCollider>(gun).enabled = false;
            Add<TrailRenderer>(gun).enabled = false;
            Grenade grenade = Add<Grenade>(gun, stats);
            // The grenade-only fields are set after Add because the shared stats lack them: blast
            // radius 5, destroy time 3.
            EngineHost.SetField(grenade, "m_ExplosionRadius", 5f);
            EngineHost.SetField(grenade, "m_DestroyTime", 3f);
            EngineHost.SetField(grenade, "m_Explosion", boom);
        }

        // A bullet flies straight (no gravity).
        static GameObject BulletPrefab()
        {
            GameObject bullet = Root("Bullet");
            bullet.tag = "Bullet";
            Add<Rigidbody>(bullet).useGravity = false;
            Add<SphereCollider>(bullet).radius = 0.05f;
            Add<PedestrianKiller>(bullet);
            Add<GenericPhyBullet>(bullet);
            return EngineHost.MakePrefab(bullet);
        }

        // Fists and feet: a small trigger that Pedestrian switches on while attacking (no gravity, so
        // a dead pedestrian's freed fists stay at hand).
        static GameObject FistPrefab()
        {
            GameObject fist = Root("ManualWeapon");
            Rigidbody body = Add<Rigidbody>(fist);
            body.isKinematic = true;
            body.useGravity = false;
            BoxCollider box = Add<BoxCollider>(fist);
            box.size = V(0.3f, 0.3f, 0.3f);
            box.isTrigger = true;
            box.enabled = false;
            Add<PedestrianKiller>(fist);
            return EngineHost.MakePrefab(fist);
        }

        static BazookaMissile MissilePrefab(Transform boom)
        {
            GameObject missile = Root("BazookaMissile");
            Add<Rigidbody>(missile).isKinematic = true;
            CapsuleCollider body = Add<CapsuleCollider>(missile);
            // direction 2 aligns the capsule with z, so its 0.8 length runs along the missile's
            // forward.
            body.direction = 2;
            body.radius = 0.1f;
            body.height = 0.8f;
            body.enabled = false;
            Add<TrailRenderer>(missile).enabled = false;
            // Blast radius 6, against the grenade's 5.
            BazookaMissile rocket = Add<BazookaMissile>(missile, "m_ExplosionRadius", 6f, "m_DestroyTime", 3f, "m_Explosion", boom);
            // The prefab's object is not kept; the BazookaMissile on it is what WeaponManager
            // receives.
            EngineHost.MakePrefab(missile);
            return rocket;
        }

        // A vehicle body (tag "Vehicle"): kinematic Rigidbody and box, the "PedestrianKiller" that
        // hits people it touches at speed (inside the box, so rays meet the body first), and the
        // "VehicleArea" trigger the hero gets in from.
        static GameObject Vehicle(GameObject parent, string name, Vector3 at, float killerSpeed)
        {
            GameObject body = parent ? Node(parent, name, at) : Root(name);
            body.tag = "Vehicle";
            Add<Rigidbody>(body).isKinematic = true;
            BoxCollider box = Add<BoxCollider>(body);
            box.center = V(0, 0.8f, 0);
            // The 2x1.5x4 box centred 0.8 up spans y 0.05 to 1.55; the killer box is 0.1 smaller
            // along each axis, so it fits inside.
            box.size = V(2, 1.5f, 4);
            Add<PedestrianKiller>(Box(body, "PedestrianKiller", at + V(0, 0.8f, 0), V(1.9f, 1.4f, 3.9f), "Untagged", true), "speed", killerSpeed);
            // VehicleArea is 5x2x6, wider and longer than the body, centred 1.1 up.
            Box(body, "VehicleArea", at + V(0, 1.1f, 0), V(5, 2, 6), "VehicleArea", true);
            return body;
        }

        // A car with doors (open/sit/leave points, driver's door), camera focus, driver models and
        // door sounds: real (GenericCar and the RVP parts, wheels down) or a traffic impostor with its
        // ObstacleDetector ahead.
        static GameObject Car(GameObject parent, string name, Vector3 at, bool impostor, Transform boom)
        {
            GameObject car = Vehicle(parent, name, at, 0f);
            // The door points sit on the -x side: OpenDoor 1.6 out and LeaveCar 2.6 out, both 0.6
            // ahead of the centre; SitPos is inside the body.
            Node(car, "OpenDoor", at + V(-1.6f, 0, 0.6f));
            Node(car, "SitPos", at + V(-0.4f, 0.4f, 0.2f));
            Node(car, "LeaveCar", at + V(-2.6f, 0, 0.6f));
            Node(car, "DoorDriver", at + V(-1, 0.8f, 0.8f));
            Node(car, "mainFocus", at + V(0, 2.5f, -6));
            Node(car, "mainFocusNormal", at + V(0, 2.5f, -6));
            // Both driver models start off.
            Add<AIDriver>(car, "m_DriverModels", new[] { Off(Child(car, "Driver1")), Off(Child(car, "Driver2")) });
            // Fields shared by both kinds of car; the open and close door sounds are two separate
            // sources on the car.
            object[] fields = { "controllableType", GenericControllable.cControllableType.car, "m_Explosion", boom,
                "openDoorAudioSource", Add<AudioSource>(car), "closeDoorAudioSource", Add<AudioSource>(car) };
            if (impostor)
            {
                // The 2x2x4 detector is centred 4 ahead, so it covers z 2 to 6 in front of the
                // car's centre.
                GameObject eyes = Box(car, "ObstacleDetector", at + V(0, 1.1f, 4), V(2, 2, 4), "Untagged", true);
                Add<AudioSource>(eyes);
                Add<ObstacleDetector>(eyes);
                Add<VehicleImpostor>(car, fields);
            }
            else
            {
                // groundedWheels starts at 4.
                Add<VehicleParent>(car, "groundedWheels", 4);
                Add<VehicleAssist>(car);
                Add<BasicInput>(car);
                Add<FollowAI>(car);
                Add<GenericCar>(car, fields);
            }
            return car;
        }

        // The canvas: UIManager and its screens (off but the HUD and minimap), the HUD buttons the
        // code swaps, the joystick, InputManager with its texts and interaction buttons, MissionUI.
        static GameObject Hud(Transform camera, Transform mapCamera, out Image gunImage)
        {
            GameObject canvas = Root("Canvas");
            Add<Canvas>(canvas);
            GameObject hud = Child(canvas, "GameUI");
            // Created here for WeaponManager's gunImage field.
            gunImage = Add<Image>(Child(hud, "GunImage"));
            GameObject stick = Child(hud, "Joystick");
            // JoystickArea is its own child; the visible stick (its CanvasGroup, background and
            // mobile Joystick) is the separate Joystick object.
            Add<JoystickArea>(Child(hud, "JoystickArea"), "m_JoystickCanvas", Add<CanvasGroup>(stick),
                "m_JoystickBG", Add<RectTransform>(Child(stick, "JoystickBG")), "m_MobileJoystick", Add<UnityStandardAssets.CrossPlatformInput.Joystick>(stick),
                "m_AlphaSpeed", 4f, "m_MinAlpha", 0.2f);
            GameObject interactive = Child(hud, "InteractiveButton");
            GameObject[] kinds = new GameObject[8];   // InteractionButtonType - 1
            for (int i = 0; i < kinds.Length; i++)
            {
                // Child i is named after InteractionButtonType value i + 1 plus "Button", so index
                // 0 holds the button for value 1 and index 7 the one for value 8.
                kinds[i] = Off(Child(interactive, (InteractionButtonType)(i + 1) + "Button"));
            }
            Add<InputManager>(Child(canvas, "InputManager"), "m_GenericText", Txt(canvas, "GenericText"), "m_SpecialText", Txt(canvas, "SpecialText"),
                "m_InteractiveButton", Add<InteractiveButton>(interactive, "m_SubInteractiveButtons", kinds));
            // Each gets a Button, and both start hidden.
            GameObject pick = Off(Child(hud, "PickPedButton")), drop = Off(Child(hud, "DropPedButton"));
            Add<Button>(pick);
            Add<Button>(drop);

            GameObject missionUI = Child(canvas, "MissionUI");
            // Every MissionUI panel starts off; Program polls MissionPopUp's activeSelf and reads
            // MissionInfo/Text and the pop-up's Header and Summary by these exact names.
            GameObject popUp = Off(Child(missionUI, "MissionPopUp")), info = Off(Child(missionUI, "MissionInfo"));
            GameObject timer = Off(Child(missionUI, "MissionTimer")), peds = Off(Child(missionUI, "RemainingPeds"));
            GameObject done = Off(Child(missionUI, "MissionCompleted"));
            Add<AudioSource>(missionUI);
            Add<MissionUI>(missionUI, "m_Mission", popUp, "m_MissionHeader", Txt(popUp, "Header"), "m_MissionSummary", Txt(popUp, "Summary"),
                "m_MissionButtonText", Txt(popUp, "ButtonText"), "m_MissionInfoText", Txt(info, "Text"), "missionTimerText", Txt(timer, "Text"),
                "m_RemainingPedsText", Txt(peds, "Text"), "m_MissionInfoBG", Add<RawImage>(info), "m_MissionInfoTween", Add<EasyTween>(info),
                "m_MissionCompletedSprites", Blank<Sprite>(11), "m_MissionCompletedImage", Add<Image>(done), "m_MissionCompleted", done,
                "missionTimerGameObj", timer, "missionFailed", Off(Child(missionUI, "MissionFailed")), "subMissionPopUp", Off(Child(missionUI, "SubMissionPopUp")),
                "m_RemainingPedsBG", peds, "m_CameraRendererImage", Off(Child(missionUI, "CameraRendererImage")), "m_MissionCompleteAudioClip", new AudioClip());

            GameObject fade = Off(Child(canvas, "FadeBG"));
            Add<FadeInOut>(fade, "type", FadeType.FadeOut, "m_FadeFactor", 2f, "m_AutomaticDisable", true);
            GameObject medPack = Off(Child(canvas, "MedPack"));
            Add<MedPack>(medPack, "m_NotEnoughMoney", Off(Child(medPack, "NotEnoughMoney")), "m_Cash", Txt(medPack, "Cash"));
            GameObject map = Child(canvas, "MiniMap");
            // MiniMap gets the player camera and the minimap camera, and stays on with the HUD.
            Add<MiniMap>(map, "m_PlayerCam", camera, "m_MapCam", mapCamera);
            GameObject success = Off(Child(canvas, "PurchaseSuccess"));
            // PurchaseSuccess is built before IAPScreen so that it can be handed over as
            // m_PurchaseSuccess.
            PurchaseSuccess paid = Add<PurchaseSuccess>(success, "m_CashGodsRay", Child(success, "GodsRay").transform, "m_GodsRaySpeed", 30f,
                "m_OldCashText", Txt(success, "OldCash"), "m_NewCashText", Txt(success, "NewCash"), "m_TotalCashText", Txt(success, "TotalCash"),
                "m_RecievedCashText", Txt(success, "RecievedCash"));
            GameObject inApp = Off(Child(canvas, "InApp"));
            Add<IAPScreen>(inApp, "m_PurchaseSuccess", paid);
            GameObject danceEntry = Off(Child(canvas, "DanceBarEntry"));
            Add<DanceBarEntryUI>(danceEntry);
            GameObject store = Off(Child(canvas, "GunStore"));
            // The purchased card is a fourth WeaponUI, hidden, and carries the GodsRay that
            // GunStore receives as m_GunGodsRay.
            WeaponUI bought = Card(store, "GunPurchased");
            bought.gameObject.SetActive(false);
            // Three cards, matching the three guns in GunsPrefab.
            GunStore gunStore = Add<GunStore>(store, "m_WeaponUI", new[] { Card(store, "Card1"), Card(store, "Card2"), Card(store, "Card3") },
                "m_NotEnoughCash", Off(Child(store, "NotEnoughCash")), "m_NotEnoughCashAudio", new AudioClip(), "m_CashText", Txt(store, "Cash"),
                "m_GunGodsRay", Child(bought.gameObject, "GodsRay").transform, "m_GunPurchaseUI", bought,
                "m_CashGodsRay", Child(store, "CashGodsRay").transform, "m_GodsRaySpeed", 30f);
            GameObject bloodScreen = Off(Child(canvas, "BloodScreen"));
            Add<CanvasGroup>(bloodScreen);
            GameObject pause = Off(Child(canvas, "PauseScreen"));
            Slider sensitivity = Add<Slider>(Child(pause, "Sensitivity"));
            // Sensitivity runs from 0.1 to 2.
            sensitivity.minValue = 0.1f;
            sensitivity.maxValue = 2f;
            Add<PauseScreen>(pause, "m_SensitivitySlider", sensitivity);
            GameObject cash = Off(Child(canvas, "CashRecieved"));
            RectTransform cashRect = Add<RectTransform>(cash);
            EasyTween cashTween = Add<EasyTween>(cash);

            // UIManager gathers the screens above; of the HUD buttons, flyBoost and land start off
            // here, and pick and drop were switched off earlier.
            UIManager ui = Add<UIManager>(canvas, "m_GameUI", hud, "m_GunStore", gunStore, "m_FadeBG", fade, "m_WastedBG", Off(Child(canvas, "Wasted")),
                "m_MedPack", medPack, "m_MiniMap", map, "m_InApp", inApp, "m_PurchaseSuccess", success, "m_DanceBarEntry", danceEntry,
                "shootButtonContainer", Child(hud, "ShootButtons"), "powerButton", Child(hud, "PowerButton"), "flyButton", Child(hud, "FlyButton"),
                "flyBoostButton", Off(Child(hud, "FlyBoostButton")), "landButton", Off(Child(hud, "LandButton")), "pickPedButton", pick, "dropPedButton", drop,
                "m_BloodController", Add<BloodController>(bloodScreen, "m_AlphaSpeed", 2f), "m_MissionUI", missionUI.GetComponent<MissionUI>(),
                "m_CashRecieved", cashRect, "m_CashRecievedAmount", Txt(cash, "Amount"), "m_CashRecievedTween", cashTween);
            // The tween's open-end event calls UIManager.CashSuccesfullyRecieved; this has to
            // follow the UIManager Add, since the listener is a method of that instance.
            cashTween.onOpenEnd.AddListener(ui.CashSuccesfullyRecieved);
            return canvas;
        }

        // A gun store card (sliders run 0..100: damage and accuracy values).
        static WeaponUI Card(GameObject parent, string name)
        {
            GameObject card = Child(parent, name);
            Slider damage = Add<Slider>(Child(card, "Damage")), accuracy = Add<Slider>(Child(card, "Accuracy"));
            // Both sliders top out at 100, so a damage of 50 (the rifle's) shows at half.
            damage.maxValue = accuracy.maxValue = 100f;
            return Add<WeaponUI>(card, "gunName", Txt(card, "Name"), "gunPrice", Txt(card, "Price"), "gunImage", Add<Image>(Child(card, "Image")),
                "damageSlider", damage, "accuracySlider", accuracy, "buyText", Txt(card, "BuyText"));
        }

        // MissionManager with its sound children and one mission of each type (index 1..11 in this
        // order, off until started), and the props those missions use, placed in the world.
        static GameObject Missions(GameObject world, Transform bleed, Transform boom)
        {
            GameObject manager = Root("MissionManager");
            Add<MissionManager>(manager);
            // Five sound children named after their clips, each with its own AudioSource.
            foreach (string clip in new[] { "MissionStarted", "MissionCompleted", "GetMoneySound", "SwimSound", "JetpackSound" })
            {
                Add<AudioSource>(Child(manager, clip));
            }
            // The indices follow this call order from 1 to 11; each mission's extra fields go
            // through Add as name/value pairs.
            Mission<GenericKillPeopleMission>(manager, 1, "Kill a pedestrian.", "peopleTarget", 1);
            Mission<GenericGetCashMission>(manager, 2, "Get 2500 $ more.", "cashTarget", 2500);
            Mission<GenericDriveSomethingMission>(manager, 3, "Drive a car for 30 seconds.", "weCanUseACar", true, "timeDrivingBeforeFinishing", 30f);
            // The car to steal starts off at (-14, 0, -20); the food truck beside it at (-8, 0,
            // -20) starts on, while its FoodPlace at (0, 0, -60) starts off.
            GameObject stolen = Off(Car(world, "MissionCar", V(-14, 0, -20), false, boom));
            Mission<GenericStoleAVehicleMission>(manager, 4, "Steal the marked car and take it far away.", "vehicleToStole", stolen.GetComponent<GenericCar>());
            Mission<GenericProvideFoodMission>(manager, 5, "Drive the food truck to the marked place.",
                "vehicleToStole", Car(world, "FoodTruck", V(-8, 0, -20), false, boom).GetComponent<GenericCar>(), "FoodProvidingPlace", Off(Node(world, "FoodPlace", V(0, 0, -60))));
            // The contact starts off and is marked with the player indicator type.
            IndicableObject contact = Add<IndicableObject>(Off(Node(world, "Contact", V(-15, 0, 40))), "indicatorType", IndicableObject.IndicatorType.player);
            Mission<GenericMetContactFindObjectMission>(manager, 6, "Meet your contact.", "contactOrMoneyObject", contact);
            Mission<GenericSimpleStoryMission>(manager, 7, "The city needs a hero.");
            Pedestrian gangster = AiPed(world, "Gangster", V(0, 0, 45), Pedestrian.cVisualType.male, true, bleed);
            Pedestrian bystander = AiPed(world, "Bystander", V(4, 0, 45), Pedestrian.cVisualType.female, false, bleed);
            Pedestrian passerby = AiPed(world, "Passerby", V(8, 0, 45), Pedestrian.cVisualType.male, false, bleed);
            // The three mission pedestrians start off; only the gangster can shoot.
            gangster.gameObject.SetActive(false);
            bystander.gameObject.SetActive(false);
            passerby.gameObject.SetActive(false);
            Pedestrian[] crowd = { bystander, passerby };
            Mission<GenericAssassinMission>(manager, 8, "Kill the gangster, spare the bystanders.", "enemyList", new[] { gangster }, "crowdList", crowd);
            // The hero's interaction ray reads the tag of the body it hits (the Rigidbody's object:
            // "BlastTrigger"), the timer bomb the tag of the collider ("BlastObj").
            GameObject target = Box(world, "BlastTarget", V(15, 1.05f, -20), V(4, 2, 4), "BlastTrigger", true);
            // The kinematic Rigidbody makes BlastTarget the body that also owns the child Body
            // collider, so a ray hitting Body reports the BlastTrigger object as its body.
            Add<Rigidbody>(target).isKinematic = true;
            // A 2x2x2 solid box inside the 4x2x4 trigger, tagged BlastObj.
            Box(target, "Body", V(15, 1.05f, -20), V(2, 2, 2), "BlastObj");
            // The time-bomb mission guards the same gangster and crowd (one mission runs at a time).
            Mission<GenericTimeBombBlastMission>(manager, 9, "Blow up the marked target with a timer bomb.",
                "enemyList", new[] { gangster }, "crowdList", crowd, "m_BlastObj", Add<BlastObj>(target, "controllableType", GenericControllable.cControllableType.blastableObj));
            // The rescue point trigger sits at (15, 1.05, 35), with its MapIcon 50 above, which
            // IconManager finds as RescuePoint/MapIcon.
            GameObject point = Box(world, "RescuePoint", V(15, 1.05f, 35), V(4, 2, 4), "RescuePoint", true);
            Node(point, "MapIcon", V(15, 50, 35));
            RescueMission rescue = Mission<RescueMission>(manager, 10, "Carry the citizens to safety.", "m_RescuePoint", point.transform,
                "m_RescuePeds", new[] { Citizen(world, "Citizen1", V(-35, 0, -12)), Citizen(world, "Citizen2", V(-32, 0, -12)) });
            // Moved to (-34, 0, -14) with an 8x2x8 trigger around it covering x -38 to -30 and z
            // -18 to -10, which takes in both citizens at (-35, 0, -12) and (-32, 0, -12).
            rescue.transform.position = V(-34, 0, -14);
            rescue.gameObject.tag = "RescueMission";
            BoxCollider zone = Add<BoxCollider>(rescue.gameObject);
            zone.center = V(0, 1.05f, 0);
            zone.size = V(8, 2, 8);
            zone.isTrigger = true;
            // Two parking spots, both off.
            Mission<GenericParkVehicle>(manager, 11, "Park a vehicle on the marked spot.",
                "m_ParkingSpots", new[] { Off(Node(world, "ParkingSpot1", V(20, 0, -30))), Off(Node(world, "ParkingSpot2", V(-20, 0, -35))) });
            return manager;
        }

        static T Mission<T>(GameObject manager, int index, string text, params object[] fields) where T : GenericMission
        {
            // Each mission object starts off and is named after its type, e.g. "RescueMission".
            GameObject go = Off(Child(manager, typeof(T).Name));
            Add<MeshRenderer>(go);
            T mission = Add<T>(go, fields);
            // The index, one description line, 300 for m_MissionTime and 2 for
            // m_MissionDisableTime are set the same way for every mission.
            mission.index = index;
            mission.descriptionTextList.Add(text);
            EngineHost.SetField(mission, "m_MissionTime", 300f);
            EngineHost.SetField(mission, "m_MissionDisableTime", 2f);
            return mission;
        }

        // A citizen to rescue (tag "RescuePed"; AIPed brings its body and the trigger the hero picks
        // it up in); off until the rescue mission shows it.
        static AIPed Citizen(GameObject world, string name, Vector3 at)
        {
            GameObject citizen = Off(Node(world, name, at));
            citizen.tag = "RescuePed";
            // The Animator is added before AIPed.
            Add<Animator>(citizen);
            AIPed ped = Add<AIPed>(citizen, "m_PedType", PedType.Rescue);
            // The colliders are read back after AIPed is added, because only then are they on the
            // citizen: capsule centre 1.05 up, and a reach trigger 1.6 up with radius 1.5, like a
            // pedestrian's HumanArea.
            citizen.GetComponent<CapsuleCollider>().center = V(0, 1.05f, 0);
            SphereCollider reach = citizen.GetComponent<SphereCollider>();
            reach.center = V(0, 1.6f, 0);
            reach.radius = 1.5f;
            reach.isTrigger = true;
            return ped;
        }
    }
}
