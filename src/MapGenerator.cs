/*
 * Builds the road and traffic ahead of the player. Start lays six terrain blocks. Then, once a
 * second, a coroutine loop adds blocks until the road's end is 600 units past the player and
 * spawns up to four bot cars 150 to 300 units ahead. Each block comes from the theme set by the
 * stored currmap value. It is placed 20 units beyond the previous block's fourth child, so
 * spawnPoint carries the road's end between calls.
 */
using System.Collections;
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    [Header("Блоки террейна Джунгли")]
    public GameObject[] block_Jungle;
    [Header("Блоки террейна Winter")]
    public GameObject[] block_Winter;
	[Header("Блоки террейна Desert")]
    public GameObject[] block_Desert;
	[Header("Блоки террейна Grass")]
    public GameObject[] block_Grass;

    [Header("Машины")]
    public GameObject[] botsCar;

    Transform player;

    Vector3 spawnPoint = Vector3.zero;

    /// <summary>
    /// Lane x offsets: the first two are right of center and the last two are left.
    /// </summary>
    float[] line = { 2.5f, 6.5f, -2.5f, -6.5f };
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        for (int i = 0; i < 6; i++)
        {
            Spawn();
        }
        StartCoroutine("Generator");
    }

    // Every second: lays blocks until the road reaches 600 ahead of the player, then adds traffic.
    IEnumerator Generator()
    {
        yield return new WaitForSeconds(1);
        // Lays as many blocks as needed to catch up, not just one.
        while (spawnPoint.z < player.position.z + 600)
            Spawn();
        CarSpawn();
        StartCoroutine("Generator");
    }
    public void Spawn()
    {

		if(PlayerPrefs.GetInt ("currmap") == 3)
		{
			GameObject block = Instantiate(block_Jungle [Random.Range(0, block_Jungle.Length)], new Vector3(spawnPoint.x,spawnPoint.y,spawnPoint.z+20), Quaternion.Euler(270, -90, 0));

			// The fourth child's position marks where the following block starts, so each prefab
			// needs at least four children.
			spawnPoint = block.transform.GetChild (3).position;
		}
		if(PlayerPrefs.GetInt ("currmap") == 0)
		{
			GameObject block = Instantiate(block_Winter [Random.Range(0, block_Winter.Length)], new Vector3(spawnPoint.x,spawnPoint.y,spawnPoint.z+20), Quaternion.Euler(270, -90, 0));

			spawnPoint = block.transform.GetChild (3).position;

		}
		if (PlayerPrefs.GetInt ("currmap") == 1) {
			GameObject block = Instantiate(block_Desert  [Random.Range(0, block_Desert .Length)], new Vector3(spawnPoint.x,spawnPoint.y,spawnPoint.z+20), Quaternion.Euler(270, -90, 0));

			spawnPoint = block.transform.GetChild (3).position;
		}
		if (PlayerPrefs.GetInt ("currmap") == 2) {
			GameObject block = Instantiate(block_Grass [Random.Range(0, block_Grass.Length)], new Vector3(spawnPoint.x,spawnPoint.y,spawnPoint.z+20), Quaternion.Euler(270, -90, 0));

			spawnPoint = block.transform.GetChild (3).position;
		}

    }

    public void CarSpawn()
    {

        if (PlayerPrefs.GetInt("GameMode") == 2)
        {
            // count is an integer from 0 to 4. Each car picks a side and a lane on it, with up to
            // one unit of random x jitter.
            for(int i=0, count=Random.Range(0,5);i<count;i++)
            {
                int side = Random.Range(0, 2);
            // Side 0 uses the two positive lanes facing forward. Side 1 uses the negative lanes,
            // turned 180 degrees in this mode so they face the player.
            if (side == 0)
              Instantiate(botsCar[Random.Range(0, botsCar.Length)], new Vector3(line[Random.Range(0, 2)] + Random.Range(0, 1.0f), 0, player.position.z + Random.Range(150f, 300f)), Quaternion.Euler(0, 0, 0));
           else
              Instantiate(botsCar[Random.Range(0, botsCar.Length)], new Vector3(line[Random.Range(2, 4)]  + Random.Range(0, 1.0f), 0, player.position.z + Random.Range(150f, 300f)), Quaternion.Euler(0, 180, 0));
            
            }

       }
        else
        {
            for (int i = 0, count = Random.Range(0, 5); i < count; i++)
            {
                int side = Random.Range(0, 2);
                // In other modes, cars in the negative lanes face forward too.
                if (side == 0)
                    Instantiate(botsCar[Random.Range(0, botsCar.Length)], new Vector3(line[Random.Range(0, 2)] + Random.Range(0, 1.0f), 0, player.position.z + Random.Range(150f, 300f)), Quaternion.Euler(0, 0, 0));
                else
                    Instantiate(botsCar[Random.Range(0, botsCar.Length)], new Vector3(line[Random.Range(2, 4)] + Random.Range(0, 1.0f), 0, player.position.z + Random.Range(150f, 300f)), Quaternion.Euler(0, 0, 0));

            }
        }


    }
}
