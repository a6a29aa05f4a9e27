/*
 * Per-player launcher. On the local player's client it refills launch energy each frame and turns
 * a touch drag into an impulse on the selected piece. Once that piece has left the pad, it charges
 * the energy and adds the piece to the LevelManager's list. Start registers this player with the
 * LevelManager, takes a pad and team from the registration order, and has the switch button spawn
 * the first piece. The switch button supplies the selected piece and its cost, and UpdateCharacter
 * must follow every change of selection so the cached body and line renderer match it.
 */
using Mirror;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class CharacterControl : NetworkBehaviour
{
    public int team;

    [SerializeField]private LevelManager LevelMananger;
    public Scrollbar energyBar;
    public GameObject NoEnergyText;
    

    private float currentEnergy;
    public float maxEnergy = 700f;
    public float energyIncreaseRate = 40f;
    public float power = 5f;
    public float maxDrag = 5f;


    public Transform launchPad;
    public CinemachineVirtualCamera VirtualCamera;
    private CinemachineTransposer transposer;


    [SerializeField] private CharacterSwitchButton CSB;
    public GameObject selectedcharacter;


    [SerializeField] Rigidbody2D rb;
    [SerializeField] LineRenderer lr;
    public AudioSource AudioSource;

    Vector3 dragStartPos;
    Touch touch;
    void Start()
    {
        currentEnergy = maxEnergy;
        energyBar.size = 1;
        NoEnergyText.SetActive(false);
        LevelMananger= GameObject.Find("LevelManager").GetComponent<LevelManager>();
        transposer = VirtualCamera.GetCinemachineComponent<CinemachineTransposer>();
        
        rb = selectedcharacter.GetComponent<Rigidbody2D>();
        lr= selectedcharacter.GetComponent<LineRenderer>();
        int connectionId = connectionToClient != null ? connectionToClient.connectionId : -1;
        Transform[] platformsArray = LevelMananger.platforms;
        List<CharacterControl> CharacterControlList = LevelMananger.CCList;
        CharacterControlList.Add(this);
        if (platformsArray.Length>0 && CharacterControlList.Count>0)
        {
           // Registration order picks the pad and team: the second player registered gets
           // platforms[1] and team 2. With more players than pads, launchPad and team keep their
           // Inspector values.
           int CCListIndex = CharacterControlList.IndexOf(this);
            Debug.Log(name+ CCListIndex);
            if (CCListIndex >= 0 && CCListIndex<platformsArray.Length)
            {
                launchPad = platformsArray[CCListIndex];
                team = CCListIndex+1;

                AudioSource= LevelMananger.GetComponent<AudioSource>();
            }
        }
        // The button spawns at the pad, so it is given the pad before its first spawn.
        CSB.launchPad = launchPad;
        CSB.RestartSpawn();
        LevelMananger.CSB.Add(CSB);

    }

    void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // Refills at 40 per second by default, so an empty 700 bar fills in 17.5 seconds, clamped
        // at the top.
        currentEnergy += energyIncreaseRate * Time.deltaTime;
        currentEnergy = Mathf.Clamp(currentEnergy, 0f, maxEnergy);
        energyBar.size = currentEnergy / maxEnergy;

        // After a launch nothing is selected until a piece is chosen or the round respawns one.
        if (selectedcharacter == null)
        {
            return;
        }


        // Only the first touch steers the drag.
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                DragStart();
            }
            if (touch.phase == TouchPhase.Moved)
            {
                Dragging();
            }
            if (touch.phase == TouchPhase.Ended)
            {
                DragRealease();
            }
        }
        
        // A piece more than 1.3 units from the pad counts as launched. Energy is charged here, not
        // at release, and clearing the selection makes this run once per piece.
        if (Vector3.Distance(selectedcharacter.transform.position, launchPad.position) > 1.3f)
        {
            EnergyReduce();
          
            LevelMananger.playergameobjects.Add(selectedcharacter);
            UpdateCharacterAfterShoot();
        }
    }
    

    void DragStart()
    {
        dragStartPos = Camera.main.ScreenToWorldPoint(touch.position);
        dragStartPos.z = 0;
        // The line renderer shows the drag from its start point to the finger.
        lr.positionCount = 1;
        lr.SetPosition(0, dragStartPos);
    }
    void Dragging()
    {
        Vector3 draggingPos = Camera.main.ScreenToWorldPoint(touch.position);
        draggingPos.z = 0;
        lr.positionCount = 2;
        lr.SetPosition(1, draggingPos);
    }
    void DragRealease()
    {
        lr.positionCount = 0;
        Vector3 dragReleasePos = Camera.main.ScreenToWorldPoint(touch.position);
        dragReleasePos.z = 0;
        
        // Pull-back aiming: the force points from the release toward the start, is capped at
        // maxDrag, then multiplied by power. With the defaults, an 8-unit drag becomes 5 * 5 = 25,
        // before Shoot's moveSpeed scaling.
        Vector3 force = Vector3.ClampMagnitude(dragStartPos - dragReleasePos, maxDrag) * power;
        // Needs strictly more energy than the cost; with exactly equal energy the no-energy text
        // is shown.
        if (currentEnergy > CSB.energyCost)
        {
            // Clearing velocity first leaves the impulse alone to set the launch speed.
            rb.velocity = Vector2.zero;
            Character character = selectedcharacter.GetComponent<Character>();
            character.Shoot(rb, force);
            // SetTeam moves the piece into stage 1, which starts its fuel drain.
            character.SetTeam(team);
            character.SetBackgroundSpriteColor(team);
            // The piece plays its sounds through this player's source, taken from the LevelManager
            // in Start when a pad was assigned.
            character.AudioSource = AudioSource;
            VirtualCamera.Follow = selectedcharacter.transform;
        }
        else
        {
            StartCoroutine(EnableTextForSeconds(1.5f));
        }

    }
    private IEnumerator EnableTextForSeconds(float seconds)
    {
        NoEnergyText.SetActive(true);
        yield return new WaitForSeconds(seconds);
        NoEnergyText.SetActive(false);
    }
    public void EnergyReduce()
    {
        currentEnergy -= CSB.energyCost;
        energyBar.size = currentEnergy / maxEnergy;
    }
    public void UpdateCharacterAfterShoot()
    {
        selectedcharacter = null;
        rb = null;
        lr = null;
    }
    public void VirtualCameraFollowLaunchPad()
    {
        // Only takes the camera back to the pad when nothing is being followed.
        if (VirtualCamera.Follow == null)
        {
            VirtualCamera.Follow = launchPad;
        }
        
    }
    public void UpdateCharacter()
    {
        // Must run after selectedcharacter changes, because rb and lr are cached from it and
        // cleared after each launch.
        rb = selectedcharacter.GetComponent<Rigidbody2D>();
        lr = selectedcharacter.GetComponent<LineRenderer>();
    }
    public void FocusOnLauchPad()
    {
        VirtualCamera.Follow=launchPad;
    }

}
