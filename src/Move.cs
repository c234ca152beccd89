/*
 * Drives one soldier's battle behaviour: it paths toward an opponent on a NavMesh, stops and fires
 * when one comes close, and picks walk, run or idle animation states at random. Nothing moves
 * until StartMovement sets isMove and schedules RandomMove and FindTarget on repeating timers.
 * FindTarget then switches Update between the chase branch and the shoot branch. Walk, Run,
 * SlowWalk, Stop, Jump and Land only adjust agent speed, stopping or height. Dead counts losses
 * per side in static counters shared by every instance and asks LevelManager to re-check the
 * level.
 */
using UnityEngine;
using UnityEngine.AI;

public class Move : MonoBehaviour
{

    public float walkSpeed = 2f;
    public float runSpeed = 3.5f;
    public float detectionRange = 5f;
    /// <summary>
    /// Seconds that must build up in fireSpend between shots; at zero or below, a shot is attempted
    /// every frame while in range.
    /// </summary>
    public float fireRate;
    public string opponentTag = "Enemy";
    public bool isPlayer = true;
    /// <summary>
    /// Chooses which Update branch runs: true chases posTarget, false aims and fires if isInRange
    /// is set; written by StartMovement and FindTarget.
    /// </summary>
    [HideInInspector]
    public bool isMove;

    public GameObject bullet;
    public Transform spawner;
    public AudioClip fireShot;

    /// <summary>
    /// Loss tallies per side, shared by every Move and incremented in Dead.
    /// </summary>
    public static int deadSoldiers;
    public static int deadAntiSoldiers;
    float maxDistance = Mathf.Infinity;
    Vector3 tempDistance = Vector3.zero;

    Transform posTarget;
    Transform shootingTarget;
    bool isWalking;
    bool isRunning;
    bool isInRange;

    bool once = false;
    NavMeshAgent agent;
    GameObject[] standPoints;
    int randomAnim;
    Animator anim;
    float fireSpend;
    Health healthScript;
    Quaternion lookRotation;
    
    GameObject[] targetsInRange;
    AudioSource source;
    RaycastHit hit;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        healthScript = GetComponent<Health>();
        agent = GetComponent<NavMeshAgent>();
        source = GetComponent<AudioSource>();

        // Runs in every instance's Start, so the shared counters are cleared whenever any soldier
        // starts.
        deadSoldiers = 0;
        deadAntiSoldiers = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            // When no primary target was given or it has been destroyed, the first object found
            // with opponentTag becomes the destination from the next frame on.
            if (posTarget)
            {
                agent.SetDestination(posTarget.position);
            }
            else if (GameObject.FindGameObjectWithTag(opponentTag))
            {
                posTarget = GameObject.FindGameObjectWithTag(opponentTag).transform;
            }
            
        }
        else
        {
            if (isInRange)
            {
                // The agent stays stopped until Walk or Run clears isStopped.
                agent.isStopped = true;

                if (shootingTarget)
                {
                    lookRotation = Quaternion.LookRotation(shootingTarget.transform.position - transform.position);
                    // Eases toward facing the target, covering about 6.7 percent of the remaining
                    // angle per frame at 60 fps.
                    transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, 4 * Time.deltaTime);
                }
                
                fireSpend += Time.deltaTime;
                // With fireRate 0.5 a shot fires on the first frame after half a second has built
                // up; resetting to zero drops any overshoot.
                if(fireSpend >= fireRate)
                {
                    DoFire();
                    fireSpend = 0;
                }
                
            }
        }
        
    }

    public void StartMovement()
    {
        anim.SetBool("isWalk", true);
        // RandomMove first runs after 1 second and then every 2; FindTarget after 2 seconds and
        // then every 1.5.
        InvokeRepeating("RandomMove", 1, 2);
        InvokeRepeating("FindTarget", 2, 1.5f);
        isMove = true;
    }

    public void SetPrimaryTarget(Transform tar)
    {
        posTarget = tar;
    }

    void RandomMove()
    {
        
        randomAnim = Random.Range(0, 3);
        // Rerolling a 2 once makes the still state rarer: it ends up chosen 1/9 of the time, walk
        // and run 4/9 each.
        if (randomAnim == 2)
            randomAnim = Random.Range(0, 3);

        switch (randomAnim)
        {
            case 0:
                // Walk and run flags are only set while the agent is still short of its
                // destination; otherwise the previous flags stay.
                if (agent.remainingDistance > agent.stoppingDistance)
                {
                    
                    anim.SetBool("isWalk", true);
                    anim.SetBool("isRun", false);
                    anim.SetBool("isStill", false);
                }
                break;
            case 1:
                if (agent.remainingDistance > agent.stoppingDistance)
                {
                    
                    anim.SetBool("isWalk", false);
                    anim.SetBool("isRun", true);
                    anim.SetBool("isStill", false);
                }
                break;
            case 2:
                
                anim.SetBool("isWalk", false);
                anim.SetBool("isRun", false);
                anim.SetBool("isStill", true);
                break;
            default:
                break;
        }
    }

    void FindTarget()
    {
        bool isFindTarget = false;
        // Takes the first opponent-tagged collider the overlap returns, not necessarily the
        // closest, and switches Update to the shoot branch.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, detectionRange);
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag(opponentTag))
            {
                shootingTarget = hitCollider.transform;
                isInRange = true;
                isMove = false;
                isFindTarget = true;
                break;
            }
        }

        // With no opponent within detectionRange, firing stops and chasing resumes.
        if (!isFindTarget)
        {
            isInRange = false;
            isMove = true;
        }
        
    }

    /// <summary>
    /// Searches like FindTarget but grows the radius by 5 and recurses each time nothing tagged
    /// opponentTag is found.
    /// </summary>
    Transform GetTarget(string tagName, float range)
    {
        Transform nearestTarget = null;
        bool isFind = false;
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, range);
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag(opponentTag))
            {
                isFind = true;
                nearestTarget = hitCollider.transform;

                break;
            }
        }

        if (!isFind)
        {
            return GetTarget(tagName, range + 5);
        }

        return nearestTarget;
    }

    void DoFire()
    {
        // A dead soldier's timer keeps running but spawns no bullet, animation or sound.
        if (!healthScript.isDead)
        {
            Instantiate(bullet, spawner.transform.position, spawner.transform.rotation);
            anim.SetTrigger("shoot");
            source.PlayOneShot(fireShot);
        }
        
    }

    public void IdleState()
    {
        CheckRandom();
    }

    void CheckRandom()
    {
        // Picks 0 or 1, since the upper bound of integer Random.Range is exclusive.
        int ran = Random.Range(0, 2);
        anim.SetInteger("random", ran);
    }

    public void Walk()
    {
        agent.isStopped = false;
        agent.speed = walkSpeed;
        // Selects one of six walk variants, 0 to 5, for the animator.
        randomAnim = Random.Range(0, 6);
        anim.SetInteger("randomWalk", randomAnim);
    }

    public void Run()
    {
        agent.isStopped = false;
        randomAnim = Random.Range(0, 2);
        anim.SetInteger("randomRun", randomAnim);
        agent.speed = runSpeed;
    }

    public void SlowWalk()
    {
        // With the default walkSpeed of 2 this gives 1.2; the stopped flag is left untouched.
        agent.speed = walkSpeed - 0.8f;
    }

    public void Stop()
    {
        agent.isStopped = true;
    }

    public void Jump()
    {
        // Raises the body by 1 unit; Land lowers it by the same amount, so a Jump followed by Land
        // restores the height.
        transform.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
    }

    public void Land()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z);
    }

    public void Dead()
    {
        // isPlayer picks which side's counter grows before LevelManager checks the level state.
        if (isPlayer)
            deadSoldiers++;
        else
            deadAntiSoldiers++;

        LevelManager.instance.CheckLevelStatus();
    }

}
