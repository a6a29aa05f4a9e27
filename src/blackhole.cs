using UnityEngine;

public class blackhole : MonoBehaviour
{
    public Transform center; // The center of the black hole
    public float pullForce = 1f; // The force at which objects are pulled toward the center
    public float distanceThreshold1 = 5f; // Distance at which objects experience gradual pulling
    public float distanceThreshold2 = 2f; // Distance at which objects are destroyed

    /// <summary>
    /// This runs every physics step while a player overlaps the trigger, so force keeps building
    /// up.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Vector2 direction = center.position - collision.transform.position;
            float distance = direction.magnitude;

            if (distance < distanceThreshold1)
            {
                direction.Normalize();

                if (distance < distanceThreshold2)
                {
                    // Close enough to the center: destroy the object
                    Destroy(collision.gameObject);
                }
                else
                {
                    // Gradually pull towards the center
                    float adjustedPullForce = pullForce * (distanceThreshold1 - distance) / distanceThreshold1;
                    collision.GetComponent<Rigidbody2D>().AddForce(direction * adjustedPullForce);
                }
            }
        }
    }
}
