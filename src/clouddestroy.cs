/*
 * Sits on a character and reacts to triggers. A Rock-tagged object plays the rock sound and takes
 * 300 damage through IDamageable. A cloud-tagged object plays the cloud sound, grows to
 * scaleAmount, shrinks toward a tenth of its size and is destroyed after twice scaleDuration.
 * Start takes the audio source from the Character on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class clouddestroy : MonoBehaviour
{
    public AudioSource soundEffect;
    public AudioClip hitcloudSound;
    public AudioClip hitrocksound;
    public ParticleSystem cloudeffect;
    public float scaleDuration = 0.2f; // 雲朵放大和縮小的持續時間
    public float scaleAmount = 1.2f; // 雲朵放大的比例

    void Start()
    {
        soundEffect = gameObject.GetComponent<Character>().AudioSource;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Rock"))
        {
            PlaySoundEffect(hitrocksound);
            float rockDamage = 300;
            collision.gameObject.GetComponent<IDamageable>().TakeDamage(collision.gameObject, rockDamage);
        }
        else if (collision.CompareTag("cloud"))
        {
            PlaySoundEffect(hitcloudSound);
            StartCoroutine(ScaleCloud(collision.gameObject));
            // The delay equals the two scale phases, 0.2 + 0.2 = 0.4 s by default. The loops check
            // cloud != null, so if the cloud is gone first they exit and the particle effect still
            // spawns, at this object's position.
            Destroy(collision.gameObject, scaleDuration * 2);
        }
    }

    IEnumerator ScaleCloud(GameObject cloud)
    {
        Vector3 originalScale = cloud.transform.localScale;

        float timer = 0;
        while (timer < scaleDuration && cloud != null)
        {
            timer += Time.deltaTime;
            float progress = Mathf.Lerp(1, scaleAmount, timer / scaleDuration);
            cloud.transform.localScale = originalScale * progress;
            yield return null;
        }

        timer = 0;
        while (timer < scaleDuration && cloud != null)
        {
            timer += Time.deltaTime;
            float progress = Mathf.Lerp(scaleAmount, 0.1f, timer / scaleDuration);
            cloud.transform.localScale = originalScale * progress;
            yield return null;
        }
        SpawnParticleEffect();
    }

    void PlaySoundEffect(AudioClip clip)
    {
        soundEffect.PlayOneShot(clip);
    }
    void SpawnParticleEffect()
    {
        Instantiate(cloudeffect, transform.position, Quaternion.identity);
    }
}
