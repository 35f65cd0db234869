using UnityEngine;

/// <summary>
/// A target that EnemyLife attacks; its health drops with each attack.
/// </summary>
public class SaveTargetFormEnemy : MonoBehaviour
{
    public float Health = 100f;
}
