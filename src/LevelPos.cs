using UnityEngine;

public class LevelPos : MonoBehaviour
{
    public Transform[] PosObject;

	// Use this for initialization
	void Start ()
    {
        // PosObject needs an entry for every level index used.
        transform.position = PosObject[LevelSelection.currentLevel].position;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
