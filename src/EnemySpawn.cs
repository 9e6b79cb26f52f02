/*
 * Spawns waves of the enemy prefab at random points on a circle around this object every timeOut
 * seconds, and draws that circle in the editor when selected.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    public float radiusSpawn = 30f;
    float timer;
    public float timeOut;
    public GameObject enemy;
    private int enemyCount = 2;

    private void Start()
    {
        timer = timeOut;
    }

    private void Update()
    {
        if(timer <= 0)
        {
            for (int i = 0; i < enemyCount; i++)
            {
                float generatedAngle = Random.Range(0f, 360f);
                // Cos and Sin of one angle put the offset on a flat circle of radius radiusSpawn.
                Vector3 generatedPos = new Vector3(Mathf.Cos(generatedAngle) * radiusSpawn, 0, Mathf.Sin(generatedAngle) * radiusSpawn);

                Instantiate(enemy, transform.position + generatedPos, Quaternion.identity);
            }
            // The first wave has 2 enemies; later waves have 1 to 4, because the integer upper
            // bound is exclusive.
            enemyCount = Random.Range(1, 5);
            timer = timeOut;
        }
        else
        {
            timer -= Time.deltaTime;
        }        
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radiusSpawn);
    }
}
