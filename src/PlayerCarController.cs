using UnityEngine;

/// <summary>
/// Runtime driver for a car. Its int stats double as the default values MenuManager saves for
/// unupgraded cars.
/// </summary>
public class PlayerCarController : MonoBehaviour
{
    Transform       ThisTransform;
    [Header ("Колеса")]
    public Transform[]     wheel;
    [Header ("Кузов")]
    public Transform   body;

    // переменные передаваемые в класс MenuManager для обоснованного прокачивания характеристик выбранной машины
    [Header ("Ускорение машины")]
    public int      acceleration;//ускорение
    [Header ("Управляемость машины")]
    public int      handling;//маневренность
    [Header ("Максимальная скорость машины")]
    public int      maxSpeed;//максимальная скорость
    /// <summary>
    /// Degrees per second for the wheel spin; set to 0 on crash to stop it.
    /// </summary>
    public int      Wheelspeed = 1000;

    [Header ("Престиж машины")]
    public int      prestige;//престиж

    GameManager     gm;
    bool            crash;
    float           currentRotateX;
    float           currentRotateY;
    Rigidbody       rb;

    public float    speed       = 1;        //Текущая скорость машины
    public float    maxRotate   = 3;

    /// <summary>
    /// Added every physics step, so the car always creeps forward even at the lowest speed.
    /// </summary>
    private float   minSpeed    = 0.1f;

    void Start()
    {
        ThisTransform = transform;
        rb = GetComponent<Rigidbody>();//задаём физику
        gm = FindObjectOfType(typeof(GameManager)) as GameManager;//задаём связь с GameManager
    }


    void Update ()
    {
        if (!crash)//если до сих пор не разбился - 
        {
            Accelerate ();//осуществляем ускорние + введение в действие функции тряски машины
            Turning ();//и вращение
        }
    }

    void FixedUpdate()
    {
        if(!crash)//если до сих пор не разбился -
        {
            Moving();//то двигаемся постоянно
        }
    }

    void Turning ()
    {

        // Lateral movement is clamped to x within ±7.5; handling is sideways units per second.
        if (Input.GetKey (KeyCode.D) || gm.r)//если нажата кнопка управления направо или она нажата экранной кнопкой
        {
            if (ThisTransform.position.x < 7.5f)//и расстояние до правой дороги более 7.5 
            {
                ThisTransform.Translate (Vector3.right * Time.deltaTime * handling);//осуществляем перемещение вправо 
                currentRotateX = Mathf.Lerp (currentRotateX, maxRotate, 0.1f);//поворачиваем машину вправо
            }
        }

        if (Input.GetKey (KeyCode.A) || gm.l)//если нажата кнопка управления нлево или она нажата экранной кнопкой
        {
            if (ThisTransform.position.x > -7.5f)//и расстояние до левой дороги более 7.5 
            {
                ThisTransform.Translate (-Vector3.right * Time.deltaTime * handling);//осуществляем перемещение влево 
                currentRotateX = Mathf.Lerp (currentRotateX, -maxRotate, 0.1f);//поворачиваем машину влево 
            }
        }

        if ((Input.GetKey (KeyCode.D) && Input.GetKey (KeyCode.A)) || (gm.r && gm.l))// если нажаты обе, то угол равен 0, то есть машина не поворачивает
        {
            currentRotateX = Mathf.Lerp (currentRotateX, 0, 0.1f);
        }

        if (!Input.GetKey (KeyCode.D) && !Input.GetKey (KeyCode.A) && !gm.r && !gm.l)// если машина не поворачивает, то угол её поворота равен 0
        {
            currentRotateX = Mathf.Lerp (currentRotateX, 0, 0.1f);
        }

        // The same angle drives yaw and roll, so the body turns and leans together.
        body.rotation = Quaternion.Euler (body.rotation.eulerAngles.x, currentRotateX, currentRotateX);//применяем угол кузову
    }
    private void Accelerate()
    {
        // Without throttle the speed falls 10 per second, down to about 1.
        if (speed > 1 && !gm.f && !Input.GetKey(KeyCode.W))
        {
            speed -= Time.deltaTime * 10;
        }

        currentRotateY = Mathf.Lerp(currentRotateY, 0, 0.1f);//поиск угла для плавного перехода от поворота к наклону машины с центра в зависимости от нажатий на кнопки ускорения
        
        if (Input.GetKey(KeyCode.W) || gm.f)
        {
            if (speed < maxSpeed)
            {
                // Example: acceleration 3 adds 30 speed per second; the check comes first, so
                // speed can overshoot maxSpeed by one frame.
                speed += Time.deltaTime * 10 * acceleration;
            }

            currentRotateY = Mathf.Lerp(currentRotateY, -2, 0.1f);
            FindObjectOfType<SoundManager>().Sound(1);
        }
        
        if (Input.GetKey(KeyCode.S) || gm.s)
        {
            if (speed > 1)
            {
                speed -= Time.deltaTime * 10 * acceleration;
            }

            currentRotateY = Mathf.Lerp(currentRotateY, 2, 0.1f);
        }

        body.rotation = Quaternion.Euler(currentRotateY, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z);//задаём угол кузову
    }
    void Moving()
    {
        // Height, rotation and velocity are reset each step so physics cannot push the car off its
        // lane plane; movement is purely by Translate.
        ThisTransform.position = new Vector3(ThisTransform.position.x, 0, ThisTransform.position.z);//устанавливаем в 0
        ThisTransform.Translate(Vector3.forward * (Time.deltaTime * speed + minSpeed));//перемещаемся вперёд со скоростью зависящей от ускорения
        ThisTransform.rotation = Quaternion.Euler(0, 0, 0);// чтобы машина всегда располагалась в 0
        rb.velocity = new Vector3(0, 0, 0);
        for (int i = 0; i < wheel.Length; i++)
        {
            wheel[i].Rotate(Vector3.right, Time.deltaTime * Wheelspeed);// создание эффекта вращающихся колёс
        }
    }

    void OnCollisionEnter (Collision coll)
    {
        if (coll.transform.tag == "botcar")
        {
            // Integer division: maxSpeed 125 gives a crash threshold of 62, and slower bumps are
            // ignored.
            if (speed > maxSpeed / 2)
            {
                (FindObjectOfType(typeof(CameraController)) as CameraController).Speed(speed, transform.position.z);
                // The crash disables control first, then the camera and game manager end the run.
                rb.velocity = new Vector3(0, 0, 10);
                Wheelspeed = 0;
                rb.AddForce(-Vector3.forward * 25, ForceMode.Impulse);
                crash = true;//тоогл для выключеыия управления
                GameManager.instance.Loose();//завершение игры (запуск панели поражения)
                SoundManager.instance.Sound(2);//звук удара
            }
        }
    }
}
