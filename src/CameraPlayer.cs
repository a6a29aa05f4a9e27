/*
 * Turns on the attached Camera only for the locally controlled player and disables it on every
 * other player copy.
 */
using Mirror;


using UnityEngine;

public class CameraPlayer : NetworkBehaviour
{
    private Camera playerCamera;

    private void Start() 
    {
        playerCamera = GetComponent<Camera>();

        if(isLocalPlayer)
        {
            playerCamera.enabled = true;
        }
        else
        {
            playerCamera.enabled = false;
        }
    }
}
