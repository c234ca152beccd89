/*
 * Spawns one copy of the bullet prefab at the spawner's position and rotation each time DoFire is
 * called.
 */
using UnityEngine;

public class FireHandler : MonoBehaviour
{

    public GameObject bullet;
    public float fireRate;
    public Transform spawner;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DoFire()
    {
        Instantiate(bullet, spawner.transform.position, spawner.transform.rotation);
    }
}
