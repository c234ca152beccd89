using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks to the object tagged "target" once StartMovement runs. Such an object must exist at Start.
/// </summary>
public class WalkToTarget : MonoBehaviour
{

    public Transform target;
    public bool isMove;
    NavMeshAgent agent;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("target").transform;
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            agent.SetDestination(target.position);
        }
        
    }

    public void StartMovement()
    {
        // The lookup is repeated here so that a target created after Start is used.
        target = GameObject.FindGameObjectWithTag("target").transform;
        isMove = true;

    }
}
