/*
 * Declares one method that takes a target GameObject and a float heal amount.
 */
using UnityEngine;

public interface Heal
{
    void Heal(GameObject thinggotheal, float healAmount);
}
