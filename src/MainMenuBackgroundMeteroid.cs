/*
 * Spawns main-menu meteors from one endless coroutine per entry in meteors. Each pass instantiates
 * the prefab at spawnLocation, pushes it toward targetLocation with a random spin, then waits
 * lifeTime plus respawnTime. A second coroutine shrinks each meteor to zero over its last second
 * and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuBackgroundMeteroid : MonoBehaviour
{
    [System.Serializable]
    public class Meteor
    {
        public GameObject prefab;
        public Vector2 spawnLocation;
        public Vector2 targetLocation;
        public float force;
        public float lifeTime = 15f;
        public float respawnTime = 1f;
        public float minSpin = -100f; // 最小角速度
        public float maxSpin = 100f; // 最大角速度
    }

    public Meteor[] meteors;

    void Start()
    {
        foreach (var meteor in meteors)
        {
            StartCoroutine(SpawnMeteor(meteor));
        }
    }

    IEnumerator SpawnMeteor(Meteor meteor)
    {
        while (true)
        {
            // Both locations are in this object's local space and converted to world points, so
            // moving or scaling the spawner moves the path.
            Vector2 worldSpawnLocation = transform.TransformPoint(meteor.spawnLocation);
            GameObject meteorInstance = Instantiate(meteor.prefab, worldSpawnLocation, Quaternion.identity);

            Rigidbody2D rb = meteorInstance.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                Vector2 worldTargetLocation = transform.TransformPoint(meteor.targetLocation);
                Vector2 direction = (worldTargetLocation - worldSpawnLocation).normalized;
                // AddForce in the default Force mode acts for one physics step, so the starting
                // speed depends on force, the body's mass and the step length.
                rb.AddForce(direction * meteor.force);

                // 添加自旋
                float spin = Random.Range(meteor.minSpin, meteor.maxSpin);
                rb.angularVelocity = spin;
                StartCoroutine(ScaleDownAndDestroy(meteorInstance, meteor.lifeTime));
            }
            else
            {
                Debug.LogError("Meteor prefab does not have a Rigidbody2D component!");
            }

            yield return new WaitForSeconds(meteor.respawnTime + meteor.lifeTime);
        }
    }

    IEnumerator ScaleDownAndDestroy(GameObject instance, float delay)
    {
        // Waits lifeTime minus one second, e.g. 15 s gives 14 s at full size and then one second
        // of shrinking. A lifeTime of 1 or less leaves no full-size pause.
        yield return new WaitForSeconds(delay - 1f); 

        float scaleDownTime = 1f; 
        float start = Time.time;
        Vector3 originalScale = instance.transform.localScale;

        while (Time.time - start < scaleDownTime)
        {
            float t = (Time.time - start) / scaleDownTime;
            instance.transform.localScale = Vector3.Lerp(originalScale, Vector3.zero, t);
            yield return null;
        }

        instance.transform.localScale = Vector2.zero;
        Destroy(instance); 
    }
}
