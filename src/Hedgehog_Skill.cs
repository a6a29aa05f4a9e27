/*
 * Deals damageAmount to each other-team Character that enters the trigger and plays skilleffect.
 * It has a shared one-second cooldown: while canDamage is false, entries are ignored, not queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hedgehog_Skill : MonoBehaviour
{
    private float damageAmount = 500; // 設置為您想要的傷害值
    private bool canDamage = true;
    public ParticleSystem skilleffect;
    public int team;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Character character = collider.gameObject.GetComponent<Character>();
        if (character != null && character.team != team && canDamage)
        {
            skilleffect.Play();
            StartCoroutine(ApplyDamage(character));
        }
    }
    IEnumerator ApplyDamage(Character other)
    {
        canDamage = false;
        other.TakeDamage(other.gameObject, damageAmount);

        yield return new WaitForSeconds(1.0f); // 1秒後才允許再次觸發damage

        canDamage = true;
    }
}
