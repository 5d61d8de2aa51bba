/*
 * Drives one NavMeshAgent enemy that walks toward a target, attacks when close and deals damage by
 * raycast on a cooldown. In each Update, while the game runs and the enemy is active, not
 * dissolving and within activationDistance, it steers the agent toward the target and faces it. It
 * then chooses Attack, Chase or Idle from the agent's remaining path length, and those three
 * methods keep the chasing and attacking flags, agent speed and animator floats in step. Reset
 * starts a repeating GhostlyReappearance that fades a reused instance back in and ends by calling
 * Activate and Idle. Static flags are shared by every instance.
 */
using UnityEngine;
using System;

/// <summary>
/// Unity adds a NavMeshAgent when this script is attached, so the GetComponent call in Awake finds
/// one.
/// </summary>
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class ZombieAI : MonoBehaviour
{

    /// <summary>
    /// Gates all behaviour in Update; Activate and Deactivate flip it and resume or stop the agent.
    /// </summary>
    public bool amIActive = true;

    public float walkSpeed = 1f; // The walk speed
    /// <summary>
    /// Checked against straight-line distance in Update and against path length in
    /// isInActivationRange; ZombiesControlUnit raises it to 500 when it wakes this enemy.
    /// </summary>
    public float activationDistance = 100f; // Distance from target to investiate
    public float attackForce = 10f; // Attack force
    /// <summary>
    /// Centre of the random damage amount sent in DamagePlayer.
    /// </summary>
    public float damage = 10;

    /// <summary>
    /// Static, so one value is shared by all instances and each Awake clears it; while true, attack
    /// sounds are skipped.
    /// </summary>
    static public bool isReviveState=false;
    /// <summary>
    /// Filled in Awake from the object tagged Player when left empty.
    /// </summary>
    public Transform target;
    public bool isCrawler;
    public AudioClip attackSound; // The sound the zombie makes when it's attacking


    Animator animator; // reference to animator component
    UnityEngine.AI.NavMeshAgent navMeshAgent; // target NavMeshComponent
    CharacterDamage characterDamage;

    bool chasing;
    bool attacking;
    bool wasChasing;

    /// <summary>
    /// Copied from the agent in Awake so Chase and Idle can restore it after Attack widens it by
    /// 0.1.
    /// </summary>
    float stoppingDist;
    /// <summary>
    /// With AttackDelay this is the damage cooldown, e.g. an attack starting at t=10 lands its
    /// first hit at t&gt;=11 and later hits every 1.5 s.
    /// </summary>
    float lastAttackTime;
    float AttackDelay = 1f;
    /// <summary>
    /// Position when the current attack began; crawlers are held there while attacking.
    /// </summary>
    Vector3 lastPos;
    /// <summary>
    /// Fade value that GhostlyReappearance raises from 0 to 0.65.
    /// </summary>
    float dissolveAmount;

    /// <summary>
    /// GetComponentInChildren also searches this object, so this is the first BoxCollider found on
    /// it or its children.
    /// </summary>
    BoxCollider headCol;
    CapsuleCollider bodyCol;
    LevelControl levelControl;
    /// <summary>
    /// Starting hit points, kept so Reset can restore them.
    /// </summary>
    float hitpoints;
    public FPSPlayer fpsp;
    public static bool iszombieattacking=false;
    /// <summary>
    /// Crawl-attack flags: the first call to crawlerzombieattack schedules a timer once, and when
    /// it fires damage is allowed.
    /// </summary>
    bool iscrawlerzombieattack;
    bool checkforcrawlattack;

    
    /// <summary>
    /// Enables the animator and agent once the target comes in range.
    /// </summary>
    public bool isGroundLayingZombie;   
    public bool iscivilianzombie;
    /// <summary>
    /// Has its Rigidbody removed the first time it is in path range, then the flag is cleared.
    /// </summary>
    public bool isDeadBodyZombie;
    public static bool iscivilianzombieAttackStart;

    /// <summary>
    /// Needs an object tagged Player when target is empty and one tagged GameControls holding a
    /// LevelControl, as both lookups are used without a null check.
    /// </summary>
    void Awake()
    {
        isReviveState = false;
        iscrawlerzombieattack = false;
        checkforcrawlattack = false;
        iszombieattacking = false;
        // if target is null
        if (target == null)
        {
            // use player as target
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        // Component Reference
        navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>(); // get NavmeshAgent
        animator = GetComponent<Animator>();
        characterDamage = GetComponent<CharacterDamage>();
        // Copies the initial hit points before any damage can change them.
        hitpoints = characterDamage.hitPoints;

        // Setting
        stoppingDist = navMeshAgent.stoppingDistance;
        lastPos = transform.position;

        dissolveAmount = 0f;
        headCol = transform.GetComponentInChildren<BoxCollider>();
        bodyCol = transform.GetComponent<CapsuleCollider>();
        levelControl = GameObject.FindGameObjectWithTag("GameControls").GetComponent<LevelControl>();
    }


    /// <summary>
    /// Turned off while attacking and on otherwise when the sound effects setting is 1.
    /// </summary>
    public GameObject zombieSnd;
    void Update()
    {
        // Nothing runs while time is nearly frozen (timeScale 0.1 or less) or the status is
        // anything but Playing or Resume.
        if (Time.timeScale > 0.1f && (levelControl.gameStatus==GameStatus.Playing || levelControl.gameStatus == GameStatus.Resume ) ){

            if (amIActive && !characterDamage.IsDissolving() && Vector3.Distance(transform.position, target.transform.position) <= activationDistance)
            {
                
                // Within 2 units the player's rigidbody is frozen on all axes and both bob
                // components are disabled; nothing here turns them back on.
                if (Vector3.Distance(transform.position, target.transform.position) <= 2f)
                {
                    fpsp.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    fpsp.GetComponent<VerticalBob>().enabled = false;
                    fpsp.GetComponent<HorizontalBob>().enabled = false;
                }

                if (isGroundLayingZombie)
                {
                    GetComponent<Animator>().enabled = true;
                    GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                }
                if (iscivilianzombie)
                {
                    ZombieAI.iscivilianzombieAttackStart = true;
                }
                // The destination is refreshed every frame so the path follows a moving target.
                navMeshAgent.destination = target.position;
                // Turns at a rate of 9 times the frame time, about 0.15 of the way per frame at 60
                // fps; the next line zeroes pitch and roll so only yaw remains.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), Time.deltaTime * 9);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

            // With 0.3 units or less of path left the frame ends here, so no state change or
            // damage happens this frame.
            if (navMeshAgent.remainingDistance <= 0.3f || Vector3.Distance(transform.position, transform.position) > navMeshAgent.remainingDistance )
                {
                    return;
                }


                if (isInActivationRange())
                {
                    if (isDeadBodyZombie)
                    {
                        // Runs only once because the flag is cleared right after.
                        Destroy(GetComponent<Rigidbody>());
                        isDeadBodyZombie = false;
                    }

                    if (attacking)
                    {
                        zombieSnd.SetActive(false);
                    }
                    else
                    {
                        if (MyAudioSettings.soundEffects == 1)
                            zombieSnd.SetActive(true);
                    }

                    Vector3 rayDirection = (target.position - transform.position);
                    Debug.DrawRay(transform.position, rayDirection, Color.green);
                    RaycastHit hit;
                    // An attack starts only if a ray from 0.5 above the pivot hits a collider not
                    // tagged wall, no attack is running and path length is within stopping
                    // distance; lastAttackTime is set afterward so the first hit waits a full
                    // AttackDelay.
                    if (Physics.Raycast(transform.position+new Vector3(0,0.5f,0), rayDirection, out hit) && (!attacking && isInAttackRange() && hit.collider.tag!="wall"))
                    {
                        lastPos = transform.position;
                        Attack();
                        lastAttackTime = Time.time;
                    }

                    // Chasing needs at least stoppingDistance + 1 of path, e.g. 2 for a stopping
                    // distance of 1, so between 1 and 2 neither chase nor attack starts.
                    if (!chasing && CanChaseNow())
                    {
                        Chase();
                    }

                }
                else
                {

                    // Beyond activation range an enemy that never chased idles on a finite path;
                    // once Chase has run, wasChasing stays true and it keeps chasing.
                    if (!float.IsInfinity(navMeshAgent.remainingDistance) && !wasChasing)
                    {
                        if (!wasChasing)
                        {
                            Idle();
                        }

                    }
                    else if (wasChasing)
                    {
                        Chase();
                    }
                    else
                    {
                        // Reached only when the path length is infinite and the enemy has never
                        // chased.
                        navMeshAgent.ResetPath();
                        navMeshAgent.Stop();
                    }
                }

                if (attacking)
                {
                    //if zombie is attacking player , he cannt slice
                    if (isCrawler)
                    {
                        // Pins a crawler to where its attack began so the agent cannot slide it.
                        transform.position = lastPos;
                    }

                    // Called every frame while attacking; DamagePlayer's own cooldown limits the
                    // hits.
                    DamagePlayer();

                }
            }
            else if (characterDamage.IsDissolving())
            {
                navMeshAgent.Stop();
            }
        }
    }

    /// <summary>
    /// Invoke finds the timer method by its name string, so renaming enabledamageplayercrawl breaks
    /// it; checkforcrawlattack stops it from being scheduled again.
    /// </summary>
    void crawlerzombieattack()
    {
        if (!iscrawlerzombieattack)
        {
            if (!checkforcrawlattack)
            {
                Invoke("enabledamageplayercrawl", 3.5f);
                checkforcrawlattack = true;
            }
        }
        else
        {
            DamagePlayer();
        }
    }

    void enabledamageplayercrawl()
    {
        iscrawlerzombieattack = true;
	}

    /// <summary>
    /// 	Wakes up the zombie
    /// </summary>
    public void Activate()
    {
        // Does nothing while dissolving; otherwise it resumes a sleeping agent and puts crawler
        // animation back to full speed.
        if (!gameObject.GetComponent<CharacterDamage>().IsDissolving())
        {
            if (!amIActive)
            {
                amIActive = true;

                // warning: must restore Nav Mesh Agent properties
                navMeshAgent.Resume();
            }

            if (isCrawler)
            {
                animator.speed = 1;
            }
        }
    }

    /// <summary>
    /// Sleep the zombie
    /// </summary>
    public void Deactivate()
    {
        // Unlike Activate, this also runs while dissolving; crawlers are slowed to 0.2 instead of
        // frozen.
        if (amIActive)
        {
            amIActive = false;

            // warning: must restore Nav Mesh Agent properties
            navMeshAgent.Stop();
        }

        if (isCrawler)
        {
            animator.speed = 0.2f;
        }
    }


    // -------------------------------------------------------------------------------
    // UTILS
    // -------------------------------------------------------------------------------

    bool isInActivationRange()
    {
        // remainingDistance is the path length left, not straight-line distance, and feeds all
        // three range checks.
        return navMeshAgent.remainingDistance <= activationDistance;
    }

    bool CanChaseNow()
    {
        return navMeshAgent.remainingDistance >= navMeshAgent.stoppingDistance + 1;
    }

    bool isInAttackRange()
    {
        // Attack widens stopping distance by 0.1, so with a base of 1 the enemy keeps attacking
        // out to 1.1 and needs 2.1 to chase again.
        return navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance;
    }

    /// <summary>
    /// Restores hit points and freezes the animator, then fades the model back in every 0.01 s
    /// through GhostlyReappearance.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);
        GetComponent<CharacterDamage>().hitPoints = hitpoints;
        dissolveAmount = 0;
        animator.speed = 0f;

        InvokeRepeating("GhostlyReappearance", 0f, 0.01f);
    }

    /// <summary>
    /// Children from index 1 on get the shader value; it steps 0, 0.1 … 0.6, then passes 0.65 and
    /// is clamped there, which takes seven calls before the enemy is woken, colliders re-enabled
    /// and the repeat cancelled.
    /// </summary>
    void GhostlyReappearance()
    {
        for (int i = 1; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<Renderer>())
                transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_DissolvePower", dissolveAmount);
        }
        GetComponent<CharacterDamage>().dissolveAmount = dissolveAmount;
        dissolveAmount += 0.1f;
        if (dissolveAmount >= 0.65f)
        {
            GetComponent<CharacterDamage>().dissolveAmount = 0.65f;
            for (int i = 1; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<Renderer>())
                    transform.GetChild(i).GetComponent<Renderer>().material.SetFloat("_DissolvePower", 0.65f);
            }
            Activate();
            Idle();
            headCol.enabled = true;
            bodyCol.enabled = true;
            animator.speed = 1;
            CancelInvoke("GhostlyReappearance");
        }
    }

    /// <summary>
    /// make zombie chase
    /// </summary>
    public void Chase()
    {
        // Resets the cooldown to 1 s and restores speed and stopping distance; wasChasing is never
        // cleared afterward.
        chasing = true;
        attacking = false;

        AttackDelay = 1f;
        wasChasing = true;
        navMeshAgent.speed = walkSpeed;
        navMeshAgent.stoppingDistance = stoppingDist;

        navMeshAgent.Resume();

        if (isCrawler)
        {
            animator.SetFloat("Crawl", 0.3f);
        }
        else
        {
            animator.SetFloat("Walk", 0.3f);
        }

        animator.SetFloat("Attack", 0.1f);
    }

    /// <summary>
    /// Make zombie do idling behavior
    /// </summary>
    void Idle()
    {
        // Stops the agent and zeroes its speed; the 0.1 animator values are the rest values shared
        // with Attack.
        navMeshAgent.Stop();

        chasing = false;
        attacking = false;
        if (isCrawler)
        {
            animator.SetFloat("Crawl", 0.1f);
        }
        else
        {
            animator.SetFloat("Walk", 0.1f);
        }
        animator.SetFloat("Attack", 0.1f);
        navMeshAgent.stoppingDistance = stoppingDist;
        navMeshAgent.speed = 0f;
    }

    /// <summary>
    /// //make zomiee attack behaviour
    /// </summary>
    void Attack()
    {
        // Widens stopping distance slightly and stops the agent; the 0.3 Attack value drives the
        // attack animation.
        if (!isReviveState)
        {
            PlaySound.PlayEffect(GetComponent<AudioSource>(), attackSound, 1);
        }    

        chasing = false;
        attacking = true;

        navMeshAgent.stoppingDistance = stoppingDist + 0.1f;
        if (isCrawler)
        {
            animator.SetFloat("Crawl", 0.1f);
        }
        else
        {
            animator.SetFloat("Walk", 0.1f);
        }
        animator.SetFloat("Attack", 0.3f);
        navMeshAgent.speed = 0f;
        navMeshAgent.Stop();
    }

    /// <summary>
    /// zombie is infront of the player or still attacking bu dead
    /// </summary>
    /// <returns></returns>
    public bool isChasing()
    {
        // ZombiesControlUnit counts an enemy as chasing when this is true, which includes
        // attacking.
        return chasing || attacking;
    }

    /// <summary>
    /// the distance of the zombie from the player
    /// </summary>
    /// <returns></returns>
    public float distanceFromPlayer()
    {
        // Path length, so it can differ from straight-line distance.
        return navMeshAgent.remainingDistance;
    }


    /// <summary>
    /// damage the player
    /// </summary>
    void DamagePlayer()
    {

        // Returns until AttackDelay seconds have passed since the last hit or since the attack
        // began.
        if ((Time.time - lastAttackTime < AttackDelay))
        {
            return;
        }
        lastAttackTime = Time.time;
		// The timestamp and the 1.5 s delay are updated even when the checks below do not pass.
		AttackDelay = 1.5f;

        if (attacking && amIActive && !characterDamage.IsDissolving() )
        {
            Vector3 rayDirection = (target.position - transform.position);
            RaycastHit hit;

            Debug.DrawRay(transform.position + new Vector3(0, 0.5f, 0), rayDirection, Color.red);
            // The ray starts 0.5 above the pivot; any collider not tagged Zombies, plus its
            // children, receives ApplyDamage with a random amount around damage.
            if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), rayDirection, out hit))
            {
                if (hit.collider.tag != "Zombies")
                {
                    hit.collider.gameObject.BroadcastMessage("ApplyDamage", UnityEngine.Random.Range(damage + 5, damage - 5), SendMessageOptions.DontRequireReceiver);
                }
            }
            if (!isReviveState)
                PlaySound.PlayEffect(GetComponent<AudioSource>(), attackSound, 1);
        }

    }

}
