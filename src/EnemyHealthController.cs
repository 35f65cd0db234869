using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component. Enemy health and its bar are handled in EnemyDamage.
/// </summary>
public class EnemyHealthController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
