/*
 * Declares one method that passes the hit GameObject and a float damage amount.
 */
using UnityEngine;

public interface IDamageable
{
    void TakeDamage(GameObject thinggothit, float damageAmount);
    
}
