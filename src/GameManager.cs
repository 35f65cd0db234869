/*
 * Manages the player's weapon selection and the matching UI. It is reached through a static
 * instance set in Awake and through static flags that say which weapon is active. Start resets the
 * time scale and selects the gun. Gun, Missile and BombPaveway each switch the weapon flags,
 * ShootImprovedTracer.BombEnabled, the shooter objects, the crosshairs, the fire buttons and the
 * selection sprites. Every frame Update moves the camera's look-at target under the moving object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Awake assigns this before any Start runs, so other scripts can use it from their own Start.
    /// </summary>
    public static GameManager instance;

    [Header("Tutorial indicator")]
    public GameObject[] indicator;

    public GameObject GunTracerShootObject, MissileTracerShootObject;
    /// <summary>
    /// These flags are static and shared by all scripts, and each switch method leaves exactly one
    /// of them true.
    /// </summary>
    public static bool IsGun = false, IsMissile = false, IsBomb = false;
    public Camera MainCamera;
    public GameObject GunSelectionButton, MissileSelectionButton, BombSelectionButton;
    public Image GunMagzinRefillImage, MissileMagzinRefillImage, BombMagzinRefillImage;
    public Sprite RefillSelectedSprite, RefillUnSelectedSprite;
    public GameObject MainMovementObject, TargetLookAtForCamera;
    public GameObject GunCrossHair, MissileCrossHair, BombCrossHair;
	public GameObject MissileFireButton,GunFireButton,BombFireButton;
    public Sprite GunFireButtonSprite1, GunFireButtonSprite2, MissileFireButtonSprite1, MissileFireButtonSprite2,BombFireButtonSprite1,BombFireButtonSprite2;

    private float timer, TimeValueInChallenge;
    private bool stopTimer, isFinishedLevel;
    private int min, sec;
    private string minsString, secString;

    #region "*** Weapon State ***"
    [Header("Weapon State")]
    public bool isFiring = false;
    #endregion

    #region "*** Gamescore state ***"
    public int dieZombieCounter = 0;
    public int zombieMaxHealth = 100;
    #endregion

    void Awake()
    {
        instance = this;

    }

    // Use this for initialization
    void Start() {
        // Time.timeScale is global and outlives scene loads, so without this reset a zero left by
        // earlier code would freeze this scene.
        Time.timeScale = 1;

        IsGun = true;

        GunTracerShootObject.SetActive(true);
        MissileTracerShootObject.SetActive(false);
        Gun();
    }


    // Update is called once per frame
    void Update () {
        // The target copies the mover's x and z but keeps its own height: a mover at (10, 50, -4)
        // with the target at y 0 puts the target at (10, 0, -4).
        TargetLookAtForCamera.transform.position = new Vector3(MainMovementObject.transform.position.x, TargetLookAtForCamera.transform.position.y, MainMovementObject.transform.position.z);
    }


    /// <summary>
    /// The index is not checked, so i must lie inside the indicator array.
    /// </summary>
    public void ShowIndicator(int i,bool state)
    {
        indicator[i].SetActive(state);
    }

    public void Gun()
    {
        // Selecting the gun resets Improved_Tracer.Capasity to 100 each time.
        Improved_Tracer.Capasity = 100;
        IsMissile = false;
        IsGun = true;
        IsBomb = false;

        ShootImprovedTracer.BombEnabled = false;

        GunTracerShootObject.SetActive(true);
        MissileTracerShootObject.SetActive(false);
        GunCrossHair.SetActive(true);
		BombCrossHair.SetActive (false);
	
		MissileFireButton.SetActive (false);
		GunFireButton.SetActive (true);
		BombFireButton.SetActive (false);

        // Sprites ending in 1 mark the selected weapon and those ending in 2 the others, the same
        // in all three switch methods.
        GunSelectionButton.GetComponent<Image>().sprite = GunFireButtonSprite1;
        MissileSelectionButton.GetComponent<Image>().sprite = MissileFireButtonSprite2;
        BombSelectionButton.GetComponent<Image>().sprite = BombFireButtonSprite2;
        GunMagzinRefillImage.sprite = RefillSelectedSprite;
        MissileMagzinRefillImage.sprite = RefillUnSelectedSprite;
        BombMagzinRefillImage.sprite = RefillUnSelectedSprite;
    }

    public void Missile()
    {
        // Missile mode shows its crosshair, hides the bomb one and selects the missile sprites.
        GameplayEventTrigerer.Instance.isFiring(2);

        ShootImprovedTracer.BombEnabled = false;

        IsMissile = true;
        IsGun = false;
        IsBomb = false;

        GunTracerShootObject.SetActive(false);
        // Missiles and bombs share MissileTracerShootObject, and BombEnabled tells
        // ShootImprovedTracer which of the two to fire.
        MissileTracerShootObject.SetActive(true);
        MissileCrossHair.SetActive(true);
        BombCrossHair.SetActive(false);

        MissileFireButton.SetActive(true);
        GunFireButton.SetActive(false);
        BombFireButton.SetActive(false);

        GunSelectionButton.GetComponent<Image>().sprite = GunFireButtonSprite2;
        MissileSelectionButton.GetComponent<Image>().sprite = MissileFireButtonSprite1;
        BombSelectionButton.GetComponent<Image>().sprite = BombFireButtonSprite2;
        GunMagzinRefillImage.sprite = RefillUnSelectedSprite;
        MissileMagzinRefillImage.sprite = RefillSelectedSprite;
        BombMagzinRefillImage.sprite = RefillUnSelectedSprite;
    }

    public void BombPaveway()
    {

        //enable indicator screen for UI terms
        if(indicator[3].activeSelf){
            // During the tutorial, picking the bomb while indicator 3 shows swaps it for indicator
            // 0, so the array needs at least four entries.
            ShowIndicator(3,false);
            ShowIndicator(0,true);
        }

        // BombEnabled is set before the shooter object is activated, so the shooter is already in
        // bomb mode when it turns on.
        ShootImprovedTracer.BombEnabled = true;
        IsMissile = false;
        IsGun = false;
        IsBomb = true;

        GunTracerShootObject.SetActive(false);
        MissileTracerShootObject.SetActive(true);
        GunCrossHair.SetActive(false);
        MissileCrossHair.SetActive(false);
        BombCrossHair.SetActive(true);

        MissileFireButton.SetActive(false);
        GunFireButton.SetActive(false);
        BombFireButton.SetActive(true);

        GunSelectionButton.GetComponent<Image>().sprite = GunFireButtonSprite2;
        MissileSelectionButton.GetComponent<Image>().sprite = MissileFireButtonSprite2;
        BombSelectionButton.GetComponent<Image>().sprite = BombFireButtonSprite1;
        GunMagzinRefillImage.sprite = RefillUnSelectedSprite;
        MissileMagzinRefillImage.sprite = RefillUnSelectedSprite;
        BombMagzinRefillImage.sprite = RefillSelectedSprite;
    }

    public void GunCrossHairAnimation()
    {
        GunCrossHair.GetComponent<Animation>().Play("GunCrosshairAnimation");
    }

    public void SetFiringState(bool fireState)
    {
        // This only records the flag, and the shown methods do not read it.
        isFiring = fireState;
    }

}
