/*
 * Pans the camera at 8 units per second while any of four flags is set. The public Move methods
 * only set or clear those flags, and Update applies them each frame. Right and left motion stays
 * between the starting world z and maxDistance below it. Forward and backward motion stays between
 * world x of -35 and -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{
    bool moveRight,moveLeft,moveForward,moveBackward;
    public float maxDistance;
    public float maxForward;
    /// <summary>
    /// Start fixes these: with a start z of 10 and a maxDistance of 20, endPosition.z is -10.
    /// </summary>
    Vector3 startPosition,endPosition;
    Vector2 startPos;

    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
        endPosition = startPosition - new Vector3(0, 0, maxDistance);
        Debug.Log("start position " + startPosition.z + " end position " + endPosition.z);
    }

    public void MoveRight(bool val)
    {
        if (val)
        {
            moveRight = true;
        }
        else
        {
            moveRight = false;
        }
    }

    public void MoveLeft(bool val)
    {
        if (val)
        {
            moveLeft = true;
        }
        else
        {
            moveLeft = false;
        }
    }

    public void MoveForward(bool val)
    {
        if (val)
        {
            moveForward = true;
        }
        else
        {
            moveForward = false;
        }
    }

    public void MoveBackward(bool val)
    {
        if (val)
        {
            moveBackward = true;
        }
        else
        {
            moveBackward = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(moveRight)
        {
            // Moves along the local x axis. If z has already passed endPosition.z, the camera is
            // snapped back to 0.1 inside the limit instead of moving.
            if (transform.position.z > endPosition.z)
                transform.Translate(new Vector3(Time.deltaTime * 8, 0, 0));
            else if (transform.position.z < endPosition.z)
                transform.position = new Vector3(transform.position.x, transform.position.y, endPosition.z + 0.1f);
        }
        if (moveLeft)
        {
            if (transform.position.z < startPosition.z)
                transform.Translate(new Vector3(Time.deltaTime * -8, 0, 0));
            else if (transform.position.z > startPosition.z)
                transform.position = new Vector3(transform.position.x, transform.position.y, startPosition.z - 0.1f);
        }
        if (moveForward)
        {
            // Forward and backward move along world x, so they ignore the camera's rotation.
            if (transform.position.x < -1)
                transform.Translate(new Vector3(Time.deltaTime * 8, 0, 0), Space.World);
        }
        if (moveBackward)
        {
            if (transform.position.x > -35)
                transform.Translate(new Vector3(Time.deltaTime * -8, 0, 0), Space.World);
            else
                return;
        }
    }
}
