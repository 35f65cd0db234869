using System;
using UnityEngine;
using UnityEngine.UI;

public enum EnemyBehaviour
{
    Walk,
    Run
}
/// <summary>
/// Serializable, so each enemy's settings are edited inline in the inspector. EnemyMovement picks a
/// speed from the min and max range, and equal values give a fixed speed.
/// </summary>
[Serializable]
public class Enemy
{
    public int enemyID;  // ID of the enemy
    public string enemyName;  // Name of the enemy
    public EnemyBehaviour enemyBehaviour;  // Behaviour of the enemy (Walk or Run)
    public GameObject enemyPrefab;  // Prefab of the enemy
    public AudioClip dyingSound;  // Sound played when the enemy dies
    public float enemySpeedMin = 3.5f;  // Minimum speed of the enemy
    public float enemySpeedMax = 3.5f;  // Maximum speed of the enemy
    public float playerDamage = 4;  // Damage inflicted on the player
    public float enemyMaxHealth = 5;  // Maximum health of the enemy
    public float enemyCurrentHealth = 5;  // Current health of the enemy
    public float AttackDistance = 10f;  // Distance at which the enemy attacks
    public float FollowDistance = 20f;  // Distance at which the enemy follows the player
    public float AttackProbability = 0.5f;  // Probability of attacking
}
