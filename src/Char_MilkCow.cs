/*
 * Sets a milk cow character's stats. In stage 1, touching a same-team character heals it by
 * healingPower and calls its IfStage3BackToStage2. Reaching stage 2 clears the healed list and
 * destroys the cow.
 */
using System.Collections.Generic;
using UnityEngine;

public class Char_MilkCow : Character
{
    public float healingPower = 500f; // 奶牛的治療量
    /// <summary>
    /// Contains compares references, so the same character is healed at most once by this cow until
    /// EndRound clears the list.
    /// </summary>
    private List<Character> healedCharacters = new List<Character>(); // 用來跟蹤已經治療過的角色

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 650;
        NetworkCurrentHp = maxHp;
        MaxEnergy = 3.7f;
        NetworkCurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 40;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 100;
    }

    protected override void Update()
    {
        base.Update();
        if (stage == 2)
        {
            EndRound();
            Destroy(gameObject);
        }
    }

    public void EndRound()
    {
        // 回合結束時清空已治療角色的列表
        healedCharacters.Clear();
    }

    public override void HandeCollisionWithCharacter(Character other)
    {
        if (stage == 1)
        {
            // other is checked for null before its team is read. A character already in the list
            // gets no heal, no sound and no stage call.
            if (other != null && other.team == team && !healedCharacters.Contains(other))
            {
                PlayAudioClip(SkillAudioClip);
                // 對周圍的角色回復HP
                other.Heal(other.gameObject, healingPower);

                // 將角色加入已治療過的列表
                healedCharacters.Add(other);
                other.IfStage3BackToStage2();
            }
        }
    }

    public override void HandeCollisionWithobject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }
}
