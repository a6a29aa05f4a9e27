/*
 * Declares one method taking a 2D rigidbody and a Vector3 force value.
 */
using UnityEngine;

public interface Shoot
{
    void Shoot(Rigidbody2D character, Vector3 clampedForce);
}
