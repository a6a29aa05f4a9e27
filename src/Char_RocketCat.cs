/*
 * Sets a rocket cat character's stats, triggers its animation every frame of stage 1, and removes
 * it after it hits a character of another team or once CurrentEnergy reaches 0. Both paths go
 * through HideAndDestroy, which hides the object and schedules its destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Char_RocketCat : Character
{
    public Animator RocketCatAnim;
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 300;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 3.5f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 70;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 1000;
    }
    public override void HandeCollisionWithCharacter(Character other)
    {
        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
            // The damage call comes first. After HideAndDestroy the object is inactive and takes
            // no further collisions.
            StartCoroutine(HideAndDestroy());
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
    }

    protected override void Update()
    {
        base.Update();
        if (stage == 1)
        {
            RocketCatAnim.SetTrigger("Play1");
        }
        if (CurrentEnergy <= 0)
        {
            StartCoroutine(HideAndDestroy());
        }
    }

    private IEnumerator HideAndDestroy()
    {
        gameObject.SetActive(false);
        // Deactivating stops this coroutine, so the destroy is scheduled with its delay instead.
        Destroy(gameObject, 2f);
        yield break;
    }
}
