/*
 * Sets an elephant character's stats and grows it threefold when its stage is 2, shrinking it back
 * at stage 3. Update starts Enlarge or Shrink once per change. It uses islarged for the size last
 * asked for and isTransforming to block a change while a resize runs. During a resize, any
 * colliding body with a Rigidbody2D is pushed straight away from the elephant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Char_Elephant : Character
{
    private Animator ElephantAnim;
    public float explosionForce = 10f; // 爆炸力度
    private Vector3 originalScale; // 原始大小
    private Vector3 targetScale; // 目標大小
    /// <summary>
    /// Flipped when a resize starts, not when it ends, so the stage checks in Update start only one
    /// coroutine per change.
    /// </summary>
    private bool islarged = false;
    private bool isTransforming = false;

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        ElephantAnim = gameObject.GetComponent<Animator>();
        maxHp = 2000;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 4f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 800;

        originalScale = transform.localScale;
        // Computed once from the scale at Awake, so both coroutines lerp between the same two
        // sizes, e.g. (1,1,1) and (3,3,3).
        targetScale = originalScale * 3f; // 目標大小
    }

    protected override void Update()
    {
        base.Update();
        if (stage == 2 && !islarged)
        {
            if (!isTransforming)
            {
                ElephantAnim.SetTrigger("Play1");
                islarged = true;
                StartCoroutine(Enlarge(0.3f));
            }
        }
        else if (stage == 3 && islarged)
        {
            if (!isTransforming)
            {
                ElephantAnim.SetTrigger("Play1");
                islarged = false;
                StartCoroutine(Shrink(0.3f));
            }
        }
    }

    // 變大
    private IEnumerator Enlarge(float duration)
    {
        PlayAudioClip(SkillAudioClip);
        isTransforming = true;
        float elapsedTime = 0;
        // Each frame takes the fraction of time passed, e.g. 0.15 s into 0.3 s gives the halfway
        // scale. The line after the loop snaps to the exact target, since the last frame can stop
        // short of 1.
        while (elapsedTime < duration)
        {
            transform.localScale = Vector3.Lerp(originalScale, targetScale, (elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.localScale = targetScale;
        isTransforming = false;
        // The mass changes only once the resize is done: 200 when large, and Shrink later sets 10.
        thisrigidbody.mass = 200f;
    }


    // 變小
    private IEnumerator Shrink(float duration)
    {
        PlayAudioClip(SkillAudioClip);
        isTransforming = true;
        float elapsedTime = 0;
        while (elapsedTime < duration)
        {
            transform.localScale = Vector3.Lerp(targetScale, originalScale, (elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.localScale = originalScale;
        isTransforming = false;
        thisrigidbody.mass = 10f;
    }

    public override void HandeCollisionWithCharacter(Character other)
    {
        if (other.team == team && stage == 1 && other.stage != 3)
        {
            // Adds half of MaxEnergy to the current energy, e.g. 2 + 4 × 0.5 = 4, and scales the
            // elephant's velocity by 1.5 on the same touch.
            NetworkCurrentEnergy = CurrentEnergy + MaxEnergy * 0.5f;
            thisrigidbody.velocity *= 1.5f;
        }
        if (other.team != team && stage == 1)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
        // A running resize pushes anything it touches with an impulse of explosionForce along the
        // unit vector from the elephant's center. Distance does not change the push size.
        if (isTransforming)
        {
            Rigidbody2D rb = other.gameObject.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                // 計算物體與大象之間的爆炸力度
                Vector2 diff = rb.transform.position - transform.position;
                rb.AddForce(diff.normalized * explosionForce, ForceMode2D.Impulse);
            }
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        if (isTransforming)
        {
            Rigidbody2D rb = other.gameObject.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                // 計算物體與大象之間的爆炸力度
                Vector2 diff = rb.transform.position - transform.position;
                rb.AddForce(diff.normalized * explosionForce, ForceMode2D.Impulse);
            }
        }
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }
}
