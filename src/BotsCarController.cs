/*
 * Drives one traffic car. Each physics step it moves the car forward at its own speed, spins its
 * wheels and raycasts ahead to keep its distance from the next bot car. A one-second coroutine
 * loop removes cars the player has left behind. After the loop's first pass, collisions between
 * bot cars no longer delete both cars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BotsCarController : MonoBehaviour
{
    public Transform[] wheel;
    int speed = 1000;
    float movingspeed = 20;
    float wheelspeed = 1000;
    Transform player;
    Transform _tr;
    Rigidbody rb;
    bool crash;
    bool wasSpawn;
    GameManager gm;
    RaycastHit hit;
    
    void Start()
    {
        _tr = transform;
        gm = FindObjectOfType(typeof(GameManager)) as GameManager;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();
        // The integer overload gives a whole speed from 20 to 49.
        movingspeed = Random.Range(20, 50);
        StartCoroutine("LifeTime");
    }

    void FixedUpdate()
    {

        Moving();
        RayCaster();
    }


    void Moving()
    {
        // Pins the car to height 0 before the local-forward move.
        _tr.position = new Vector3(transform.position.x, 0, transform.position.z);
        _tr.Translate(Vector3.forward * (Time.deltaTime * movingspeed));

        for (int i = 0; i < wheel.Length; i++)
        {
            
            wheel[i].Rotate(Vector3.right, Time.deltaTime * wheelspeed);
        }

        if (crash && movingspeed > 0)
        {
            movingspeed -= 0.1f;
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            gm.Overtaking();
        }
    }
    void OnCollisionEnter(Collision coll)
    {

        // Within the first second, before LifeTime sets wasSpawn, two overlapping bot cars are
        // both removed.
        if (coll.transform.tag == "botcar" && wasSpawn == false)
        {
            Destroy(this.gameObject);
            Destroy(coll.gameObject);
        }
        // Any collision, with the player or anything else, halts the car and stops its wheels.
        rb.velocity = new Vector3(0, 0, 0);
        wheelspeed = 0;
        movingspeed = 0;

        crash = true;

    }
    void OnCollisionExit(Collision coll)
    {
        rb.constraints = RigidbodyConstraints.FreezeAll;
    }

    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(1);
        // Destroys the car once the player is more than 10 units ahead of it along z.
        if (player.position.z - transform.position.z > 0)
        {
            if (player.position.z - transform.position.z > 10)
            {
                Destroy(this.gameObject);
            }
        }
        wasSpawn = true;
        StartCoroutine("LifeTime");
    }
    void RayCaster()
    {
        Vector3 raypos = new Vector3(_tr.position.x, _tr.position.y + 1, _tr.position.z);

        if (Physics.Raycast(raypos, Vector3.forward, out hit))
        {
            if (hit.transform.tag == "botcar")
            {
                if (hit.transform.position.z - _tr.position.z < 15)
                {
                    if (movingspeed > 0)
                        movingspeed -= Time.deltaTime * 1000 / (hit.transform.position.z - _tr.position.z);
                }
                else if (movingspeed < 50)
                {
                    movingspeed += Time.deltaTime * 10;
                }
            }
        }
    }
}
