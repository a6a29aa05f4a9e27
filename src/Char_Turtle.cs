/*
 * Sets a turtle character's stats, with attackSpeed 2. It deals collisionDamage to characters of
 * another team and to any object it collides with. Update adds nothing to the base class.
 */
using UnityEngine;

public class Char_Turtle : Character
{
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 1200;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 3.5f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 2;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 500;
    }
    public override void HandeCollisionWithCharacter(Character other)
    {
        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }

    protected override void Update()
    {
        base.Update();
    }
}
