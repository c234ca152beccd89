using UnityEngine;

public class PlacementSounds : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] voiceClips;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayVoiceClip()
    {
        // Integer Random.Range excludes the upper bound, so any clip may play; an empty array
        // fails.
        int value = Random.Range(0, voiceClips.Length);
        source.PlayOneShot(voiceClips[value]);
    }
}
