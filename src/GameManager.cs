using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns the chosen car, updates the HUD every 0.1 s, scores combos and pays out money when the
/// run is lost.
/// </summary>
public class GameManager : MonoBehaviour {

	#region Переменные

	[HideInInspector]
	public static GameManager instance; //синглтон GameManager

	[Header("Машины Игрока")]
	public GameObject[] PlayerCars;		//Префабы машин игрока

	[Header("Иконка Скорости")]
	public Text Speed_icone;		//Иконка Скорости

	[Header("Иконка Дистанции")]
	public Text Distance_icone;		//Иконка Дистанции

	[Header("Иконка Очков")]
	public Text Score_icone;		//Иконка Очков

	[Header("Иконка Комбо")]
	public Text Combo_icone;		//Иконка Комбо

	[Header("Иконка общий счет")]
	public Text totalScore;			//Счета всего что накрутили

	[Header("Иконка Дистанции")]
	public Text totaltDist;			//Иконка общей дистанции

	[Header("Иконка очков обгонов")]
	public Text TextOverTakes;		//Иконка очков обгонов

	[Header("Иконка заработанных денег")]
	public Text earnMoney;			//Иконка заработанных денег



	[Header("Панели")]
	public GameObject panel_Game;	//Панель игры
	public GameObject panel_Win;	//Панель победы
	public GameObject panelLoad;



	[Header("Кнопки С Задержкой")]
	public GameObject btn_menu, btn_replay, btn_Earn;
	public GameObject blood;

	private bool buttonsReturned;		//Логическая переменная показывающая подготовку кнопок к нажатию
	private GameObject player;          //Префубная машина игрока
	private PlayerCarController pl_controller;              //Контроллер машины игрока
	private PlayerMotoController moto;              // the motorbike's controller, when the player rides it

	public Text doubleMoney;				//Текст увиличения денег x2

	private bool HightSpeed;				//Переменная о том что игрок превысил максимальную скорость своей машины
	private float _hightSpeed;				//Счетчик высокой скорости
	private int AdditionalScore = 0;		//Дополнительные очки за обгоны близко едушей машины
	private byte alpha;					//цвет комбо
	private float pos;						//позиция комбо

	private float totalDistance;			//Сумма пройденного пути
	private float totalscore;				//Сумма дополнительных очков
	private int CloseOvertakes;						//Количество обгонов
	private int totalMoney;					//Сумма заработанных денег

	public GameObject doublemoneytext;		//текст окончательных денег

	#endregion

	void Awake(){
		
        instance = this;
	}

	void Start ()
    {

		
		// Resets the time scale, because Loose sets it to 0 and a reloaded scene would otherwise
		// start frozen.
		Time.timeScale = 1;		//Возврат значени ремени

        //Спавн машины игрока и присваивание ей иконки и префаба
		player = Instantiate(PlayerCars[PlayerPrefs.GetInt("currCar")], new Vector3(0, 0, 10), Quaternion.identity);

        //Получение контроллера игроки
		pl_controller = player.GetComponent<PlayerCarController>();
		moto = player.GetComponent<PlayerMotoController>();

        //Заполнение информации в контроллер о данных машины из префаба
		pl_controller.maxSpeed = PlayerPrefs.GetInt("MaxSpeedCar" + PlayerPrefs.GetInt("currCar"));
		// Car stats are read from PlayerPrefs keys made from the stat name and the currCar index,
		// for example "AccelerationCar2".
		pl_controller.acceleration = PlayerPrefs.GetInt("AccelerationCar" + PlayerPrefs.GetInt("currCar"));
        pl_controller.handling = PlayerPrefs.GetInt("HandlingCar" + PlayerPrefs.GetInt("currCar"));
        pl_controller.prestige = PlayerPrefs.GetInt("PrestigeCar" + PlayerPrefs.GetInt("currCar"));

        //спавнение корутина поиска очков за пройденную дистанцию
		StartCoroutine("Scorer");




    }

    //Метод поиска очков за пройденную дистанцию
	IEnumerator Scorer()
	{

        //Задержка функции
        yield return new WaitForSeconds(0.1f);

		float speed = moto != null ? moto.speed : pl_controller.speed;

        //Проверка превышения скорости
		if (speed >= pl_controller.maxSpeed)
		{
            //Если превышена то
			HightSpeed = true;
			// The multiplier grows by 0.1 each tick spent at top speed, so an overtake after 2 s
			// is worth 100 * 2.0 = 200.
			_hightSpeed += 0.1f;

            //Добавление к общему количеству очков
			Score_icone.text = Mathf.Round(player.transform.position.z * pl_controller.prestige + totalscore).ToString();

            //Если это обгоняющая машина
			if (AdditionalScore != 0)
			{
                //То добавить данные очки и показать картинку очков
				totalscore += AdditionalScore * _hightSpeed;
				// The combo label starts opaque, 100 below centre, and Update fades it and moves
				// it upward.
				Combo_icone.text = "+"+Mathf.Round(AdditionalScore * _hightSpeed);
				Combo_icone.GetComponent<RectTransform>().localPosition = new Vector3(0, -100, 0);
				Combo_icone.color = new Color32(247, 99, 0, 255);
				alpha = 255;
				pos = -100;

			}
			//очищение дополнительных очков
			AdditionalScore = 0;
		}
		else
		{
            //Если нет, сброс счетчика высокой скорости
			_hightSpeed = 0;
		}

        //Установка общего растояния(не очков а именно дистанции по карте)
		totalDistance = player.transform.position.z;


        //=============================================Показ на экран прочей информации==========================================================

        //скорости
		Speed_icone.text = Mathf.RoundToInt(speed + 24) + " Km/h";

        //Дистанции
		Distance_icone.text = (Mathf.Round(player.transform.position.z / 100) / 10) + " Km";

       //===========================================================================================================================================




        //Запуск корутина
		StartCoroutine("Scorer");

	}




    //Функция добавления очков за обгоны
	public void Overtaking()
	{
		// Overtakes are only scored on the next Scorer tick if the car is still at top speed;
		// otherwise the 100 stays stored until a top-speed tick.
		AdditionalScore = 100;      //Присваивает их

        //Подсчет количества обгонов
		CloseOvertakes++;
	}


    //Апдейт каждый кадр
	void Update()
	{

        //Проверка на прозрачность иконки комбо
		if (Combo_icone.color.a > 0)
		{
            //Если она не прозрачна то уменьшить ее значение цвета и привязать ее к координате
			alpha--;
			// alpha is a byte and falls by 1 per frame, so the fade takes 255 frames whatever the
			// frame rate.
			pos += Time.deltaTime * 100;
			Combo_icone.color = new Color32(247, 99, 0, alpha);
			Combo_icone.GetComponent<RectTransform>().localPosition = new Vector3(0, pos, 0);
		}



	}

	/// <summary>
	/// Called when the run ends: stops time, shows the result panel and adds the payout to the
	/// saved money.
	/// </summary>
	public void Loose()
	{
		TimeSetter(0);
		panel_Game.SetActive(false);
		panel_Win.SetActive(true);
        blood.SetActive(true);
		StartCoroutine(OpenBtn());

		// Final score is distance times prestige plus combo points, for example z = 2000, prestige
		// 3 and 500 combo gives 6500.
		totalScore.text = Mathf.Round(player.transform.position.z * pl_controller.prestige + totalscore)+"";
		totaltDist.text = (Mathf.Round(totalDistance / 100) / 10)+"";
		TextOverTakes.text = CloseOvertakes+"";

		// Payout is (z * (prestige + stored prestige) + map index + 1 + combo) / 200, for example
		// (2000 * 6 + 1 + 500) / 200 = 63.
		totalMoney = Mathf.RoundToInt((player.transform.position.z * (pl_controller.prestige + PlayerPrefs.GetInt("PrestigeCar" + PlayerPrefs.GetInt("currCar"))) + (PlayerPrefs.GetInt("currmap") + 1) + totalscore)/200);

		earnMoney.text = ""+totalMoney;

		PlayerPrefs.SetInt("money", (totalMoney+PlayerPrefs.GetInt("money")));

	}

	public void DoubleMoney()
	{
        doublemoneytext.SetActive(true);
		// Adds totalMoney once more on top of the amount Loose already saved, so the run pays
		// twice.
		PlayerPrefs.SetInt("money", (totalMoney + PlayerPrefs.GetInt("money")));
		doubleMoney.text = "+" + totalMoney + "\nTotal: " + (2 * totalMoney);
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Double Money");

	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds(2.2f);
		Time.timeScale = 0;
	}

	public void Replay()
	{
        Application.LoadLevel(1);

	}
    public void ShowLoadingPanel(float time){
        StartCoroutine(LoadingDelay(time));
    }

    IEnumerator LoadingDelay(float time)
	{
        panelLoad.SetActive(true);
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(time));

        panelLoad.SetActive(false);
	}

	public void Menu()
	{
        Application.LoadLevel(0);
	}

	public void TimeSetter(int t)
	{
		Time.timeScale = t;
	}
     public bool f,s,r,l;
   


	 public void F(bool b){
		f = b;
	}
	public void S(bool b){
		s = b;
	}
	public void R(bool b){
		r = b;
	}
	public void L(bool b){
		l = b;
	}
 
	/// <summary>
	/// Hides the result buttons for 3.5 real seconds, which still pass while time is stopped.
	/// </summary>
	IEnumerator OpenBtn()
	{
		btn_menu.SetActive(false);
		btn_replay.SetActive(false);
		btn_Earn.SetActive(false);
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(3.5f));
		btn_menu.SetActive(true);
		btn_replay.SetActive(true);
		btn_Earn.SetActive(true);
		
	}

}
