/*
 * Declares one method that hands the implementer an integer team number.
 */
using UnityEngine;

public interface SetTeam
{
    void SetTeam(int TeamNum);
}
