using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemieBig : MonoBehaviour, IDamageable
{
    public ParticleSystem Explosion;
    public GameObject bulletPrefab;         // Bullet prefab to shoot
    public float spawnInterval = 1f;        // Time between shots
    public float bulletSpeed = 10f;         // Speed of the bullets

    public AudioSource Audiosource;
    public GameObject playerplatform;

    [SerializeField]
    private float starthp = 1000;
    [SerializeField]
    private float currenthp = 1000;
    private float speed = 15;
    public int team = 2;
    private float bulletdamage = 100;

    // Healthbar
    private Slider healthbar;

    //sounds
    public AudioClip hitsound;
    public AudioClip gethitsound;

    private void Start()
    {
        Canvas canvas = GetComponentInChildren<Canvas>();
        healthbar = canvas.GetComponentInChildren<Slider>();
        healthbar.gameObject.SetActive(false);
        // Start overwrites any currenthp set in the inspector with starthp.
        currenthp = starthp;
    }

    public void Update()
    {
    }

    private IEnumerator ActivateHealthBar()
    {
        healthbar.gameObject.SetActive(true);
        // Resets the world rotation so the bar is drawn level whatever way the enemy faces.
        healthbar.transform.rotation = Quaternion.identity;
        yield return new WaitForSeconds(3);
        healthbar.gameObject.SetActive(false);
    }

    private IEnumerator SpawnBullets(GameObject target)
    {
        // Runs until this enemy is destroyed or disabled, or the target is gone.
        while (target != null)  // Keeps spawning bullets at the target
        {
            // Create a bullet and shoot it towards the target
            GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
            Vector2 direction = (target.transform.position - transform.position).normalized;
            bullet.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {
        currenthp -= damageAmount;
        Audiosource.PlayOneShot(gethitsound);

        // With starthp 1000, one 100-damage hit leaves 0.9 on the bar.
        healthbar.value = currenthp / starthp;
        StartCoroutine(ActivateHealthBar());

        if (currenthp <= 0)
        {
            // The explosion is a separate object, so it keeps playing after this enemy is
            // destroyed.
            Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();
        if (character != null && character.team != team) //player has a health class script so check that we are not colliding with another enemy
        {
            // Each entry by a Character from another team starts its own firing loop.
            StartCoroutine(SpawnBullets(collision.gameObject));
        }
    }
}
