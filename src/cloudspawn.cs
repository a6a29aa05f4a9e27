/*
 * Places cloudnumber clouds at Start at random positions inside the border rectangle, each with a
 * random sprite and a random uniform scale, parented under parentTransform. A position is rejected
 * and tried again when a circle whose radius equals the chosen scale overlaps a collider tagged
 * cloud.
 */
using UnityEngine;

public class cloudspawn : MonoBehaviour
{
    public GameObject cloudPrefab; // 雲朵prefab
    public Sprite[] cloudSprites; // 雲朵圖片資源數組
    public float ScaleCloudmin;
    public float ScaleCloudmax;
    public Transform parentTransform;
    public float leftborder;
    public float rightborder;
    public float downborder;
    public float upborder;
    public int cloudnumber;
    void Start()
    {
        GenerateClouds(cloudnumber);
    }
    void GenerateClouds(int numClouds)
    {
        for(int i = 0; i < numClouds; i++)
        {
            // Random.Range with int arguments excludes the maximum, so the index stays in 0 to
            // Length - 1. The float ranges below include both ends.
            Sprite randomSprite = cloudSprites[Random.Range(0, cloudSprites.Length)];
            float randomXPos = Random.Range(leftborder, rightborder);
            float randomYPos = Random.Range(downborder, upborder);
            Vector2 spawnPosition = new Vector2(randomXPos, randomYPos);

            float scale = Random.Range(ScaleCloudmin, ScaleCloudmax);

            Collider2D[] colliders = Physics2D.OverlapCircleAll(spawnPosition, scale);

            bool isOverlapping = false;
            foreach (Collider2D collider in colliders)
            {
                if (collider.gameObject.CompareTag("cloud"))
                {
                    isOverlapping = true;
                    break;
                }
            }

            if (isOverlapping)
            {
                // Decrementing i keeps a rejected try from counting, so cloudnumber clouds are
                // placed in total.
                i--;
            }
            else
            {
                GameObject cloud = Instantiate(cloudPrefab, spawnPosition, Quaternion.identity);
                cloud.transform.localScale = new Vector3(scale, scale, 1f); 
                cloud.GetComponent<SpriteRenderer>().sprite = randomSprite;
                cloud.tag = "cloud";
                cloud.transform.SetParent(parentTransform);
            }
        }
    }
}
