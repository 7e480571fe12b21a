/*
 * Follows the player from 8 units up and 10 behind until Speed is called. It then glides forward
 * along z from the given point at the given speed, keeping its own x and height.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	Transform aim;
    bool isCrash;
    float speed;
    GameObject glidePoint;
    float crashpoint;
    void OnAwake()
    {
    }

	void Start () {
        aim = GameObject.FindGameObjectWithTag("Player").transform;
        glidePoint = new GameObject();
        transform.rotation = Quaternion.Euler(20, 0,0);
	}
	
	void FixedUpdate () {
        Position();
	}

    void Update()
    {
    }

	void Position () {
        if (isCrash == false)
        {
            transform.position = new Vector3(transform.position.x, aim.position.y + 8, aim.position.z - 10);
        }
        else
        {
            // Precedence makes this deltaTime*speed plus 0.1 per step: speed 10 with a 0.02 s step
            // moves 0.3.
            glidePoint.transform.Translate(Vector3.forward * (Time.deltaTime * speed+0.1f));

            transform.position = new Vector3(transform.position.x, transform.position.y, glidePoint.transform.position.z-9);
        }
	}
    public void Speed(float spd,float v)
    {
        isCrash = true;
        speed = spd;

        glidePoint.transform.position = new Vector3(0, 0, v);
        crashpoint = v;
    }
}
