/*
 * Launches a projectile with one impulse along its forward axis. It is removed after destroyTime
 * seconds, or on its first contact with a collider tagged opponentTag, when it passes damage to
 * that object's Health.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    Rigidbody rb;

    public float force;
    public string opponentTag;
    public float destroyTime = 2f;
    public float damage = 10f;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(transform.forward * force, ForceMode.Impulse);
        Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision other)
    {
        // Hits on other tags leave the bullet alive until its timer runs out.
        if(other.collider.CompareTag(opponentTag))
        {
            Debug.Log("name of other collider taggg " + other.collider.tag);
            other.transform.GetComponent<Health>().GetDamage(damage);
            Destroy(gameObject);
        }
    }
}
