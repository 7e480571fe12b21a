// The game's two scenes, built in code as the engine would load them: only the objects and values
// that the scripts look up, are handed or are wired to. There is no art: objects are blank.
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Build sets this first because Ui and Row parent to it by default; it holds the Canvas of the
    /// scene being built.
    /// </summary>
    static GameObject canvas;

    /// <summary>
    /// Engine.LoadScene calls this after clearing the old scene and before sending Awake, so every
    /// live object made here gets Awake once. Any scene number other than 0 builds the run scene.
    /// </summary>
    public static void Build(int scene)
    {
        canvas = Node("Canvas", null, typeof(RectTransform));
        if (scene == 0) Menu();
        else Run();
        // Both scenes get the analytics object.
        Node("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
    }

    static void Menu()
    {
        GameObject camera = MainCamera();
        MenuManager menu = Node("MenuManager").AddComponent<MenuManager>();
        // With run false, the bike keeps only its PlayerCarController, the same as the cars.
        menu.car = Vehicles(false);
        // Prefab takes the object and its children out of the live list. It then serves only as a
        // template for Instantiate: it is never updated, found or shown.
        menu.Cylinder = Engine.Prefab(Node("Cylinder"));
        // Labels sets these public Text fields by reflection, so each name must match a
        // MenuManager field exactly. Otherwise GetField returns null and the SetValue call throws.
        Labels(menu, canvas, "Text_money", "textMoneyMapPanel", "_speed", "_acceleration", "_handleability", "_prestige",
            "Text_speed", "Text_acceleration", "Text_maneuver", "Text_prestige");
        menu.rewardCount = 100;
        menu.btn_UpGrade = Ui("btn_UpGrade").AddComponent<Button>();
        // Panels made with active false start hidden. Their children, such as CarCost, are not
        // found by GameObject.Find until the panel is shown.
        menu.GradePanel = Ui("GradePanel", canvas, false);
        menu.LockPanel = Ui("LockPanel", canvas, false);
        menu.CarCost = Ui("CarCost", menu.LockPanel).AddComponent<Text>();
        menu.buyBtn = Row("buyBtn", 3, 3);
        menu.btn_next = Ui("btn_next");
        menu.carNames = Row("carNames", 5, 1);
        menu.lockers = Row("lockers", 3, 3);
        menu.muslicen = Ui("muslicen").AddComponent<Button>();
        menu.mustext = Ui("mustext", canvas, false);
        menu.arrowRight = Ui("arrowRight");
        menu.arrowLeft = Ui("arrowLeft", canvas, false);
        Ui("Panel", canvas, false);
        menu.menuCameraPosition = Node("menuCameraPosition").transform;
        // The camera starts at the menu position, and both sit at (0, 3, -10). The shop view is at
        // (0, 2, -6), pitched 10 degrees about x.
        menu.menuCameraPosition.position = camera.transform.position = new Vector3(0, 3, -10);
        menu.shopCameraPosition = Node("shopCameraPosition").transform;
        menu.shopCameraPosition.position = new Vector3(0, 2, -6);
        menu.shopCameraPosition.rotation = Quaternion.Euler(10, 0, 0);
    }

    static void Run()
    {
        GameManager game = Node("GameManager").AddComponent<GameManager>();
        game.PlayerCars = Vehicles(true);
        game.panel_Game = Ui("panel_Game");
        Labels(game, game.panel_Game, "Speed_icone", "Distance_icone", "Score_icone", "Combo_icone");
        // Color32 converts to Color by dividing each byte by 255, so this orange starts with alpha
        // 0 and is fully transparent.
        game.Combo_icone.color = new Color32(247, 99, 0, 0);
        game.panel_Win = Ui("panel_Win", canvas, false);
        Labels(game, game.panel_Win, "totalScore", "totaltDist", "TextOverTakes", "earnMoney");
        game.btn_menu = Ui("btn_menu", game.panel_Win);
        game.btn_replay = Ui("btn_replay", game.panel_Win);
        game.btn_Earn = Ui("btn_Earn", game.panel_Win);
        // doubleMoney lives under the hidden doublemoneytext, so it only becomes active in the
        // hierarchy once that parent is shown.
        game.doublemoneytext = Ui("doublemoneytext", game.panel_Win, false);
        game.doubleMoney = Ui("doubleMoney", game.doublemoneytext).AddComponent<Text>();
        game.panelLoad = Ui("panelLoad", canvas, false);
        game.blood = Ui("blood", canvas, false);

        MainCamera().AddComponent<CameraController>();
        MapGenerator map = Node("MapGenerator").AddComponent<MapGenerator>();
        // Each of the four biomes gets two block prefabs. Block lays out each one so that its
        // fourth child marks where the next block starts.
        map.block_Winter = new[] { Block("Winter0"), Block("Winter1") };
        map.block_Desert = new[] { Block("Desert0"), Block("Desert1") };
        map.block_Grass = new[] { Block("Grass0"), Block("Grass1") };
        map.block_Jungle = new[] { Block("Jungle0"), Block("Jungle1") };
        map.botsCar = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Bots are tagged botcar and get four wheel transforms. Each also gets a second
            // BoxCollider as a trigger, larger than its solid box (5.6 by 8 against 1.5 by 4) and
            // centred at the same height.
            GameObject bot = Car("bot" + i, "botcar");
            bot.AddComponent<BotsCarController>().wheel = Wheels(bot, 4);
            BoxCollider zone = bot.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = new Vector3(0, 0.75f, 0);
            zone.size = new Vector3(5.6f, 1.5f, 8);
            // The bot prefab carries both colliders and the controller, so every Instantiate copy
            // has them too.
            map.botsCar[i] = Engine.Prefab(bot);
        }

        GameObject sound = Node("SoundManager");
        sound.AddComponent<AudioSource>();
        // The order matters because SoundManager plays by index: 1 is the engine, 2 the crash, and
        // index 0 is a blank.
        sound.AddComponent<SoundManager>().sounds = new[] { Clip("blank", 1), Clip("engine", 1), Clip("crash", 2) };
    }

    // Vehicles 0-3 are cars, 4 a motorbike; each carries a PlayerCarController with its stats.
    static GameObject[] Vehicles(bool run)
    {
        var vehicles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The names run car0 to car3, then bike, and all five carry the Player tag.
            GameObject vehicle = Car(i < 4 ? "car" + i : "bike", "Player");
            PlayerCarController car = vehicle.AddComponent<PlayerCarController>();
            // Stats rise with the index. For example, vehicle 2 has acceleration 5, handling 8,
            // maxSpeed 120 and prestige 3.
            car.acceleration = 3 + i;
            car.handling = 6 + i;
            car.maxSpeed = 100 + 10 * i;
            car.prestige = 1 + i;
            car.body = Node("body", vehicle.transform).transform;
            // The bike gets an empty wheel array, not null.
            car.wheel = Wheels(vehicle, i < 4 ? 4 : 0);
            // Only in the run scene does the bike drive as a motorbike. Its car controller is
            // disabled, so the frame loop skips its Start and updates, and a PlayerMotoController
            // takes over the same body.
            if (i == 4 && run)
            {
                car.enabled = false;
                PlayerMotoController bike = vehicle.AddComponent<PlayerMotoController>();
                bike.body = car.body;
                // driving_wheel hangs under body, so it follows the body's turns.
                bike.driving_wheel = Node("driving_wheel", car.body).transform;
            }
            vehicles[i] = Engine.Prefab(vehicle);
        }
        return vehicles;
    }

    static GameObject Car(string name, string tag)
    {
        GameObject car = Node(name);
        car.tag = tag;
        car.AddComponent<Rigidbody>();
        BoxCollider box = car.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.75f, 0);
        // The solid box is 1.5 wide, 1.5 high and 4 long. It is centred 0.75 up, so its base sits
        // at the object's origin.
        box.size = new Vector3(1.5f, 1.5f, 4);
        return car;
    }

    static Transform[] Wheels(GameObject car, int count)
    {
        var wheels = new Transform[count];
        for (int i = 0; i < count; i++) wheels[i] = Node("wheel" + i, car.transform).transform;
        return wheels;
    }

    // A road block; its fourth child marks where the next block starts, 100 ahead once it is laid.
    static GameObject Block(string name)
    {
        GameObject block = Node(name);
        for (int i = 0; i < 4; i++) Node("part" + i, block.transform);
        // This position is local, so the marker turns and moves with the block once a copy is
        // placed.
        block.transform.GetChild(3).localPosition = new Vector3(100, 0, 0);
        return Engine.Prefab(block);
    }

    static GameObject MainCamera()
    {
        GameObject camera = Node("Main Camera");
        // The MainCamera tag lets a lookup by tag find this object.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static GameObject Node(string name, Transform parent = null, params System.Type[] types)
    {
        // Passing RectTransform among the types makes the object's transform a RectTransform; any
        // other types are attached as components.
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        return go;
    }

    static GameObject Ui(string name, GameObject parent = null, bool active = true)
    {
        // A null parent means the Canvas, so every UI object sits under the Canvas root and Show
        // lists it with its Text.
        GameObject go = Node(name, (parent ?? canvas).transform, typeof(RectTransform));
        go.SetActive(active);
        return go;
    }

    static GameObject[] Row(string name, int count, int shown)
    {
        var row = new GameObject[count];
        // Only the first shown items of a row start active: Row("carNames", 5, 1) shows carNames0
        // and hides carNames1 to carNames4.
        for (int i = 0; i < count; i++) row[i] = Ui(name + i, canvas, i < shown);
        return row;
    }

    // Fills each named Text field of the script with a label of that name.
    static void Labels(MonoBehaviour script, GameObject parent, params string[] fields)
    {
        // Each label object takes its field's name, so click and show refer to it by that name.
        // GetField finds public fields only.
        foreach (string field in fields) script.GetType().GetField(field).SetValue(script, Ui(field, parent).AddComponent<Text>());
    }
}
