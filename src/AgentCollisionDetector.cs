using UnityEngine;

public class AgentCollisionDetector : MonoBehaviour
{

    public GameObject[] objectLists;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision col)
    {
        print(col.gameObject.tag + " collidsion ");


        // Contact with an object tagged "Agent" activates the first entry of objectLists, which
        // must hold at least one element.
        if(col.gameObject.tag=="Agent")
        {


            objectLists[0].gameObject.SetActive(true);


        }


    }




}
