/*
 * Plain per-level data, set when the scene is built.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{
    public GameObject[] objectives;
    public GameObject[] animScene;
    public float[] scenesTime;
    public string missionText;
    public float time;
}
