/*
 * Moves a projectile along its local up axis until it hits something or leaves the camera view,
 * then deactivates it. On a hit, a non-character target takes fixed damage through IDamageable. A
 * character of another team that is not dead takes the same damage. A sound plays whenever damage
 * is dealt.
 */
using UnityEngine;

public class Bat_bullet : MonoBehaviour,IDamageable
{
    public AudioSource AudioSource;
    public AudioClip hitsound;
    public int team;
    private float speed=15f;
    private float bulletdamage = 100f;

    private void Update()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        Character character=collision.gameObject.GetComponent<Character>();
        if (character==null)
        {
            collision.gameObject.GetComponent<IDamageable>().TakeDamage(collision.gameObject, bulletdamage);
            AudioSource.PlayOneShot(hitsound);
        }
        if (character != null)
        {
            
            // Stage 3 is dead, so corpses and teammates take nothing, but the bullet is still
            // deactivated below.
            if (character.team != team&&character.stage!=3)
            {
                character.TakeDamage(character.gameObject, bulletdamage);
                AudioSource.PlayOneShot(hitsound);
                

            }
        }

        gameObject.SetActive(false);

    }
    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {
    }
}
