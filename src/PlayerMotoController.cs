/*
 * Drives the player's motorbike along a road whose lanes are bounded at x = ±7.5, reusing the
 * stats of the PlayerCarController on the same object. Update changes speed from the forward and
 * brake input. FixedUpdate then moves the bike forward and applies steering, a body lean and a
 * matching camera shift and roll. A hit on an object tagged "botcar" above half the top speed
 * stops control and calls GameManager's Loose.
 */
using UnityEngine;

public class PlayerMotoController : MonoBehaviour
{
    public Transform driving_wheel;
    Transform   ThisTransform;
    [Header("Кузов")]
    public Transform body;
    // переменные передаваемые в класс MenuManager для обоснованного прокачивания характеристик выбранного мотоцикла
    [Header("Ускорение")]
    public int acceleration;//ускорение
    [Header("Управляемость")]
    public int      handling;//маневренность
    [Header("Максимальная скорость")]
    public int      maxSpeed;//максимальная скорость

    [Header("Престиж машины")]
    public int prestige;//престиж

    [Header("Руки")]
    public GameObject[] arm;

    GameManager     gm;
    bool            crash;
    

    public float    addSpeed;
    
    public float    speed = 1;

    
    
    private float   minSpeed    = 0.1f;

    Rigidbody rb;


    float angle;
    /// <summary>
    /// The camera found by tag in Start; Turning rewrites its x position and roll every physics
    /// step.
    /// </summary>
    Transform cam;

    SoundManager sm;

    void Start ()
    {
        ThisTransform = transform;
        rb = GetComponent<Rigidbody> ();
        gm = FindObjectOfType (typeof (GameManager)) as GameManager;
        cam = GameObject.FindGameObjectWithTag ("MainCamera").transform;//CameraController.cs
        sm = FindObjectOfType<SoundManager> ();
        // The saved stats reach the bike through the PlayerCarController beside it, filled by GameManager.
        PlayerCarController car = GetComponent<PlayerCarController> ();
        // Copied once, so changes to the car component after Start do not reach the bike.
        maxSpeed = car.maxSpeed;
        acceleration = car.acceleration;
        handling = car.handling;
        prestige = car.prestige;
    }


    void Update ()
    {
        if (!crash)//аналогично PlayerCarController.cs
        {
            Accelerate ();
        }
    }

    void FixedUpdate ()
    {
        if (!crash)//аналогично PlayerCarController.cs
        {
            Moving ();
            Turning ();
        }
    }
    /// <summary>
    /// Runs from FixedUpdate, so the lean changes by 0.6 degrees per physics step, not per second;
    /// from upright, ten steps of held steering reach the ±6 limit.
    /// </summary>
    void Turning ()
    {

        if (Input.GetKey (KeyCode.D) || gm.r)
        {
            if (ThisTransform.position.x < 7.5f)
            {
                if (angle > -6)
                {
                    angle -= 0.6f;
                }
                addSpeed = 0.1f;
                ThisTransform.Translate (Vector3.right * Time.deltaTime * handling);
            }
        }

        if (Input.GetKey (KeyCode.A) || gm.l)
        {
            if (ThisTransform.position.x > -7.5f)
            {
                if (angle < 6)
                {
                    angle += 0.6f;
                }
                addSpeed = 0.1f;
                ThisTransform.Translate (-Vector3.right * Time.deltaTime * handling);
            }
        }

        if (!(Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.D) || gm.l || gm.r))// при остановке, моцыкл восстанавливает горизонтальный центр положения 
        {
            if (angle > 0)
            {
                angle -= 0.6f;
            }

            if (angle < 0)
            {
                angle += 0.6f;
            }
            addSpeed = 0;
        }

        body.rotation = Quaternion.Euler(body.rotation.eulerAngles.x, 0, angle);
        // Front wheel yaw is twice the lean with the opposite sign: a lean of 6 turns the wheel to
        // -12 degrees.
        driving_wheel.localRotation = Quaternion.Euler(0, -angle * 2, 0);//при колесо поворачивает под определённым углом

        // The camera moves against the lean by angle/15, for example 0.4 units left of the bike at
        // a lean of 6, and rolls with it.
        cam.position = new Vector3(transform.position.x - angle / 15, cam.position.y, cam.position.z);
        cam.localEulerAngles = new Vector3(10, 0, angle);//cменена камера для лучшего комфорта и эффекта
    }
    void Accelerate ()
    {
        // Without forward input the speed drops by 10 per second while above 1. Forward and brake
        // change it by 10 times acceleration per second, so the speed can pass maxSpeed by one
        // frame's step.
        if (speed > 1 && !gm.f && !Input.GetKey(KeyCode.W))
        {
            speed -= Time.deltaTime * 10;
        }

        if (Input.GetKey(KeyCode.W) || gm.f)
        {
            if (speed < maxSpeed)
            {
                speed += Time.deltaTime * 10 * acceleration;
            }
        }

        if (Input.GetKey(KeyCode.S) || gm.s)
        {
            if (speed > 1)
            {
                speed -= Time.deltaTime * 10 * acceleration;
            }
        }
    }
    void Moving ()
    {
        ThisTransform.position = new Vector3 (ThisTransform.position.x, 0, ThisTransform.position.z);
        // minSpeed is added per step on top of speed, so the bike keeps creeping forward even at
        // the lowest speed; at speed 20 and a 0.02 s step it moves 0.5 units.
        ThisTransform.Translate (Vector3.forward * (Time.deltaTime * speed + minSpeed));
        ThisTransform.rotation = Quaternion.Euler (0, 0, 0);
    }

    void OnCollisionEnter (Collision coll)
    {
        if (coll.transform.tag == "botcar")
        {
            // maxSpeed / 2 is integer division: a top speed of 65 gives a threshold of 32.
            if (speed > maxSpeed / 2)
            {
                (FindObjectOfType (typeof (CameraController)) as CameraController).Speed (speed, transform.position.z);
                rb.velocity = new Vector3 (0, 0, 10);
                rb.AddForce (-Vector3.forward * 25, ForceMode.Impulse);
                // Setting crash stops both the Update and the FixedUpdate control for the rest of
                // the run.
                crash = true;
                (FindObjectOfType (typeof (GameManager)) as GameManager).Loose ();

               
                FindObjectOfType<SoundManager>().Sound(2);
            }
        }
    }
}
