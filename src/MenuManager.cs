/*
 * Runs the main menu's garage and map shop, keeping money, per-car stats, upgrade counts and
 * purchases in PlayerPrefs under keys made of a name plus a car or map index. Start first seeds
 * any missing keys from each car prefab's PlayerCarController and loads the purchase flags. After
 * that, a self-restarting coroutine redraws prices and stats from PlayerPrefs every half second.
 * Next and Prev change currCar, respawn the rotating showroom copy on its cylinder, and switch
 * between the lock panel and the upgrade controls. The upgrade, buy and reward methods change
 * PlayerPrefs and texts directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class MenuManager : MonoBehaviour
{
    

    /// <summary>
    /// Index i of this array is the car id in every per-car PlayerPrefs key ("MaxSpeedCar"+i and
    /// the like), so its order must match carCost, carNames and the BoughtCar slots; each prefab
    /// needs a PlayerCarController, which Start reads and SpawnCar disables.
    /// </summary>
    [Header("Массив Машин Игрока")]
    public GameObject[] car;
    [Header("Цилиндр")]
    public GameObject Cylinder;
    [Header("Текст стоимости улучшения скорости")]
    public Text Text_speed;
    [Header("Текст стоимости улучшения ускорения")]
    public Text Text_acceleration;
    [Header("Текст стоимости улучшения Маневренности")]
    public Text Text_maneuver;
    [Header("Текст стоимости улучшения престижа")]
    public Text Text_prestige;
    [Header("Текст денег")]
    public Text Text_money;
    public Text textMoneyMapPanel;
    /// <summary>
    /// Rewarded adds this amount to the saved money unchanged, with no upper limit.
    /// </summary>
    [Header("Вознаграждение за просмотр рекламы")]
    public int rewardCount;
    [Header("Кнопка Прокачки")]
    public Button btn_UpGrade;
    [Header("Панель Прокачки")]
    public GameObject GradePanel;
    [Header("Панель Закрытой машины")]
    public GameObject LockPanel;
    [Header("Стоимость машины")]
    public Text CarCost;
    [Header("Характеристики машины")]
    public Text _speed;
    public Text _acceleration;
    public Text _handleability;
    public Text _prestige;
    
    /// <summary>
    /// Entry k belongs to map k+1, because map 0 is free and has no buy button; BuyAMap hides the
    /// entry after a purchase.
    /// </summary>
    public GameObject[] buyBtn;
    public GameObject btn_next;
    public GameObject[] carNames;

    Camera mainCamera;
    public Transform menuCameraPosition;
    public Transform shopCameraPosition;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened MenuManager and is already assigned
    /// when other scripts run Start.
    /// </summary>
    public static MenuManager instance = null;
    /// <summary>
    /// Like buyBtn, entry k covers map k+1; Start hides the locker of every map already bought.
    /// </summary>
    public GameObject[] lockers;
    public Button muslicen;
    public GameObject mustext;

    private void Awake()
    {
        instance = this;
    }
    public GameObject arrowRight;
    public GameObject arrowLeft;
    /// <summary>
    /// Static, so the count survives scene reloads: each menu Start and each AddShowCount call adds
    /// one, and Update shows the ad and resets once the count passes 5, which is the sixth
    /// increment.
    /// </summary>
    static int adsShowCount;
    void Start()
    {
        // WaitForSeconds in display runs on scaled time, so a time scale of 0 left over from
        // another scene would freeze the periodic redraw and the showroom rotation.
        Time.timeScale = 1;//ставим текущую скорость игры к нормальному виду
        if (!PlayerPrefs.HasKey("money"))
        {
            PlayerPrefs.SetInt("money", 0);//устанавливаем стартовую сумму денег игрока, если её до сих пор не существует
        }
        adsShowCount++;
        mainCamera = Camera.main;
        // The seeding loops only write keys that are absent, so upgraded values stored earlier are
        // never overwritten by the prefab defaults; prefab values matter only on a first run or
        // for a car index with no saved key yet.
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("MaxSpeedCar" + i))
            {
                PlayerPrefs.SetInt("MaxSpeedCar" + i, car[i].GetComponent<PlayerCarController>().maxSpeed);//устанавливаем стандартную максимальную скорость (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("AccelerationCar" + i))
            {
                PlayerPrefs.SetInt("AccelerationCar" + i , car[i].GetComponent<PlayerCarController>().acceleration);//устанавливаем стандартное ускорение (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("HandlingCar" + i))
            {
                PlayerPrefs.SetInt("HandlingCar" + i , car[i].GetComponent<PlayerCarController>().handling);//устанавливаем стандартный коэффициент маневренности (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("PrestigeCar" + i))
            {
                PlayerPrefs.SetInt("PrestigeCar" + i, car[i].GetComponent<PlayerCarController>().prestige);//устанавливаем стандартный престиж (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        
        // Upgrade counters start at 0; the upgrade methods stop at 5, and Display marks a stat
        // "(max)" when its counter is exactly 5.
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("GraidCountSpeed" + i))
            {
                PlayerPrefs.SetInt("GraidCountSpeed" + i, 0);//устанавливаем начальное количество прокачек у сорости (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("GraidCountAcceleration" + i))
            {
                PlayerPrefs.SetInt("GraidCountAcceleration" + i, 0);//устанавливаем начальное количество прокачек у ускорения (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("GraidCountHandling" + i))
            {
                PlayerPrefs.SetInt("GraidCountHandling" + i, 0);//устанавливаем начальное количество прокачек у маневренности (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        for (int i = 0; i < car.Length; i++)
        {
            if (!PlayerPrefs.HasKey("GraidCountPrestige" + i))
            {
                PlayerPrefs.SetInt("GraidCountPrestige" + i, 0);//устанавливаем начальное количество прокачек у престижа (не получшенного) транспорта, если её до сих пор не существует
            }
        }
        
        // Four maps are hardcoded in mapCost and BoughtMap; adding a map means changing both.
        for (int i = 0; i < BoughtMap.Length; i++)
        {
            if (!PlayerPrefs.HasKey("BoughtMap" + i))
            {
                PlayerPrefs.SetInt("BoughtMap" + i, 0);
                BoughtMap[i] = 0;
            }
            else
            {
                BoughtMap[i] = PlayerPrefs.GetInt("BoughtMap" + i);
            }
        }//загружаем данные о покупке карт из предыдущих сохранений меню
        // Covers all 10 BoughtCar slots, so keys are created even for indexes beyond car.Length.
        for (int i = 0; i < BoughtCar.Length; i++)
        {
            if (!PlayerPrefs.HasKey("BoughtCar" + i))
            {
                PlayerPrefs.SetInt("BoughtCar" + i, 0);
                BoughtCar[i] = 0;
            }
            else
            {
                BoughtCar[i] = PlayerPrefs.GetInt("BoughtCar" + i);
            }
        }//загружаем данные о покупке машин из предыдущих сохранений меню
        // Forced after the load so the first car is owned whatever the saved data says; its
        // carCost entry is 0 anyway.
        BoughtCar[0] = 1;
        PlayerPrefs.SetInt("BoughtCar" + 0, 1);
        // The listener reads currCar at click time, not when it is added, so the toggle follows
        // whichever car is shown and does nothing for a locked one.
        btn_UpGrade.onClick.AddListener(delegate {
            if (BoughtCar[currCar] == 1)
                {
                    GradePanel.SetActive(!GradePanel.active);
            }
        });//включение в выключение панели прокачки
        // Starts at 1 and uses lockers[i - 1] because map 0 has no locker; it reads PlayerPrefs,
        // which matches BoughtMap after the loop above.
        for (int i = 1; i < BoughtMap.Length; i++)
        {
            if(PlayerPrefs.GetInt("BoughtMap" + i) == 1)
                lockers[i - 1].SetActive(false);
        }
        arrowLeft.SetActive(false);
        // Marking map 0 owned lets SetMap(0) always pass its purchase check.
        BoughtMap[0] = 1;
        PlayerPrefs.SetInt("BoughtMap" + 0, 1);
        muslicen.onClick.AddListener(delegate { mustext.SetActive(!mustext.active); });
        // The currCar field starts at 0 on every load, so the saved selection is reset to match
        // the first car shown.
        PlayerPrefs.SetInt("currCar", 0);
        // Started by name so the coroutine can restart itself the same way; see display.
        StartCoroutine("display");//запускаем отдельную программу показа (не юнити) параметров выбранного транспорта и количества денег в кошельке игрока
    }
    void Update ()
    {
        if (isCarSpawned)
        {
            // The angle is derived from Time.time instead of being accumulated, so car and
            // cylinder turn in step at 30 degrees per second; at 3 seconds both sit at 90 degrees.
            _car.transform.rotation = Quaternion.Euler(0, Time.time * 30, 0);
            _cylinder.transform.rotation = Quaternion.Euler(0, Time.time * 30, 0);
        }
        // Checked here rather than in Start so increments from AddShowCount can also trigger the
        // ad.
        if (adsShowCount > 5)
        {
            GBNHZshow.Instance.Show();
            adsShowCount = 0;
        }
    }
    public void AddShowCount()
    {
        adsShowCount++;
    }
    public void Click_YoutubeButton()
    {
        Application.OpenURL("https://channel.example/subscribe");//функция перехода пользователя на наш канал
    }
    /// <summary>
    /// Cost is ten times the current saved top speed, and each purchase adds 5. With top speed 60
    /// the player pays 600, the stat becomes 65 and the next price shown is 650. Nothing happens if
    /// money is short or the counter has reached 5.
    /// </summary>
    public void SpeedUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10 && PlayerPrefs.GetInt("GraidCountSpeed" + currCar) < 5)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10);
            PlayerPrefs.SetInt("MaxSpeedCar" + currCar, PlayerPrefs.GetInt("MaxSpeedCar" + currCar) + 5);
            PlayerPrefs.SetInt("GraidCountSpeed" + currCar, PlayerPrefs.GetInt("GraidCountSpeed" + currCar) + 1);
            Text_speed.text = (PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();

            textMoneyMapPanel.text = PlayerPrefs.GetInt("money").ToString();
        }
    }
    /// <summary>
    /// Same pattern as SpeedUpGrade but at a hundred per point and +1 per purchase: acceleration 3
    /// costs 300 and becomes 4, and the next price is 400. HandlingUpGrade and PrestigeUpGrade
    /// follow the same rules with their own keys.
    /// </summary>
    public void AccelerationUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) < 5)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100);
            PlayerPrefs.SetInt("AccelerationCar" + currCar, PlayerPrefs.GetInt("AccelerationCar" + currCar) + 1);
            PlayerPrefs.SetInt("GraidCountAcceleration" + currCar, PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) + 1);
            Text_acceleration.text = (PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            textMoneyMapPanel.text = PlayerPrefs.GetInt("money").ToString();

        }
    }

    public void HandlingUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("HandlingCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountHandling" + currCar) < 5)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("HandlingCar" + currCar) * 100);
            PlayerPrefs.SetInt("HandlingCar" + currCar, PlayerPrefs.GetInt("HandlingCar" + currCar) + 1);
            PlayerPrefs.SetInt("GraidCountHandling" + currCar, PlayerPrefs.GetInt("GraidCountHandling" + currCar) + 1);
            Text_maneuver.text = (PlayerPrefs.GetInt("HandlingCar" + currCar) * 100).ToString();
            Text_money.text = PlayerPrefs.GetInt("money").ToString();
            textMoneyMapPanel.text = PlayerPrefs.GetInt("money").ToString();

        }
    }

    public void PrestigeUpGrade()
    {
        if (PlayerPrefs.GetInt("money") >= PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100 && PlayerPrefs.GetInt("GraidCountPrestige" + currCar) < 5)
        {

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100);

            PlayerPrefs.SetInt("PrestigeCar" + currCar, PlayerPrefs.GetInt("PrestigeCar" + currCar) + 1);

            PlayerPrefs.SetInt("GraidCountPrestige" + currCar, PlayerPrefs.GetInt("GraidCountPrestige" + currCar) + 1);

            Text_prestige.text = (PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100).ToString();

            Text_money.text = PlayerPrefs.GetInt("money").ToString();

            textMoneyMapPanel.text = PlayerPrefs.GetInt("money").ToString();
        }
    }
    /// <summary>
    /// Showroom objects: _cylinder is created once and reused across car switches, while _car is
    /// replaced on every switch.
    /// </summary>
    GameObject _car;
    GameObject _cylinder;

    /// <summary>
    /// Expects currCar to be a valid index into car. The spawned copy's PlayerCarController is
    /// disabled so its input, driving and physics code does not run in the showroom.
    /// </summary>
    public void SpawnCar ()
    {
        // Unity's overloaded null check also treats a destroyed object as null, so after
        // DestroyCar a new cylinder is created.
        if (_cylinder == null)
        {
            _cylinder = Instantiate (Cylinder);
        }
        _car = Instantiate (car[currCar]);
        _car.GetComponent<PlayerCarController> ().enabled = false;
        isCarSpawned = true;
        CameraPos (true);
    }

    /// <summary>
    /// Clears isCarSpawned so Update stops rotating the destroyed objects, and moves the camera
    /// back to the menu view.
    /// </summary>
    public void DestroyCar ()
    {
        Destroy (_cylinder);
        Destroy (_car);
        isCarSpawned = false;
        CameraPos (false);
    }

    /// <summary>
    /// Indexed by currCar, so it needs an entry for each car; car 0 costs nothing.
    /// </summary>
    private int[] carCost = { 0, 500, 2500, 8000, 16000 };//цена машин

    /// <summary>
    /// Deducts the price, records ownership in both BoughtCar and PlayerPrefs, makes this car the
    /// saved selection, and swaps the lock panel for the upgrade and next controls.
    /// </summary>
    public void BuyACar ()
    {
        if (PlayerPrefs.GetInt ("money") >= carCost[currCar])
        {
            BoughtCar[currCar] = 1;
            PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - carCost[currCar]);
            LockPanel.SetActive (false);
            btn_UpGrade.gameObject.SetActive (true);
            btn_next.SetActive (true);
            PlayerPrefs.SetInt ("currCar", currCar);
            PlayerPrefs.SetInt ("BoughtCar" + currCar, 1);
            FindObjectOfType<LANRIDORFlurry> ().pSetEventStr ("Buy a car");
            GBNHZshow.Instance.Show();

        }
    }

    private float time;
    /// <summary>
    /// Index of the car shown in the garage; Next and Prev keep it within 0..car.Length-1, and it
    /// is used to build every per-car key.
    /// </summary>
    private int currCar;

    /// <summary>
    /// Expects a car to be already spawned, since _car is dereferenced before the index changes.
    /// Browsing to a locked car leaves "currCar" unchanged in PlayerPrefs, so the saved selection
    /// stays on the last owned car shown.
    /// </summary>
    public void Next ()//переключит на следующую машину
    {
        if (currCar < car.Length - 1)
        {
            Destroy (_car.gameObject);
            currCar++;
            CarNameSwitcher (currCar);
            SpawnCar ();
            Display ();
            if (PlayerPrefs.GetInt ("BoughtCar" + currCar) == 0)//если машина не куплена, покажет панель покупки
            {
                GradePanel.SetActive (false);
                btn_UpGrade.gameObject.SetActive (false);
                LockPanel.SetActive (true);
                btn_UpGrade.gameObject.SetActive (false);
                CarCost.text = carCost[currCar].ToString ();
                btn_next.SetActive (false);
            }
            else
            {
                LockPanel.SetActive (false);
                btn_UpGrade.gameObject.SetActive (true);
                btn_next.SetActive (true);
                PlayerPrefs.SetInt ("currCar", currCar);
            }
        }
        // Arrow visibility is recomputed even when the index did not move, so a call at either end
        // still leaves the correct arrows shown.
        if (currCar == car.Length - 1)
        {
            arrowRight.SetActive(false);
        }
        else
        {
            arrowRight.SetActive(true);
        }
        if(currCar==0)
        {
            arrowLeft.SetActive(false);
        }
        else
        {
            arrowLeft.SetActive(true);
        }
    }

    /// <summary>
    /// carNames must be ordered like car; every name is hidden first so exactly one stays visible.
    /// </summary>
    private void CarNameSwitcher (int n)//включит название машины
    {
        for (int y = 0; y < carNames.Length; y++)
        {
            carNames[y].SetActive (false);
        }
        carNames[n].SetActive (true);

    }

    /// <summary>
    /// Mirrors Next, moving toward index 0 with the same lock-panel and arrow handling.
    /// </summary>
    public void Prev ()//переключит на предыдущюю машину
    {
        if (currCar > 0)
        {
            Destroy (_car.gameObject);
            currCar--;
            SpawnCar ();
            CarNameSwitcher (currCar);
            Display ();
            if (PlayerPrefs.GetInt ("BoughtCar" + currCar) == 0)//если машина не куплена, покажет панель покупки
            {
                GradePanel.SetActive (false);
                LockPanel.SetActive (true);
                btn_UpGrade.gameObject.SetActive (false);
                btn_UpGrade.gameObject.SetActive (false);
                CarCost.text = carCost[currCar].ToString ();
                btn_next.SetActive (false);
            }
            else
            {
                LockPanel.SetActive (false);
                btn_UpGrade.gameObject.SetActive (true);
                btn_next.SetActive (true);
                PlayerPrefs.SetInt ("currCar", currCar);
            }
        }
        if (currCar == car.Length - 1)
        {
            arrowRight.SetActive(false);
        }
        else
        {
            arrowRight.SetActive(true);
        }
        if (currCar == 0)
        {
            arrowLeft.SetActive(false);
        }
        else
        {
            arrowLeft.SetActive(true);
        }
    }

    /// <summary>
    /// Each run waits half a second, redraws, starts a fresh copy of itself and ends. As a result,
    /// texts trail PlayerPrefs changes such as Rewarded by at most 0.5 seconds, for as long as this
    /// object's coroutines keep running.
    /// </summary>
    private IEnumerator display ()//Дисплей
    {
        yield return new WaitForSeconds (0.5f);
        Display ();
        StartCoroutine ("display");
    }
    /// <summary>
    /// Ownership flags (1 bought, 0 not), loaded in Start and updated by BuyACar.
    /// </summary>
    private int[] BoughtCar = new int[10];
    /// <summary>
    /// The Text_ fields show the price of the next upgrade, using the same multipliers as the
    /// upgrade methods (10 for speed, 100 for the rest). The underscore fields show the raw stat
    /// value.
    /// </summary>
    private void Display ()
    {
        Text_speed.text = (PlayerPrefs.GetInt("MaxSpeedCar" + currCar) * 10).ToString();
        Text_acceleration.text = (PlayerPrefs.GetInt("AccelerationCar" + currCar) * 100).ToString();
        Text_maneuver.text = (PlayerPrefs.GetInt("HandlingCar" + currCar) * 100).ToString();
        Text_prestige.text = (PlayerPrefs.GetInt("PrestigeCar" + currCar) * 100).ToString();
        Text_money.text = PlayerPrefs.GetInt("money").ToString();
        textMoneyMapPanel.text = PlayerPrefs.GetInt("money").ToString();

        // Only a count of exactly 5 adds "(max)"; the upgrade methods never push a counter past 5.
        if (PlayerPrefs.GetInt("GraidCountSpeed" + currCar) != 5)
        {
            _speed.text = PlayerPrefs.GetInt("MaxSpeedCar" + currCar).ToString();
        }
        else
        {
            _speed.text = PlayerPrefs.GetInt("MaxSpeedCar" + currCar).ToString() + "(max)";
        }

        if (PlayerPrefs.GetInt("GraidCountAcceleration" + currCar) != 5)
        {
            _acceleration.text = PlayerPrefs.GetInt("AccelerationCar" + currCar).ToString();
        }
        else
        {
            _acceleration.text = PlayerPrefs.GetInt("AccelerationCar" + currCar).ToString() + "(max)";
        }

        if (PlayerPrefs.GetInt("GraidCountHandling" + currCar) != 5)
        {
            _handleability.text = PlayerPrefs.GetInt("HandlingCar" + currCar).ToString();
        }
        else
        {
            _handleability.text = PlayerPrefs.GetInt("HandlingCar" + currCar).ToString() + "(max)";
        }

        if (PlayerPrefs.GetInt("GraidCountPrestige" + currCar) != 5)
        {
            _prestige.text = PlayerPrefs.GetInt("PrestigeCar" + currCar).ToString();
        }
        else
        {
            _prestige.text = PlayerPrefs.GetInt("PrestigeCar" + currCar).ToString() + "(max)";
        }
        
    }
    public void Game ()//запуск самой игры
    {
        Application.LoadLevel(1);
        (FindObjectOfType(typeof(LANRIDORFlurry)) as LANRIDORFlurry).pSetEventStr("Tap Play Game");
    }
    /// <summary>
    /// Stores the chosen mode index unchanged for later use; there is no range check.
    /// </summary>
    public void GameMode (int  n)
    {
        PlayerPrefs.SetInt ("GameMode", n);
    }

    public void Close ()//закрывает приложение
    {
        Application.Quit ();
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Quit Game");
    }

    /// <summary>
    /// Indexed by map number; map 0 is free.
    /// </summary>
    private int[] mapCost = { 0, 1500, 5000, 10000 };//цена карт
    private int[] BoughtMap = new int[4];//массив купленных карт
    /// <summary>
    /// numberMap must be 1..3 because buyBtn is read at numberMap - 1. Only PlayerPrefs records the
    /// purchase, which is what SetMap checks, so the map becomes playable at once.
    /// </summary>
    public void BuyAMap(int numberMap)//покупка карт
    {
        if (mapCost[numberMap] <= PlayerPrefs.GetInt("money"))
        {
            
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - mapCost[numberMap]);
            
            PlayerPrefs.SetInt("BoughtMap" + numberMap, 1);
            
            buyBtn[numberMap - 1].SetActive(false);
            FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Buy a map");
            GBNHZshow.Instance.Show();
        }

       
    }

    /// <summary>
    /// The new total shows on the next display tick.
    /// </summary>
    public void Rewarded()
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + rewardCount);
    }

    /// <summary>
    /// A map not marked bought in PlayerPrefs is ignored. Otherwise the map index is saved, the
    /// child named "Panel" under the object named "Canvas" is shown, and Game loads the scene.
    /// </summary>
    public  void SetMap(int map)
    {
        if (PlayerPrefs.GetInt("BoughtMap" + map) == 1)
        {
            PlayerPrefs.SetInt("currmap", map);
            GameObject.Find("Canvas").transform.Find("Panel").gameObject.SetActive(true);
            Game();
        }
    }
    /// <summary>
    /// True between SpawnCar and DestroyCar; it guards the rotation in Update.
    /// </summary>
    bool isCarSpawned;

    /// <summary>
    /// Copies both position and rotation from the marker transform: true selects the garage view
    /// used by SpawnCar, false selects the main menu view.
    /// </summary>
    public void CameraPos (bool shop)
    {
        if (shop)
        {
            mainCamera.transform.position = shopCameraPosition.position;
            mainCamera.transform.rotation = shopCameraPosition.rotation;
        }
        else
        {

            mainCamera.transform.position = menuCameraPosition.position;
            mainCamera.transform.rotation = menuCameraPosition.rotation;
        }
    }
}
