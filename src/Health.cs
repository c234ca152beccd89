/*
 * Tracks hit points. On the first hit that brings them to zero or below, it tells Move the unit is
 * dead, plays a death animation, stops the NavMeshAgent and destroys the object 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.AI;

public class Health : MonoBehaviour
{

    [HideInInspector]
    public bool isDead;

    [Range(0, 250)]
    public float health = 100;

    float totalHealth;
    Animator anim;
    int number;
    NavMeshAgent agent;
    Move moveScript;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        totalHealth = health;
        agent = GetComponent<NavMeshAgent>();
        moveScript = GetComponent<Move>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetDamage(float damage)
    {
        health -= damage;
        if(health <= 0 && !isDead)
        {
            isDead = true;
            moveScript.Dead();
            // The integer Range excludes its upper bound, so this picks Death1 or Death2.
            number = Random.Range(1, 3);
            anim.SetTrigger("Death" + number);
            agent.isStopped = true;
            agent.speed = 0;
            Destroy(gameObject, 1.5f);
        }
    }

}
