/*
 * Sets a rabbit character's stats and deals collisionDamage to characters of another team and to
 * any object it hits. LevelManager scores rounds by how close these rabbits are to the bullseye.
 */
using UnityEngine;

public class Char_Rabbit : Character
{
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 500;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 8f;
        NetworkCurrentEnergy = MaxEnergy;
        // attackSpeed is 0 here, while the other characters use 1 or 2.
        attackSpeed = 0;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 100;
    }
    protected override void Update()
    {
        base.Update();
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
    }
}
