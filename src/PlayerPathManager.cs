/*
 * Hides this object the first time it collides with an object tagged Agent.
 */
using UnityEngine;

public class PlayerPathManager : MonoBehaviour
{
    void Start()
    {
        
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "Agent")
        {
            gameObject.SetActive(false);
            print("Trigger");
        }
    }
}
