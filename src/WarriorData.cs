using UnityEngine;
/// <summary>
/// This script is used to set the warrior data
/// To set the datas you need to create a new object from Create>Warrior
/// and edit the data you need
/// </summary>

[CreateAssetMenu(fileName ="New Warrior", menuName = "Warrior")]
public class WarriorData : ScriptableObject
{
    /// <summary>
    /// One asset holds one troop type's stats. Every object referencing the asset shares its
    /// values.
    /// </summary>
    public float patrolSpeed = 2f;
    public float chaseSpeed = 5f;
    public float chaseWaitTime = 5f;
    public float patrolWaitTime = 1f;
    public float totalHealth = 100f;
    public float attack = 20f;
}
