/*
 * Plays a tutorial sequence by typing messages into a text field letter by letter, then advancing
 * an Animator through the integer "imageID". Each intro method types its message and sets the
 * matching image. The fourth instead waits 3 seconds and sets image 6 through EndingTutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameplayVidTutorialHandler : MonoBehaviour
{
	public string[] messages;

	public TextMeshProUGUI GameplayDescriptionText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }




    public void Intro_1_Description()
    {
        // messages needs at least four entries, as the intro methods read indexes 0 to 3.
        StartCoroutine(TypeText(messages[0], 1));


    }

    public void Intro_2_Description()
    {
        StartCoroutine(TypeText(messages[1], 2));

    }

    public void Intro_3_Description()
    {
        StartCoroutine(TypeText(messages[2], 3));

    }

    public void Intro_4_Description()
    {
        StartCoroutine(TypeText(messages[3], 4));

    }

    public void TriggerGameLogo()
    {
        gameObject.GetComponent<Animator>().SetInteger("imageID", 5);
    }




    IEnumerator TypeText(string message,int introID)
    {
        GameplayDescriptionText.text = string.Empty;
        foreach (char letter in message.ToCharArray())
        {
            GameplayDescriptionText.text += letter;
            // Each letter waits a frame and then at least one more, so typing takes about two
            // frames per character.
            yield return 0;
            yield return new WaitForSeconds(0.001f);
        }

        if(introID==1)
        {
           gameObject.GetComponent<Animator>().SetInteger("imageID", 1);
        }
       else if (introID == 2)
        {
            gameObject.GetComponent<Animator>().SetInteger("imageID", 2);
        }
        else if (introID == 3)
        {
            gameObject.GetComponent<Animator>().SetInteger("imageID", 3);

        }
        else if (introID==4)
        {

            // EndingTutorial is called by name after 3 seconds.
            Invoke("EndingTutorial", 3f);
        }
        

    }

    public void DisbleDialog()
    {
        gameObject.SetActive(false);
    }

    public void EndingTutorial()
    {

        gameObject.GetComponent<Animator>().SetInteger("imageID", 6);
    }









}
