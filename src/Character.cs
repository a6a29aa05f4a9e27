/*
 * Base for networked game pieces that go through a fuel-then-health life cycle. In stage 1 energy
 * drains over time. In stage 2, which starts when energy runs out, the piece coasts to a stop and
 * the bar shows health. Stage 3 follows once health reaches zero. Update drives the stages and the
 * bar under the piece, while collisions, ice triggers, damage and heals change energy, health and
 * velocity from outside. Subclasses decide what a collision does through the two abstract
 * handlers.
 */
using UnityEngine;
using Mirror;
using System.Collections;
using TMPro;
using UnityEngine.UI;

public abstract class Character : NetworkBehaviour , IDamageable , SetTeam , Shoot , Heal
{
    public int team;
    /// <summary>
    /// Starts at 0, which no case in Update handles, until SetTeam sets it to 1.
    /// </summary>
    public int stage;//1:alive 2:outoffuel 3:dead


    [Header("Sprites")]
    public SpriteRenderer BackGroundSpriteRenderer;
    [Header("Sprites")]
    public SpriteRenderer MainSpriteRenderer;
    public Rigidbody2D thisrigidbody;
    public Sprite NormalSprite;
    public Sprite SkillSprite;
    public Sprite GetHurtSprite;
    public Sprite DeadSprite;

    [Header("ChacAttributes")]

    public float attackSpeed;
    public float  MaxEnergy;
    /// <summary>
    /// Mirror replicates changes made on the server to clients.
    /// </summary>
    [SyncVar]
    public float CurrentEnergy;
    public float NetworkCurrentEnergy { get { return CurrentEnergy; } set { CurrentEnergy = value; } }
    public float maxHp;
    [SyncVar]
    public float CurrentHp;
    public float NetworkCurrentHp { get { return CurrentHp; } set { CurrentHp = value; } }
    public float moveSpeed;
    public float mass;

    [Header("HealthBar")]
    public GameObject healthbarobj;
    public TMP_Text speedText;
    public Image healthbarimage;
    public float fillAmount;
    private float speed;
    [Header("ParticleEffect")]
    public ParticleSystem SpeedUpEffect;
    public ParticleSystem HealEffect;
    public ParticleSystem SkillEffect;
    public ParticleSystem ExplosionEffect;
    public ParticleSystem HurtEffect;
    public ParticleSystem ColliderEffect;
    [Header("AudioEffect")]
    public AudioSource AudioSource;
    public AudioClip SpeedUpAudioClip;
    public AudioClip HealAudioClip;
    public AudioClip SkillAudioClip;
    public AudioClip ExplosionAudioClip;
    public AudioClip HurtAudioClip;
    public AudioClip ColliderAudioClip;
    public float friendlyDistance=2f;
    public float collisionDamage=100f;

    private Color Slider1color = new Color(0.37f, 1f, 0.85f);
    /// <summary>
    /// Bar colour switched to when fuel runs out and stage 2 begins.
    /// </summary>
    private Color Slider2color = new Color(0.71f, 0.39f, 0f);
    public abstract void HandeCollisionWithCharacter(Character other);
    public abstract void HandeCollisionWithobject(Collision2D other);
    
    public void InstanEffect(ParticleSystem effect)
    {
        Instantiate(effect, transform.position, Quaternion.identity);
    }
    public void PlayAudioClip(AudioClip clip)
    {
        AudioSource.PlayOneShot(clip);
    }
    public void Start()
    {

        // Finds the bar's fill image and speed label by child name, replacing any Inspector
        // assignment. If a child is missing, that field keeps its old value.
        foreach (Transform child in healthbarobj.transform)
        {
            
            if (child.name == "Fill")
            {
               
                healthbarimage = child.GetComponent<Image>();
            }
            else if (child.name == "KMH")
            {
               
                speedText = child.GetComponent<TMP_Text>();  
            }
        }
    }
    public void UpdateHealthBar()
    {
        // Shown speed is velocity magnitude times 50, truncated, so 2.57 units per second reads as
        // 128 KMH.
        speed = (int)(thisrigidbody.velocity.magnitude * 50);
        speedText.text = speed.ToString() + " KMH";
    }
    protected virtual void Update()
    {
        // Keeps the bar upright while the body rotates.
        healthbarobj.transform.rotation = Quaternion.identity;
        switch(stage)
        {
            case 1:
                // Fuel drains by one unit per second of game time.
                CurrentEnergy=CurrentEnergy-Time.deltaTime;
                UpdateHealthBar();
                healthbarimage.fillAmount = CurrentEnergy / MaxEnergy;
                // Runs once: the stage becomes 2, so this branch is not reached again.
                if(CurrentEnergy<=0)
                {
                    stage = 2;
                    speedText.text = "OutOfFuel";
                    ChangeSliderColor(Slider2color);
                    StartCoroutine(SlideAndStopCoroutine());
                }
                
                break;
            case 2:
                // From here the bar shows health instead of fuel.
                healthbarimage.fillAmount = CurrentHp / maxHp;
                if(CurrentHp<=0)
                {
                    stage = 3;
                }
                break;
            case 3:
                // Repeats every frame while dead. The collider becomes a trigger, so other bodies
                // pass through the corpse.
                MainSpriteRenderer.sprite = DeadSprite;
                thisrigidbody.angularDrag = 100;
                gameObject.GetComponent<Collider2D>().isTrigger = true;
                break;
        }
        // Runs after the stage logic in every stage. Infinite energy, or energy above MaxEnergy,
        // is reset to half of MaxEnergy, so a max of 100 gives 50.
        if (CurrentEnergy == float.NegativeInfinity || CurrentEnergy == float.PositiveInfinity || CurrentEnergy>MaxEnergy)
        {
            CurrentEnergy = MaxEnergy*0.5f; 
        }
        DetectFriendlyCharacters();
    }
    public void ChangeSliderColor(Color color)
    {
        healthbarimage.color= color;
       
    }
    private void DetectFriendlyCharacters()
    {
        // Scans every Character in the scene each frame.
        Character[] characters = FindObjectsOfType<Character>();
        foreach (Character character in characters)
        {
            if (character != this && character.team == team)
            {
                if (Vector3.Distance(transform.position, character.transform.position) <= friendlyDistance)
                {
                    // Each teammate within friendlyDistance doubles energy every frame. A result
                    // above MaxEnergy is cut to half of MaxEnergy by the check in the next Update.
                    CurrentEnergy = CurrentEnergy*2f;
                }
            }
        }
    }

    private void  OnCollisionEnter2D(Collision2D collision)
    {
        Character collidedwith_character = collision.gameObject.GetComponent<Character>();
        // Dead characters are handled like plain objects.
        if(collidedwith_character !=null && collidedwith_character.stage !=3)
        {
            HandeCollisionWithCharacter(collidedwith_character);
        }
        else
        {
            HandeCollisionWithobject(collision);
        }
        // The effect spawns on every collision, whichever handler ran.
        InstanEffect(ColliderEffect);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("ice"))
        {
            // Direction from this piece to the ice object's centre, taken as a signed angle from
            // world up; counter-clockwise is positive.
            Vector2 iceNormal = (other.transform.position - transform.position).normalized;
            float angle = Vector2.SignedAngle(Vector2.up, iceNormal);

            
            // Bands by absolute angle. Up to 15 degrees turns the velocity 0.4 degrees, and 15 to
            // 30 turns it 0.8. From 30 to 75 it turns 0.12, while 75 to 105 takes 0.02 energy
            // instead, and beyond 105 nothing happens. The turn keeps the angle's sign, so -20
            // gives -0.8.
            if (Mathf.Abs(angle) <= 15f)
            {
                AdjustPlayerDirection(0.4f * Mathf.Sign(angle));
            }
            else if (Mathf.Abs(angle) > 15f && Mathf.Abs(angle) <= 30f)
            {
                AdjustPlayerDirection(0.8f * Mathf.Sign(angle)); 
            }
            else if (Mathf.Abs(angle) > 30f && Mathf.Abs(angle) <= 75f)
            {
                AdjustPlayerDirection(0.12f * Mathf.Sign(angle)); 
            }
            else if (Mathf.Abs(angle) > 75f && Mathf.Abs(angle) < 105f)
            {
                CurrentEnergy=CurrentEnergy-0.02f;
            }
        }
    }
    private void AdjustPlayerDirection(float angleAdjustment)
    {
        // Rotates velocity about z by the given degrees and keeps its speed. A zero velocity stays
        // zero, because its normalized form is zero.
        Vector2 currentDirection = thisrigidbody.velocity.normalized;

        
        Vector2 newDirection = Quaternion.Euler(0f, 0f, angleAdjustment) * currentDirection;

        
        thisrigidbody.velocity = newDirection * thisrigidbody.velocity.magnitude;
    }
    /// <summary>
    /// In stage 1 a hit costs 5% of MaxEnergy whatever damageAmount is, so a max of 200 loses 10.
    /// Only in stage 2 does damageAmount reduce health. The hurt sprite is shown in every case.
    /// </summary>
    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {
        if (stage == 1)
        {
            CurrentEnergy = CurrentEnergy - (MaxEnergy * 0.05f);
        }
        if (stage == 2)
        {
            CurrentHp = CurrentHp - damageAmount;

        }
        if(CurrentHp<=0)
        {
            MainSpriteRenderer.sprite = DeadSprite;
        }
        StartCoroutine(ChangeSpriteForDuration(1f));
    }
    private IEnumerator ChangeSpriteForDuration(float hurtDuration)
    {
        // The normal sprite comes back after the wait even if something changed the sprite
        // meanwhile. While dead, Update puts the dead sprite back every frame.
        MainSpriteRenderer.sprite = GetHurtSprite; 

        
        yield return new WaitForSeconds(hurtDuration);

       
        MainSpriteRenderer.sprite = NormalSprite;
        
    }
    /// <summary>
    /// Called at launch; setting stage 1 starts the fuel drain in Update.
    /// </summary>
    public void SetTeam(int teamnum)
    {
        team = teamnum;
        stage = 1; 
    }
    public void Shoot(Rigidbody2D character, Vector3 clampedForce)
    {
        // Each axis is scaled by 1 + 0.1 * moveSpeed, so moveSpeed 5 makes the impulse 1.5 times
        // stronger.
        clampedForce = new Vector3(clampedForce.x * (1 + 0.1f * moveSpeed), clampedForce.y * (1 + 0.1f * moveSpeed), clampedForce.z * (1 + 0.1f * moveSpeed));
        character.AddForce(clampedForce, ForceMode2D.Impulse);

    }
    public void Heal(GameObject thinggotheal, float healAmount)
    {
        // Health is not capped at maxHp; Image clamps fillAmount to 0..1, so the bar simply shows
        // full.
        CurrentHp = CurrentHp + healAmount;
        healthbarimage.fillAmount = CurrentHp / maxHp;
    }
    public void IfStage3BackToStage2()
    {
        // Only a dead character is revived. It returns to stage 2 with at least half its health,
        // where further hits reduce health.
        if(stage == 3)
        {
            stage = 2;
            CurrentHp = Mathf.Max(CurrentHp, maxHp * 0.5f);
        }
    }
    public void SetBackgroundSpriteColor(int team)
    {
        Color teamColor;

        
        // Teams 1 to 5 each get a colour; any other value, including 0, gives white.
        switch (team)
        {
            case 1:
                teamColor = Color.red;
                break;
            case 2:
                teamColor = new Color(0.5f, 0.5f, 1f);
                break;
            case 3:
                teamColor = Color.green;
                break;
            case 4:
                teamColor = Color.yellow;
                break;
            case 5:
                teamColor = new Color(1f, 0.5f, 0f);
                break;
            default:
                teamColor = Color.white; 
                break;
        }

        
        BackGroundSpriteRenderer.color = teamColor;
    }
    private IEnumerator SlideAndStopCoroutine()
    {
        float duration = 4f; // Time to slide (in seconds)
        float elapsedTime = 0f;
        // Eases down from the velocity at the moment fuel ran out. Any velocity change during the
        // slide is overwritten the next frame.
        Vector2 initialVelocity = thisrigidbody.velocity;

        while (elapsedTime < duration)
        {
            // Calculate the progress of the sliding
            float t = elapsedTime / duration;

            // Apply easing to the progress
            t = Mathf.SmoothStep(0f, 1f, t);

            // Apply easing to the current velocity based on the progress
            thisrigidbody.velocity = Vector2.Lerp(initialVelocity, Vector2.zero, t);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Ensure the final velocity is set to zero
        thisrigidbody.velocity = Vector2.zero;
    }
}
