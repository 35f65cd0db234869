/*
 * Controls the crosshair UI for the gatling gun and missiles. Overheating turns the crosshair
 * parts red and disables the fire button, and NormalState restores them. The gatling and missile
 * looks swap which parts are fully opaque. A missile reload blinks the missile part over several
 * steps, then refills the given image and calls back into ShootImprovedTracer. The static Instance
 * is set in Start, so other scripts can reach it only after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CrossHairHandle : MonoBehaviour {

    public Button btnGatlingFire;


    public Image[] crossHairParts;
    public Image missilePart;
    bool isHeated;

    public static CrossHairHandle Instance;

    public ShootImprovedTracer SIT;
    public Image refBar;
    public Image orgBar;
    
     
    public Image overHeatImage;

     

    void Start()
    {
        Instance = this; 
    }
    void Update () {
        // While refBar is not full, orgBar copies its fill each frame; once refBar reaches 1,
        // orgBar keeps its last value.
        if (refBar.fillAmount !=1)
        {
         
            orgBar.fillAmount = refBar.fillAmount;
        }
	}


    public void gunOverHeat()
    {

        overHeatImage.gameObject.SetActive(true);
        btnGatlingFire.interactable = false;
        GameplayEventTrigerer.Instance.isNotFiring(1);

        AudioManager.Instance.OverHeatSoundEffect(0);
        isHeated = true;
        for(int i=0;i<crossHairParts.Length;i++)
        {

            crossHairParts[i].color = Color.red;

        }




    }
    public void NormalState()
    {

        // A missilePart alpha of 1 marks missile mode, so this also runs when not overheated but
        // missiles are selected.
        if(isHeated || missilePart.color.a == 1f)
        {
            isHeated = false;

            AudioManager.Instance.OverHeatSoundEffect(1);

            overHeatImage.gameObject.SetActive(false );
            
            btnGatlingFire.interactable = true;

            GameplayEventTrigerer.Instance.isNotFiring(1);

            for (int i = 0; i < crossHairParts.Length; i++)
            {

                crossHairParts[i].color = Color.white;
                // At the last part the missile look is reapplied if missile mode was active, which
                // dims every part back to 0.25.
                if (i == crossHairParts.Length - 1)
                {
                    if (missilePart.color.a == 1)
                    {


                        OnMissileEffect();
                    }



                }


            }


        }
    }

    public void OnGatlingEffect()
    {


        for (int i = 0; i < crossHairParts.Length; i++)
        {
            Color _tempCrHr = crossHairParts[i].color;
            _tempCrHr.a = 1f;
            crossHairParts[i].color = _tempCrHr;
            


        }
        Color _tempMsl = missilePart.color;
        _tempMsl.a = 0.25f;
        missilePart.color = _tempMsl;


    }

    public void OnMissileEffect()
    {
        overHeatImage.gameObject.SetActive(false);
        for (int i = 0; i < crossHairParts.Length; i++)
        {
            Color _tempCrHr = crossHairParts[i].color;
            _tempCrHr.a = 0.25f;
            crossHairParts[i].color = _tempCrHr;
        }
        Color _tempMsl = missilePart.color;
        _tempMsl.a = 1f;

        missilePart.color = _tempMsl;



    }

    public void MissileTriggerEffect()
    {
        MissileFireOpacity(0f);
        // Invoke looks up SetOpacityFullOfMissile by name, giving a 0.1 second blink.
        Invoke("SetOpacityFullOfMissile", 0.1f);

    }
    public void SetOpacityFullOfMissile()
    {

        MissileFireOpacity(1f);


    }


    public void MissileFireOpacity(float amount)
    {
        Color _tempMsl = missilePart.color;
        _tempMsl.a = amount;


        missilePart.color = _tempMsl;


    }

    public void MissileReloads(Image img)
    {

        SIT.IsMissileDown(false);
        // missileDisbler stays active for the whole reload and is hidden on its last step.
        SIT.missileDisbler.SetActive(true);
        StartCoroutine(MissileReloader(img));



    }


    IEnumerator MissileReloader(Image tempImage)
    {



        // Six steps 0.4 seconds apart make the reload take about 2.4 seconds, blinking the missile
        // part each step; only the last step refills the image and calls the ShootImprovedTracer
        // methods.
        for (int i = 0; i < 6; i++)
        {

            yield return new WaitForSeconds(0.4f);
            MissileTriggerEffect();
            if (i == 5)
            {

                tempImage.fillAmount = 1f;
                SIT.IsMissileUP(false);

                SIT.DecrementInMissile();
                SIT.missileDisbler.SetActive(false);

            }
        }




    }
    

}
