/*
 * Spawns the piece waiting on a player's launch pad, then tells that player's CharacterControl
 * which piece is selected and what launching it costs. RestartSpawn always spawns the first entry
 * of characterDataArray, and OnButtonClick spawns the entry at the given index. Both spawn through
 * Mirror's NetworkServer.
 */
using UnityEngine;
using Mirror;

public class CharacterSwitchButton : MonoBehaviour
{
    /// <summary>
    /// Cost of the piece now on the pad. CharacterControl compares its energy with this at release
    /// and deducts it once the piece leaves the pad.
    /// </summary>
    public float energyCost;
    [System.Serializable]
    public struct CharacterData
    {
        public GameObject characterPrefab;
        public float energyCost;
    }
    public CharacterData[] characterDataArray;


    public Transform launchPad;
    
    public GameObject currentCharacter;
    [SerializeField] private CharacterControl charctl;
    [SerializeField] private bool isshoot;
    private void Start()
    {
        launchPad = charctl.launchPad;
        RestartSpawn();
        
    }
    private void Update()
    {
        // Retries each frame until CharacterControl has a pad for this button, then spawns the
        // default piece.
        if (launchPad == null)
        {
            launchPad = charctl.launchPad ;
            RestartSpawn();
        }
    }
    
    public void RestartSpawn()
    {
        // As with a click, a character still on the pad is replaced, so only one waits there.
        if (currentCharacter != null && Vector3.Distance(currentCharacter.transform.position, launchPad.position) < 0.8f)
        {
            NetworkServer.Destroy(currentCharacter);
        }
        // characterDataArray must have at least one entry.
        currentCharacter = Instantiate(characterDataArray[0].characterPrefab, launchPad.position, Quaternion.identity);
        NetworkServer.Spawn(currentCharacter);
        energyCost = characterDataArray[0].energyCost;
        charctl.selectedcharacter = currentCharacter;
        charctl.UpdateCharacter();
    }

    public void OnButtonClick(int index)
    {
        // The previous character, if not already gone, is destroyed only while it is still within
        // 0.8 units of the pad. One already launched stays in play.
        if (currentCharacter != null && (Vector3.Distance(currentCharacter.transform.position, launchPad.position) < 0.8f)) 
        {
            NetworkServer.Destroy(currentCharacter);
        }
        // index must be within characterDataArray.
        GameObject characterPrefab = characterDataArray[index].characterPrefab;
        energyCost = characterDataArray[index].energyCost;
        currentCharacter = Instantiate(characterPrefab, launchPad.position, Quaternion.identity);
        NetworkServer.Spawn(currentCharacter);
        currentCharacter.transform.position = launchPad.position;
        charctl.selectedcharacter = currentCharacter;
        charctl.UpdateCharacter();
        isshoot = false;


    }
    public void isshoottrue()
    {
        isshoot = true;
    }
}
