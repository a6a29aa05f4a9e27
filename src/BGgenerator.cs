using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scatters numObjects copies of backgroundPrefab, each with a random sprite, scale and position,
/// spaced so that no two centres are closer than minScale + maxScale.
/// </summary>
public class BGgenerator : MonoBehaviour
{
    public GameObject backgroundPrefab; // Il prefab del background
    public Sprite[] backgroundSprites; // Array di sprites disponibili
    public GameObject backgroundParent; // Il parent per i nuovi sfondi
    public int numObjects = 25; // Number of background objects to generate
    public float spawnRangeX = 10f; // Range of x-axis spawn
    public float spawnRangeY = 5f; // Range of y-axis spawn
    public float minScale = 0.5f; // Minimum scale for size variation
    public float maxScale = 1.5f; // Maximum scale for size variation

    private void Start()
    {
        List<Vector2> usedPositions = new List<Vector2>(); // List to keep track of used positions

        for (int i = 0; i < numObjects; i++)
        {
            // Seleziona uno sprite casuale dall'array
            int randomIndex = Random.Range(0, backgroundSprites.Length);
            Sprite randomSprite = backgroundSprites[randomIndex];

            //creo il gameobject del prefab "background"
            GameObject background = Instantiate(backgroundPrefab, transform);

            // Imposta il parent dell'oggetto
            background.transform.parent = backgroundParent.transform;

            // Assegna lo sprite casuale al background
            background.GetComponent<SpriteRenderer>().sprite = randomSprite;

            // Generate random scale
            float scale = Random.Range(minScale, maxScale);
            background.transform.localScale = new Vector3(scale, scale, 1f);

            // Generate random position without collision
            Vector2 randomPosition = GetRandomPosition(usedPositions);
            background.transform.localPosition = new Vector3(randomPosition.x, randomPosition.y, 0f);

            // Add the position to the used positions list
            usedPositions.Add(randomPosition);
        }
    }

    private Vector2 GetRandomPosition(List<Vector2> usedPositions)
    {
        Vector2 randomPosition;

        // Generate random position until a unique position is found
        do
        {
            float x = Random.Range(-spawnRangeX, spawnRangeX);
            float y = Random.Range(-spawnRangeY, spawnRangeY);
            randomPosition = new Vector2(x, y);
        }
        while (HasCollision(randomPosition, usedPositions));

        return randomPosition;
    }

    private bool HasCollision(Vector2 position, List<Vector2> usedPositions)
    {
        foreach (Vector2 usedPosition in usedPositions)
        {
            float distance = Vector2.Distance(position, usedPosition);
            // Spacing uses the whole scale range, not each object's actual scale. With 0.5 and
            // 1.5, centres must be at least 2 units apart.
            if (distance < minScale + maxScale)
            {
                return true; // There is a collision
            }
        }
        return false; // No collision
    }
}
