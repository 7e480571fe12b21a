/*
 * Plays the game's scripts end to end through the start program, with no engine running. Each
 * test's constructor captures console output, resets the menu's static ad counter and starts the
 * program on a fresh temporary save. The test then drives it with text commands through
 * Program.Execute and checks the resulting scene objects, text labels, saved prefs and logged
 * lines. Helpers find objects by name or tag, read labels and count exact output lines such as
 * analytics, ad and sound messages. Tests run one at a time because they share static engine
 * state, the console and the prefs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scripts as the start program joins them, from an empty save of its own.
public class GameTests : System.IDisposable
{
    /// <summary>
    /// Collects everything the program writes to the console; Count searches it for analytics, ad,
    /// sound and scene lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A GUID in the file name gives each test its own prefs file, so no saved money or purchases
    /// carry over from another test; Dispose deletes it.
    /// </summary>
    readonly string save = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");

    public GameTests()
    {
        // Output is redirected before Program.Start, so lines written during startup are counted
        // too.
        System.Console.SetOut(output);
        // The static adsShowCount outlives a test in the same process, so it is zeroed before each
        // start; otherwise interstitial counts would depend on which tests ran earlier.
        typeof(MenuManager).GetField("adsShowCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        Program.Start(save);
    }

    public void Dispose() => File.Delete(save);

    static void Do(params string[] commands)
    {
        // Commands run in the given order, each one a line such as "call Type.Method arg", "click
        // name", "wait seconds" or "hold key seconds".
        foreach (string command in commands) Program.Execute(command);
    }

    static bool Shown(string name) => GameObject.Find(name) != null;
    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Money => PlayerPrefs.GetInt("money");
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    static IEnumerable<GameObject> Bots => Engine.Active().Where(o => o.tag == "botcar");
    /// <summary>
    /// Takes the text before the first space of the speed label and parses it, so it throws if that
    /// text is not a whole number.
    /// </summary>
    static int Speed => int.Parse(Label("Speed_icone").Split(' ')[0]);
    /// <summary>
    /// Matches whole trimmed lines, so a line that only contains the text, without being equal to
    /// it, is not counted.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>
    /// Places a clone of the first bot prefab in lane x, ahead units in front of the player's z,
    /// turned by yaw; a yaw of 180 faces it like oncoming traffic.
    /// </summary>
    static GameObject Bot(float x, float ahead, float yaw = 0)
        => Object.Instantiate(Object.FindObjectOfType<MapGenerator>().botsCar[0],
            new Vector3(x, 0, Player.position.z + ahead), Quaternion.Euler(0, yaw, 0));

    // Clears the spawned traffic, so it can neither hit the player nor overlap a placed bot.
    static void NoTraffic()
    {
        foreach (GameObject bot in Bots) Object.Destroy(bot);
        // A single 0.02-second step lets the destroyed bots leave the scene before anything is
        // placed.
        Do("wait 0.02");
    }

    // Money in the save, then the menu entered again, as a later start finds it.
    static void Rich(int money)
    {
        PlayerPrefs.SetInt("money", money);
        // SetMap 0 followed by GameManager.Menu enters the menu again, so the menu reads the new
        // money from the save.
        Do("call MenuManager.SetMap 0", "call GameManager.Menu");
    }

    [Fact]
    public void FirstStartFillsTheSaveAndALaterStartKeepsIt()
    {
        Assert.Equal("0", Label("Text_money"));
        // A first start fills car 0's stats, shown as labels, and the upgrade prices for each
        // stat.
        Assert.Equal(new[] { "100", "3", "6", "1" }, new[] { "_speed", "_acceleration", "_handleability", "_prestige" }.Select(Label));
        Assert.Equal(new[] { "1000", "300", "600", "100" },
            new[] { "Text_speed", "Text_acceleration", "Text_maneuver", "Text_prestige" }.Select(Label));
        // Car 4 is the motorbike (four Next steps from car 0 reach bike(Clone)); its defaults are
        // filled even though it is not owned.
        Assert.Equal(140, PlayerPrefs.GetInt("MaxSpeedCar4"));
        Assert.Equal(5, PlayerPrefs.GetInt("PrestigeCar4"));
        Assert.Equal(0, PlayerPrefs.GetInt("GraidCountSpeed4"));
        // Only car 0 and map 0 are owned on a first start, and car 0 is the chosen one.
        Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { "BoughtCar0", "BoughtMap0", "BoughtCar1", "currCar" }.Select(PlayerPrefs.GetInt));

        PlayerPrefs.SetInt("money", 777);
        PlayerPrefs.SetInt("MaxSpeedCar0", 120);
        PlayerPrefs.Save();
        // Saving and starting again on the same file checks that existing values are kept rather
        // than filled again.
        Program.Start(save);
        Assert.Equal("777", Label("Text_money"));
        Assert.Equal("120", Label("_speed"));
    }

    [Fact]
    public void GarageShowsEachVehicleAndItsLock()
    {
        Vector3 menuView = Camera.main.transform.position;
        Do("call MenuManager.SpawnCar", "wait 0.5");
        Transform car = GameObject.Find("car0(Clone)").transform;
        Assert.True(Shown("Cylinder(Clone)"));
        // The garage turns the shown vehicle, so after half a second its yaw has passed 10
        // degrees.
        Assert.True(car.rotation.eulerAngles.y > 10);
        Assert.Equal(GameObject.Find("shopCameraPosition").transform.position.z, Camera.main.transform.position.z);

        Do("call MenuManager.Next");
        Assert.True(Shown("carNames1") && !Shown("carNames0") && Shown("arrowLeft"));
        // A vehicle that is not owned shows the lock panel and hides the next and upgrade buttons.
        Assert.True(Shown("LockPanel") && !Shown("btn_next") && !Shown("btn_UpGrade"));
        Assert.Equal("500", Label("CarCost"));
        Do("call MenuManager.Next", "call MenuManager.Next", "call MenuManager.Next", "call MenuManager.Next");
        Assert.True(Shown("bike(Clone)") && !Shown("arrowRight"));
        Do("call MenuManager.Prev", "call MenuManager.Prev", "call MenuManager.Prev", "call MenuManager.Prev");
        Assert.True(Shown("car0(Clone)") && !Shown("arrowLeft") && !Shown("LockPanel") && Shown("btn_next"));

        Do("call MenuManager.DestroyCar");
        Assert.False(Shown("car0(Clone)") || Shown("Cylinder(Clone)"));
        Assert.Equal(menuView, Camera.main.transform.position);
        Do("call MenuManager.SpawnCar");
        Assert.True(Shown("Cylinder(Clone)"));
    }

    [Fact]
    public void BuyingAVehiclePaysForItOnlyWithEnoughMoney()
    {
        Rich(499);
        // Car 1 costs 500, so 499 is one short and nothing changes.
        Do("call MenuManager.SpawnCar", "call MenuManager.Next", "call MenuManager.BuyACar");
        Assert.Equal(499, Money);
        Assert.True(Shown("LockPanel"));

        PlayerPrefs.SetInt("money", 600);
        Do("call MenuManager.BuyACar");
        // 600 - 500 = 100 left, and the car is then owned.
        Assert.Equal(100, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtCar1"));
        Assert.False(Shown("LockPanel"));
        Assert.True(Shown("btn_next") && Shown("btn_UpGrade"));
        Assert.Equal(1, Count("analytics: Buy a car"));
        Assert.Equal(1, Count("ad: interstitial"));
    }

    [Fact]
    public void UpgradesCostTheirPriceAndStopAfterFive()
    {
        Rich(100000);
        // The upgrade button toggles the grade panel: the first click opens it, the second closes
        // it.
        Do("click btn_UpGrade");
        Assert.True(Shown("GradePanel"));
        Do("click btn_UpGrade");
        Assert.False(Shown("GradePanel"));

        Do("call MenuManager.SpeedUpGrade");
        // Each speed upgrade adds 5, and its price starts at 1000 and rises by 50: 1000, 1050,
        // 1100, 1150, 1200. Five upgrades take 100 to 125, and the sixth call, with the stat at
        // its maximum, takes no money.
        Assert.Equal(105, PlayerPrefs.GetInt("MaxSpeedCar0"));
        Assert.Equal(99000, Money);
        for (int i = 0; i < 5; i++) Do("call MenuManager.SpeedUpGrade");
        Assert.Equal(125, PlayerPrefs.GetInt("MaxSpeedCar0"));
        Assert.Equal(100000 - 1000 - 1050 - 1100 - 1150 - 1200, Money);
        Do("call MenuManager.AccelerationUpGrade", "call MenuManager.HandlingUpGrade", "call MenuManager.PrestigeUpGrade", "wait 0.5");
        // Acceleration, handling and prestige each cost their first price (300, 600, 100) and rise
        // by one, from 3, 6 and 1 to 4, 7 and 2.
        Assert.Equal(94500 - 300 - 600 - 100, Money);
        Assert.Equal("125(max)", Label("_speed"));
        Assert.Equal(new[] { "4", "7", "2" }, new[] { "_acceleration", "_handleability", "_prestige" }.Select(Label));

        PlayerPrefs.SetInt("money", 399);
        // The second acceleration upgrade costs more than 399, so it is refused and the stat stays
        // at 4.
        Do("call MenuManager.AccelerationUpGrade");
        Assert.Equal(399, Money);
        Assert.Equal(4, PlayerPrefs.GetInt("AccelerationCar0"));

        Do("call MenuManager.SpawnCar", "call MenuManager.Next", "click btn_UpGrade");
        // Car 1 is not owned in this save, so its upgrade button does not open the panel.
        Assert.False(Shown("GradePanel"));
    }

    [Fact]
    public void BuyingAMapPaysForIt()
    {
        Rich(1499);
        // Map 1 costs more than 1499 and is refused; its buy button, buyBtn0, is numbered one
        // below the map.
        Do("call MenuManager.BuyAMap 1");
        Assert.Equal(1499, Money);
        Assert.True(Shown("buyBtn0"));

        PlayerPrefs.SetInt("money", 6000);
        Do("call MenuManager.BuyAMap 2");
        // Map 2 costs 5000: 6000 - 5000 = 1000.
        Assert.Equal(1000, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtMap2"));
        Assert.False(Shown("buyBtn1"));
        Assert.Equal(1, Count("analytics: Buy a map"));
        Assert.Equal(1, Count("ad: interstitial"));
    }

    [Fact]
    public void ARunStartsOnlyOnAnOwnedMap()
    {
        // Map 3 is not owned, so choosing it leaves the menu in place and loads no scene.
        Do("call MenuManager.GameMode 2", "call MenuManager.SetMap 3");
        Assert.True(Object.FindObjectOfType<MenuManager>() != null);
        Assert.Equal(0, Count("scene 1 loaded"));

        Object.FindObjectOfType<MenuManager>().SetMap(0);
        Assert.True(Shown("Panel"));
        // The scene loads only after a step, while Panel is already shown at once.
        Do("wait 0.02");
        Assert.Equal(1, Count("analytics: Tap Play Game"));
        Assert.Equal(1, Count("scene 1 loaded"));
        Assert.Equal(2, PlayerPrefs.GetInt("GameMode"));
    }

    [Fact]
    public void RewardedAddsTheReward()
    {
        // Each rewarded ad adds 100, so two give 200.
        Do("call MenuManager.Rewarded", "call MenuManager.Rewarded", "wait 0.5");
        Assert.Equal(200, Money);
        Assert.Equal("200", Label("Text_money"));
    }

    [Fact]
    public void TheMenuShowsAnInterstitialAfterItsSixthEntry()
    {
        // Four counts plus the menu entry at start give no ad; the next entry of the menu shows
        // one, and a further count shows none.
        for (int i = 0; i < 4; i++) Do("call MenuManager.AddShowCount");
        Assert.Equal(0, Count("ad: interstitial"));
        Do("call MenuManager.SetMap 0", "call GameManager.Menu");
        Assert.Equal(1, Count("ad: interstitial"));
        Do("call MenuManager.AddShowCount");
        Assert.Equal(1, Count("ad: interstitial"));
    }

    [Fact]
    public void LicenceLinkAndClose()
    {
        Do("click muslicen");
        Assert.True(Shown("mustext"));
        Do("click muslicen", "call MenuManager.Click_YoutubeButton");
        Assert.False(Shown("mustext"));
        Assert.Equal(1, Count("open URL: https://channel.example/subscribe"));

        PlayerPrefs.SetInt("money", 42);
        Do("call MenuManager.Close");
        // Closing quits and logs analytics without changing the saved money.
        Assert.True(Engine.quit);
        Assert.Equal(1, Count("analytics: Quit Game"));
        Assert.Equal(42, Money);
    }

    [Fact]
    public void ARunStartsWithTheChosenVehicleOnTheChosenMap()
    {
        Rich(100000);
        Do("call MenuManager.BuyAMap 2", "call MenuManager.SpawnCar", "call MenuManager.Next", "call MenuManager.BuyACar",
            "call MenuManager.SpeedUpGrade", "call MenuManager.SetMap 2", "wait 1");
        PlayerCarController car = Object.FindObjectOfType<PlayerCarController>();
        Assert.Equal("car1(Clone)", car.gameObject.name);
        // Car 1 with one speed upgrade of +5 reaches 115, so its saved top speed was 110.
        Assert.Equal(115, car.maxSpeed);
        Assert.Equal(4, car.acceleration);
        string[] blocks = Engine.Active().Where(o => o.tag == "Untagged" && o.name.EndsWith("(Clone)")).Select(o => o.name).ToArray();
        Assert.True(blocks.Length >= 6);
        // Map 2's road is built from Grass pieces, with at least six cloned blocks in the scene.
        Assert.All(blocks, n => Assert.StartsWith("Grass", n));
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(8, camera.y);
        // The camera follows 8 units up and 10 to 10.5 units behind the vehicle.
        Assert.InRange(car.transform.position.z - camera.z, 10, 10.5f);
    }

    [Fact]
    public void KeysAndButtonsDriveTheVehicle()
    {
        Do("call MenuManager.SetMap 0", "hold W 0.5");
        Assert.Equal(1, Count("sound: engine"));
        int fast = Speed;
        // Holding W for half a second starts the engine sound once and takes the speed label above
        // 36.
        Assert.True(fast > 36);
        Do("hold S 0.3");
        Assert.True(Speed < fast);
        Do("call GameManager.F true", "wait 5");
        Assert.InRange(Speed, 124, 125);
        Assert.EndsWith(" Km", Label("Distance_icone"));
        Do("call GameManager.F false", "call GameManager.S true", "wait 3");
        // Holding the brake button for 3 seconds brings the label down to 24–25.
        Assert.InRange(Speed, 24, 25);

        Do("call GameManager.S false", "hold D 2");
        // Steering right for 2 seconds stops near x = 7.6, and steering left stops near the
        // mirrored -7.6.
        Assert.InRange(Player.position.x, 7.5f, 7.7f);
        Do("call GameManager.L true", "wait 3");
        Assert.InRange(Player.position.x, -7.7f, -7.5f);
    }

    [Fact]
    public void TrafficKeepsComingAheadOnAnEndlessRoad()
    {
        Do("call MenuManager.SetMap 0", "call GameManager.F true", "wait 10");
        float z = Player.position.z;
        // Ten seconds at full throttle cover more than 720 units, and the road pieces are already
        // spawned over 400 units further ahead.
        Assert.True(z > 720);
        Assert.Contains(Engine.Active(), o => o.name.StartsWith("Winter") && o.transform.position.z > z + 400);
        Assert.Contains(Engine.Active(), o => o.name == "Winter0(Clone)");
        Assert.Contains(Engine.Active(), o => o.name == "Winter1(Clone)");
        GameObject[] old = Engine.Active().ToArray();
        Do("call MapGenerator.CarSpawn", "call MapGenerator.CarSpawn", "call MapGenerator.CarSpawn");
        Assert.All(Bots.Except(old),
            o => Assert.InRange(o.transform.position.z - Player.position.z, 140, 300));
    }

    [Fact]
    public void OncomingTrafficInTheLeftLanesInModeTwo()
    {
        Do("call MenuManager.GameMode 2", "call MenuManager.SetMap 0");
        for (int i = 0; i < 20; i++) Do("call MapGenerator.CarSpawn");
        GameObject[] bots = Bots.ToArray();
        Assert.Contains(bots, o => o.transform.position.x < 0);
        Assert.Equal(3, bots.Select(o => o.name).Distinct().Count());
        // In mode 2, bots in the left lanes (x < 0) face 180 degrees and the others face 0, to one
        // decimal place.
        Assert.All(bots, o => Assert.Equal(o.transform.position.x < 0 ? 180 : 0, o.transform.rotation.eulerAngles.y, 1));
    }

    [Fact]
    public void BotsBrakeStopAndLeave()
    {
        Do("call MenuManager.SetMap 0");
        Bot(3, 100);
        Transform behind = Bot(3, 90).transform;
        GameObject twin = Bot(-3, 60), other = Bot(-3, 61);
        GameObject passed = Bot(6.5f, -20, 180);
        GameObject bumper = Bot(0, -8);
        Do("wait 0.04");
        // Two bots placed one unit apart in the same lane are both removed within two steps.
        Assert.True(twin == null && other == null);
        float z = behind.position.z;
        Do("wait 0.02");
        float step = behind.position.z - z;
        Do("wait 0.04");
        z = behind.position.z;
        Do("wait 0.02");
        // The bot 10 units behind another slows down: its move per step falls by more than 0.05.
        Assert.True(behind.position.z - z < step - 0.05f);

        Do("wait 0.5");
        float bumped = bumper.transform.position.z;
        Do("wait 0.2");
        // The bot placed 8 units behind the player stops after the contact, and the run does not
        // end.
        Assert.Equal(bumped, bumper.transform.position.z);
        Assert.False(Shown("panel_Win"));
        Do("wait 0.5");
        // The oncoming bot left 20 units behind the player is removed within about 1.3 seconds.
        Assert.True(passed == null);
    }

    [Fact]
    public void ACloseOvertakeAtTopSpeedScoresACombo()
    {
        Do("call MenuManager.SetMap 0", "call GameManager.F true", "wait 4");
        NoTraffic();
        int before = int.Parse(Label("Score_icone"));
        Bot(3, 15);
        Do("wait 1");
        Assert.StartsWith("+", Label("Combo_icone"));
        Assert.True(GameObject.Find("Combo_icone").GetComponent<Text>().color.a > 0);
        // A pass 15 units ahead in the next lane at top speed shows a visible "+" combo and adds
        // more than 200 to the score within a second.
        Assert.True(int.Parse(Label("Score_icone")) - before > 100 + 100);
    }

    [Fact]
    public void AFastCrashEndsTheRunAndPays()
    {
        Do("call MenuManager.SetMap 0", "call GameManager.F true", "wait 4");
        // A bot straight ahead, 20 units away, is hit at top speed.
        Bot(0, 20);
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("panel_Win") && Shown("blood") && !Shown("panel_Game"));
        Assert.Equal(1, Count("sound: crash"));
        int coins = int.Parse(Label("earnMoney"));
        Assert.True(coins > 0);
        // The save starts with no money, so the money equals the coins earned in the run.
        Assert.Equal(coins, Money);
        Assert.False(Shown("btn_menu") || Shown("btn_replay") || Shown("btn_Earn"));
        Do("wait 3.5");
        // The buttons appear 3.5 seconds later even though timeScale is 0.
        Assert.True(Shown("btn_menu") && Shown("btn_replay") && Shown("btn_Earn"));
    }

    [Fact]
    public void AfterARunDoubleMoneyLoadingPauseReplayAndMenu()
    {
        Do("call MenuManager.SetMap 0", "call GameManager.F true", "wait 4");
        Bot(0, 20);
        Do("wait 1", "call GameManager.DoubleMoney");
        int coins = int.Parse(Label("earnMoney"));
        Assert.Equal(2 * coins, Money);
        // With 37 coins the label reads "+37\nTotal: 74".
        Assert.Equal("+" + coins + "\nTotal: " + 2 * coins, Label("doubleMoney"));
        Assert.Equal(1, Count("analytics: Double Money"));

        Do("call GameManager.ShowLoadingPanel 1", "wait 0.5");
        Assert.True(Shown("panelLoad"));
        Do("wait 1");
        Assert.False(Shown("panelLoad"));

        Do("call GameManager.TimeSetter 1");
        Assert.Equal(1, Time.timeScale);
        Do("call GameManager.TimeSetter 0");
        Assert.Equal(0, Time.timeScale);

        Do("call GameManager.Replay", "wait 1");
        // Replay loads scene 1 a second time, with a new run already moving forward.
        Assert.Equal(2, Count("scene 1 loaded"));
        Assert.True(Shown("panel_Game") && !Shown("panel_Win"));
        Assert.True(Player.position.z > 10);
        Do("call GameManager.Menu");
        Assert.Equal((2 * coins).ToString(), Label("Text_money"));
    }

    [Fact]
    public void TheMotorbikeRidesWithItsSavedStatsAndCrashesOnce()
    {
        Rich(100000);
        Do("call MenuManager.SpawnCar", "call MenuManager.Next", "call MenuManager.Next", "call MenuManager.Next",
            "call MenuManager.Next", "call MenuManager.BuyACar", "call MenuManager.SpeedUpGrade", "call MenuManager.SetMap 0", "hold W 1");
        Assert.True(Speed > 85);
        Do("call GameManager.F true", "wait 5");
        // The bike's top speed of 140 plus one upgrade is 145, and the label then reads 169.
        Assert.Equal(145 + 24, Speed);
        Transform bike = Player;
        NoTraffic();
        Do("call GameManager.R true", "wait 0.1");
        Assert.True(bike.position.x > 0.5f);
        Assert.NotEqual(0, bike.Find("body").rotation.eulerAngles.z);
        Assert.NotEqual(0, bike.Find("body").Find("driving_wheel").localRotation.eulerAngles.y);
        // Steering tilts the body, turns the handlebar and rolls the camera.
        Assert.NotEqual(0, Camera.main.transform.localEulerAngles.z);

        int money = Money;
        Do("call GameManager.R false");
        Bot(bike.position.x, 25);
        Do("wait 1");
        Assert.True(Shown("panel_Win"));
        Assert.Equal(money + int.Parse(Label("earnMoney")), Money);
        // The crash pays the coins once and plays the crash sound once.
        Assert.Equal(1, Count("sound: crash"));
    }
}
