/*
 * Sets a hedgehog character's stats. In stage 2 it enables its skill area with the hedgehog's team
 * copied in; in any other stage it disables the area. Its own collision damage to characters of
 * another team also applies only in stage 2.
 */
using UnityEngine;

public class Char_Hedgehog : Character
{
    public GameObject skillarea;
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 1000;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 5f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 300;
    }
    protected override void Update()
    {
        base.Update();
        if (stage == 2)
        {
            // The team is copied every frame before activation, so the area's enemy check follows
            // the hedgehog's current team.
            skillarea.GetComponent<Hedgehog_Skill>().team = team;
            skillarea.SetActive(true);
        }
        else
        {
            skillarea.SetActive(false);
        }
    }
    public override void HandeCollisionWithCharacter(Character other)
    {
        if (other.team != team && stage == 2)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }
}
