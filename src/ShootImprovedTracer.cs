/*
 * Runs the player's weapons: a repeating gun, small and big missiles, bombs dropped singly or on a
 * queue of selected targets, and a FlirMissile launched by tapping an enemy missile. Each weapon's
 * charge is a UI Image's fillAmount, and the public methods are called from UI buttons. Every shot
 * raycasts through the screen centre or the tap point and spawns a Target_ marker parented to the
 * hit object. It sets the public TargetObject before instantiating the projectile, so a projectile
 * that reads TargetObject in its own Start, as Tracer does, gets that marker. Missile stocks live
 * in PlayerPrefs ("haveMissiles", "haveBigMissiles", "c_missiles") and are restored in Awake and
 * Start, while Update refills the gun and bomb bars and handles bomb-target selection.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShootImprovedTracer : MonoBehaviour
{
    public GameObject TargetObject;
    public GameObject Miss;
    public GameObject Gun;
    public GameObject Bomb;
    public GameObject EnemyFiredMissile;
    public GameObject FlirMissile;
    public GameObject bigMiss;
    public GameObject Target_;
    public GameObject SelectedObject;
    /// <summary>
    /// Cap on live "Missile"-tagged objects; every firing path spawns only while MissileCount &lt;=
    /// MissileLimit - 1, that is, while fewer than MissileLimit exist.
    /// </summary>
    public int MissileLimit;
    /// <summary>
    /// Recounted at the start of each Update, so projectiles spawned later in the same frame are
    /// not counted until the next frame.
    /// </summary>
    public int MissileCount;
    [Header("Missile counter")]
    public int haveMissiles = 30;
    public GameObject[] Missiles;
    public GameObject GunEffect;
    public GameObject Effects;
    bool isFireFlir = true;
    public Image MissileFireButton;
    public Image MissileReFillTimer;
    public Image GunFireButton;
    public Image GunFireButtonInActive;
    public Image GunReFillTimer;
    public Image BombFireButton;
    public Image BombReFillTimer;
    public Image FlirReFillBar;
    public GameObject GunParentPostion1;
    public GameObject GunParentPostion2;
    public GameObject MissileParentPostion1;
    public GameObject MissileParentPostion2;
    public List<GameObject> BombTargets;
    public int BombSelectedTargets;
    public int TotalBombSelectedTargets;
    /// <summary>
    /// Sets the gun refill speed: each refill frame adds 0.2/GunMagzine, so with GunMagzine 10 an
    /// empty bar needs 50 frames to reach 1.
    /// </summary>
    public float GunMagzine;
    /// <summary>
    /// Both missile methods need their bar above 1/MissileMagzine; with MissileMagzine 4 that means
    /// above 0.25.
    /// </summary>
    public float MissileMagzine;
    /// <summary>
    /// Number of bomb charges in a full bar. A bomb costs 1/BombMagzine and the bar refills
    /// 0.005/BombMagzine per frame, so one charge always takes 200 frames to return, whatever
    /// BombMagzine is.
    /// </summary>
    public float BombMagzine;
    public TextMeshProUGUI haveMissileText;
    /// <summary>
    /// Alternators that pick which of two muzzle points the next shot leaves from; small missiles,
    /// big missiles and queued bombs all share MissilePlaceNumber.
    /// </summary>
    int MissilePlaceNumber, GunPlaceNumber;
    /// <summary>
    /// isFired is a one-shot request that Update turns into the repeating FireGun; isFiredEnable
    /// stays true while the gun is held, and FireGun reads it to stop itself.
    /// </summary>
    bool isFired, isFiredEnable, isBombFiredEnable;
    /// <summary>
    /// Static, so it is shared by every instance; while it is true, left clicks in Update also
    /// select or deselect bomb targets.
    /// </summary>
    public static bool BombEnabled = false;
    public Image btnGun;
    public Sprite[] gunSprites;
    GameObject gunEffectPlace;
    public Image btnBigMissile;
    public Sprite[] bigMissileSprites;
    public TextMeshProUGUI bigMissileCounter;
    public GameObject bigMissileDisbler;
    public Image btnMissile;
    public Image BigMissileReFillTimer;
    public Sprite[] missileSprites;
    public TextMeshProUGUI missileCounter;
    public GameObject missileDisbler;
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install is treated as out of
    /// stock: the empty sprite (index 1) is shown, the bar is zeroed and the blocker overlay is
    /// turned on.
    /// </summary>
    void Awake()
    {
        gunEffectPlace = GameObject.FindGameObjectWithTag("GunEffectPlace");
        BombTargets = new List<GameObject>();
        missileCounter.text = PlayerPrefs.GetInt("haveMissiles").ToString();
        bigMissileCounter.text = PlayerPrefs.GetInt("haveBigMissiles").ToString();
        if (PlayerPrefs.GetInt("haveMissiles") == 0)
        {
            MissileReFillTimer.fillAmount = 0;
            btnMissile.sprite = missileSprites[1];
            missileDisbler.SetActive(true);
        }
        if (PlayerPrefs.GetInt("haveBigMissiles") == 0)
        {
            BigMissileReFillTimer.fillAmount = 0;
            btnBigMissile.sprite = bigMissileSprites[1];
            bigMissileDisbler.SetActive(true);
        }
    }
    void Start()
    {
        haveMissileText.text = haveMissiles.ToString();
        // "c_missiles" holds how many quarters of the missile bar were left. In case 0, an emptied
        // bar and a key that was never set look the same, so the stock decides: a full bar if
        // missiles remain, an empty one otherwise. Values outside 0–4 leave the bar as it is.
        switch (PlayerPrefs.GetInt("c_missiles"))
        {
            case 1:
                MissileReFillTimer.fillAmount = (float)1 / 4;
                break;
            case 2:
                MissileReFillTimer.fillAmount = (float)2 / 4;
                break;
            case 3:
                MissileReFillTimer.fillAmount = (float)3 / 4;
                break;
            case 4:
                MissileReFillTimer.fillAmount = (float)4 / 4;
                break;
            case 0:
                if (PlayerPrefs.GetInt("haveMissiles") == 0)
                {
                    MissileReFillTimer.fillAmount = (float)0 / 4;
                }
                else
                {
                    MissileReFillTimer.fillAmount = (float)4 / 4;
                }
                break;
        }
        // isFiredEnable is still false here, so this call only hides indicator[0] and cancels any
        // pending FireGun repeat.
        FireGun();
    }
    void Update()
    {
        // The tag search runs every frame and counts every object tagged "Missile", not only the
        // ones this component spawned.
        Missiles = GameObject.FindGameObjectsWithTag("Missile");
        MissileCount = Missiles.Length;

        ////////////////////// BLAST___BOMBBBBBBBB

        if (BombEnabled && Input.GetKeyDown(KeyCode.Mouse0))
        {
            // Tapping an "Exploder" toggles its child at index 3 as the selection marker, and
            // BombTargets and BombSelectedTargets are kept in step; no more than 7 targets can be
            // selected.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                SelectedObject = hit.transform.gameObject;
                if (hit.transform.gameObject.tag == "Exploder")
                {
                    if (hit.transform.GetChild(3).gameObject.activeSelf)
                    {
                        print("Deselected.");
                        hit.transform.GetChild(3).gameObject.SetActive(false);
                        if (BombTargets.Contains(hit.transform.gameObject))
                        {
                            BombTargets.Remove(hit.transform.gameObject);
                        }
                        // The counter drops even when the object was not in the list, for example
                        // when its marker was switched on elsewhere.
                        BombSelectedTargets--;
                        print("updated BombTargets size : " + BombTargets.Count);
                    }
                    else if (!hit.transform.GetChild(3).gameObject.activeSelf && BombSelectedTargets < 7)
                    {
                        print("Selected.");
                        hit.transform.GetChild(3).gameObject.SetActive(true);
                        BombTargets.Add(hit.transform.gameObject);
                        BombSelectedTargets++;
                        print("BombTargets size : " + BombTargets.Count);
                    }
                    else if (BombSelectedTargets == 0)
                    {
                        hit.transform.GetChild(3).gameObject.SetActive(false);
                    }

                }
            }
        }

        //NormalFlir
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // The same click is checked again here. A hit on an "EnemyMissile" drains a third of
            // the flir bar, and Image clamps fillAmount at 0, so three taps empty it.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.gameObject.tag == "EnemyMissile" && isFireFlir)
                {
                    FlirReFillBar.fillAmount -= 0.33f;
                    if (LevelManager.Instance.currentLevel.mission == MissionTypes.EliteTraining && FlirReFillBar.fillAmount > 0.5f)
                    {
                    }
                    // The bar is reduced before this check, so a tap that the missile cap blocks
                    // still costs a third.
                    if (MissileCount <= MissileLimit - 1)
                    {
                        SelectedObject = hit.transform.gameObject;
                        // TargetObject must be assigned before the FlirMissile is spawned, because
                        // the projectile copies it when its Start runs.
                        TargetObject = Instantiate(Target_, hit.point, transform.rotation);
                        TargetObject.transform.parent = hit.transform;
                        Instantiate(FlirMissile, transform.position, transform.rotation);
                        Debug.Log("You Selected " + hit.transform.gameObject.name + ", A Tracking Missile Has Been Deployed.", gameObject);
                    }
                }
            }
        }
        if (isFired)
        {
            // Starting the repeat here and clearing isFired at once gives one InvokeRepeating per
            // press. FireGun cancels the repeat itself when isFiredEnable goes false.
            InvokeRepeating("FireGun", 0, 0.2f);
            isFired = false;
        }
        //                Fill Button Missile and Gun
        if (GunReFillTimer.fillAmount == 0)
        {
            // A gun bar at exactly 0 means it is spent: firing is forced off, sprite 2 and the
            // inactive button are shown, and a first refill step is added so this branch runs only
            // once per emptying.
            isFiredEnable = false;
            btnGun.sprite = gunSprites[2];
            GunReFillTimer.fillAmount += 0.2f / GunMagzine;
            GunFireButton.gameObject.SetActive(false);
            GunFireButtonInActive.gameObject.SetActive(true);
        }
        else if (GunReFillTimer.fillAmount < 1 && !isFiredEnable)
        {
            // Refill runs only while the gun is not held; with GunMagzine 5 each frame adds 0.04.
            // When the bar reaches 1, the ready sprite and the active button come back.
            GunReFillTimer.fillAmount += 0.2f / GunMagzine;
            if (GunReFillTimer.fillAmount >= 1)
            {
                btnGun.sprite = gunSprites[0];

                GunFireButton.gameObject.SetActive(true);
                GunFireButtonInActive.gameObject.SetActive(false);
            }
        }

        //                Bomb Button
        if (BombReFillTimer.fillAmount < 1)
        {
            BombReFillTimer.fillAmount += 0.005f / BombMagzine;
        }
        // The button becomes usable once the charge reaches 1/BombMagzine, the cost of a bomb.
        if (BombReFillTimer.fillAmount < 1 / BombMagzine)
        {
            BombFireButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            BombFireButton.GetComponent<Button>().interactable = true;
        }
        //                Bomb Button

    }
    public void FireMissiles()
    {
        // One quarter of the bar is spent if it holds more than 1/MissileMagzine. Quarters are
        // exact in binary floating point, so the equality checks below match the values 0, 0.25,
        // 0.5, 0.75 and 1 exactly.
        if (MissileReFillTimer.fillAmount > 1 / MissileMagzine)
        {
            MissileReFillTimer.fillAmount -= (float)1 / 4;

            if (MissileReFillTimer.fillAmount == 0)
            {
                PlayerPrefs.SetInt("c_missiles", 0);
            }
            else if (MissileReFillTimer.fillAmount == (float)1 / 4)
            {
                PlayerPrefs.SetInt("c_missiles", 1);
            }
            else if (MissileReFillTimer.fillAmount == (float)2 / 4)
            {
                PlayerPrefs.SetInt("c_missiles", 2);
            }
            else if (MissileReFillTimer.fillAmount == (float)3 / 4)
            {
                PlayerPrefs.SetInt("c_missiles", 3);
            }
            else if (MissileReFillTimer.fillAmount == (float)4 / 4)
            {
                PlayerPrefs.SetInt("c_missiles", 4);
            }

            // An empty bar uses up one stored load. The label is lowered here only when the stock
            // was 1: stock 2 becomes 1 with the label unchanged and a reload is requested, while
            // stock 1 becomes 0 and shows the empty sprite and the blocker.
            if (MissileReFillTimer.fillAmount == 0)
            {
                if (int.Parse(missileCounter.text) != 0)
                {
                    if (PlayerPrefs.GetInt("haveMissiles") == 1)
                    {
                        missileCounter.text = (int.Parse(missileCounter.text) - 1).ToString();
                    }
                    PlayerPrefs.SetInt("haveMissiles", (PlayerPrefs.GetInt("haveMissiles") - 1));
                    if (PlayerPrefs.GetInt("haveMissiles") != 0)
                    {
                        CrossHairHandle.Instance.MissileReloads(MissileReFillTimer);
                    }
                    else
                    {
                        btnMissile.sprite = missileSprites[1];
                        missileDisbler.SetActive(true);
                    }

                }
                else
                {
                    btnMissile.sprite = missileSprites[1];
                    missileDisbler.SetActive(true);
                }
            }
        }

        // This part runs whether or not the bar had charge above, so the bar does not gate the
        // launch itself.
        if (MissilePlaceNumber == 0)
        {
            gameObject.transform.position = MissileParentPostion1.transform.position;
            MissilePlaceNumber = 1;
        }
        else
        {
            gameObject.transform.position = MissileParentPostion2.transform.position;
            MissilePlaceNumber = 0;
        }
        // The ray goes through the viewport centre; if it hits nothing, no missile is spawned, but
        // the muzzle point has still alternated.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (MissileCount <= MissileLimit - 1)
            {
                SelectedObject = hit.transform.gameObject;
                TargetObject = Instantiate(Target_, hit.point, transform.rotation);
                TargetObject.transform.parent = hit.transform;
                Instantiate(Miss, transform.position, transform.rotation);
                // GameObject.Find looks the camera up by name on each call.
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeAmount = 0.5f;
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeDuration = 1f;
            }
        }
    }

    public void FireBigMissiles()
    {
        // A big missile uses the whole bar. The bar must be exactly 1 to be zeroed and to take one
        // from "haveBigMissiles"; when stock remains, the blocker stays up until
        // GameplayEventTrigerer finishes the reload.
        if (BigMissileReFillTimer.fillAmount > 1 / MissileMagzine)
        {
            if (BigMissileReFillTimer.fillAmount == 1)
            {
                BigMissileReFillTimer.fillAmount = 0;

                if (int.Parse(bigMissileCounter.text) != 0)
                {
                    if (PlayerPrefs.GetInt("haveBigMissiles") == 1)
                    {
                        bigMissileCounter.text = (int.Parse(bigMissileCounter.text) - 1).ToString();
                    }
                    PlayerPrefs.SetInt("haveBigMissiles", (PlayerPrefs.GetInt("haveBigMissiles") - 1));
                    if (PlayerPrefs.GetInt("haveBigMissiles") != 0)
                    {
                        print("B Missile Fired");
                        bigMissileDisbler.SetActive(true);
                        GameplayEventTrigerer.Instance.ReloadReloadBMissile();
                    }
                    else
                    {
                        btnBigMissile.sprite = bigMissileSprites[1];
                        bigMissileDisbler.SetActive(true);
                    }

                }
                else
                {
                    btnBigMissile.sprite = bigMissileSprites[1];
                    bigMissileDisbler.SetActive(true);
                }
            }
        }

        // Big missiles share this alternator with small missiles and queued bombs.
        if (MissilePlaceNumber == 0)
        {
            gameObject.transform.position = MissileParentPostion1.transform.position;
            MissilePlaceNumber = 1;
        }
        else
        {
            gameObject.transform.position = MissileParentPostion2.transform.position;
            MissilePlaceNumber = 0;
        }
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (MissileCount <= MissileLimit - 1)
            {
                SelectedObject = hit.transform.gameObject;
                TargetObject = Instantiate(Target_, hit.point, transform.rotation);
                TargetObject.transform.parent = hit.transform;
                Instantiate(bigMiss, transform.position, transform.rotation);
                // The shake is stronger but shorter than a small missile's: 3 for 0.2 s, against
                // 0.5 for 1 s.
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeAmount = 3f;
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeDuration = 0.2f;
                Debug.Log("You Selected " + hit.transform.gameObject.name + ", A Tracking Missile Has Been Deployed.", gameObject);
            }
        }
    }
    /// <summary>
    /// Lowers the shown count by one and stops at 0; int.Parse throws if the label is not an
    /// integer.
    /// </summary>
    public void DecrementInMissile()
    {
        if (int.Parse(missileCounter.text) != 0)
        {
            missileCounter.text = (int.Parse(missileCounter.text) - 1).ToString();
        }
    }

    /// <summary>
    /// Restores the ready sprite (index 0) of the chosen button.
    /// </summary>
    public void IsMissileUP(bool isBigExplo)
    {
        if (!isBigExplo)
        {
            btnMissile.sprite = missileSprites[0];
        }
        else
        {
            btnBigMissile.sprite = bigMissileSprites[0];
        }

    }
    /// <summary>
    /// Shows the down sprite (index 2), except on a button already showing its empty sprite (index
    /// 1), so a spent button keeps its empty look.
    /// </summary>
    public void IsMissileDown(bool isBigExplo)
    {
        if (btnMissile.sprite != missileSprites[1] && !isBigExplo)
        {
            btnMissile.sprite = missileSprites[2];
        }
        else if (btnBigMissile.sprite != bigMissileSprites[1] && isBigExplo)
        {
            btnBigMissile.sprite = bigMissileSprites[2];
        }
    }
    /// <summary>
    /// InvokeRepeating calls this every 0.2 s while the gun is held. After release, the next call
    /// sees isFiredEnable false and cancels the repeat without firing, so firing stops within 0.2
    /// s.
    /// </summary>
    public void FireGun()
    {
        if (GameManager.instance.indicator[0].activeSelf)
        {
            GameManager.instance.indicator[0].SetActive(false);
        }
        if (!isFiredEnable)
        {
            CancelInvoke("FireGun");
        }
        else
        {
            GameplayEventTrigerer.Instance.isFiring(1);
            if (GunPlaceNumber == 0)
            {
                gameObject.transform.position = GunParentPostion1.transform.position;
                GunPlaceNumber = 1;
            }
            else
            {
                gameObject.transform.position = GunParentPostion2.transform.position;
                GunPlaceNumber = 0;
            }
            Ray ray = Camera.main.ViewportPointToRay(new Vector3(.5f, .5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // The gun is also held back by the missile cap, because it checks the same
                // MissileCount.
                if (MissileCount <= MissileLimit - 1)
                {
                    SelectedObject = hit.transform.gameObject;
                    TargetObject = Instantiate(Target_, hit.point, transform.rotation);
                    TargetObject.transform.parent = hit.transform;
                    // Range's int upper bound is exclusive: a 1/4 chance of a double round.
                    // Otherwise a 1/10 chance of a triple (7.5% overall). Otherwise a
                    // single round at height offset 0–2.
                    if (Random.Range(0, 4) == 2)
                    {
                        Instantiate(Gun, transform.position + new Vector3(0, 1, 0), transform.rotation);
                        Instantiate(Gun, transform.position + new Vector3(0, 2, 0), transform.rotation);
                        AudioManager.Instance.GatlingGunFire();
                    }
                    else if (Random.Range(0, 10) == 8)
                    {
                        Instantiate(Gun, transform.position + new Vector3(0, 0, 0), transform.rotation);
                        Instantiate(Gun, transform.position + new Vector3(0, 1, 0), transform.rotation);
                        Instantiate(Gun, transform.position + new Vector3(0, 2, 0), transform.rotation);
                        AudioManager.Instance.GatlingGunFire();
                    }
                    else
                    {
                        // With int arguments Random.Range(0, 3) returns 0, 1 or 2, which becomes
                        // the round's height offset.
                        Instantiate(Gun, transform.position + new Vector3(0, (Random.Range(0, 3)), 0), transform.rotation);

                        AudioManager.Instance.GatlingGunFire();
                    }
                }
            }
        }
    }
    /// <summary>
    /// DeSelectFireGun schedules this for 0.4 s after release; until then the gun button cannot be
    /// clicked. CancelInvoke drops any other pending call.
    /// </summary>
    void ActiveGunFireButton()
    {
        CancelInvoke("ActiveGunFireButton");
        GunFireButton.GetComponent<Button>().interactable = true;
    }
    public void FireBomb()
    {
        if (GameManager.instance.indicator[0].activeSelf)
        {
            GameManager.instance.indicator[0].SetActive(false);
        }
        // When targets are selected, one bomb per target is dropped every 0.5 s by
        // FireBombOnSelectedTargets; otherwise one bomb is dropped at the screen centre.
        if (BombSelectedTargets > 0)
        {
            isBombFiredEnable = true;
            InvokeRepeating("FireBombOnSelectedTargets", 0, 0.5f);
            print("for multiple Target");
        }
        else
        {
            print("for one Targets");
            // The comparison is strict: with BombMagzine 4 a full bar allows 1 → 0.75 → 0.5 →
            // 0.25, and a fourth drop is refused because 0.25 is not above 0.25.
            if (BombReFillTimer.fillAmount > 1 / BombMagzine)
            {
                BombReFillTimer.fillAmount -= 1 / BombMagzine;
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeDuration = 1;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (MissileCount <= MissileLimit - 1)
                    {
                        SelectedObject = hit.transform.gameObject;
                        TargetObject = Instantiate(Target_, hit.point, transform.rotation);
                        TargetObject.transform.parent = hit.transform;
                        Instantiate(Bomb, transform.position, transform.rotation);
                        Debug.Log("You Selected " + hit.transform.gameObject.name + ", A Bomb Has Been Deployed.", gameObject);
                    }
                }
                // The stock drops whenever a charge is spent here, even if the raycast hit nothing
                // and no bomb was spawned.
                haveMissiles--;
                haveMissileText.text = haveMissiles.ToString();
            }
        }
    }
    public void DeSelectFireGun()
    {
        // Clearing isFiredEnable makes the running FireGun repeat cancel itself on its next tick.
        // The spent sprite (index 2) is left in place, so an empty gun keeps its empty look.
        GameManager.instance.SetFiringState(false);

        isFiredEnable = false;
        GunFireButton.GetComponent<Button>().interactable = false;
        Invoke("ActiveGunFireButton", 0.4f);
        GameplayEventTrigerer.Instance.isNotFiring(1);
        if (btnGun.sprite != gunSprites[2])
        {
            btnGun.sprite = gunSprites[0];
        }
    }
    public void ClickedFireGun()
    {
        GameManager.instance.SetFiringState(true);
        // Update sees isFired on the next frame and starts the 0.2 s repeat.
        isFired = true;
        isFiredEnable = true;
        btnGun.sprite = gunSprites[1];
    }
    /// <summary>
    /// TotalBombSelectedTargets is the index of the next target in BombTargets. With 3 targets, the
    /// ticks at 0, 0.5 and 1.0 s bomb indexes 0, 1 and 2, and the tick at 1.5 s clears the list,
    /// zeroes both counters and cancels the repeat. A bar without a full charge also ends the queue
    /// at once.
    /// </summary>
    public void FireBombOnSelectedTargets()
    {
        if (BombReFillTimer.fillAmount > 1 / BombMagzine)
        {
            if (MissilePlaceNumber == 0)
            {
                gameObject.transform.position = MissileParentPostion1.transform.position;
                MissilePlaceNumber = 1;
            }
            else
            {
                gameObject.transform.position = MissileParentPostion2.transform.position;
                MissilePlaceNumber = 0;
            }
            if (BombSelectedTargets != TotalBombSelectedTargets)
            {
                BombReFillTimer.fillAmount -= (1 / BombMagzine);
                GameObject.Find("Camera").GetComponent<CameraShake>().shakeDuration = 1;
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                // The centre raycast only decides whether the bomb is dropped; the marker goes on
                // the stored target, not on what was hit. If the raycast misses or the cap blocks,
                // the index does not advance, so the same target is tried on the next tick after a
                // charge has already been spent.
                if (Physics.Raycast(ray, out hit))
                {
                    if (MissileCount <= MissileLimit - 1)
                    {
                        print("Target on " + (TotalBombSelectedTargets));
                        SelectedObject = BombTargets[TotalBombSelectedTargets];
                        TargetObject = Instantiate(Target_, BombTargets[TotalBombSelectedTargets].transform.position, transform.rotation);
                        TargetObject.transform.parent = BombTargets[TotalBombSelectedTargets].transform;
                        Instantiate(Bomb, transform.position, transform.rotation);
                        Debug.Log("You Selected " + hit.transform.gameObject.name + ", A Tracking Bomb Has Been Deployed.", gameObject);
                        TotalBombSelectedTargets++;

                        haveMissiles--;
                        haveMissileText.text = haveMissiles.ToString();
                        Debug.Log("TotalBombSelectedTargets : " + TotalBombSelectedTargets + "  BombSelectedTargets  :  " + BombSelectedTargets);
                    }
                }
            }
            else
            {
                print("list is reset");
                BombTargets.Clear();
                CancelInvoke("FireBombOnSelectedTargets");
                BombSelectedTargets = 0;
                TotalBombSelectedTargets = 0;
            }

        }
        else
        {
            print("list is reset");
            BombTargets.Clear();
            CancelInvoke("FireBombOnSelectedTargets");
            BombSelectedTargets = 0;
            TotalBombSelectedTargets = 0;
        }
    }

    /// <summary>
    /// Creates an empty "IncomingMissile" object at the camera, parented to it, and makes it
    /// TargetObject. A projectile spawned at missileLauncher that reads TargetObject in its Start
    /// therefore aims at the camera. Each call adds another such object under the camera.
    /// </summary>
    public void FireMissilesTowardDrone(GameObject missileLauncher)
    {
        if (MissileCount <= MissileLimit - 1)
        {
            GameObject target = new GameObject("IncomingMissile");
            target.transform.position = GameObject.Find("Camera").transform.position;
            target.transform.parent = GameObject.Find("Camera").transform;
            SelectedObject = target;
            TargetObject = SelectedObject;
            Instantiate(EnemyFiredMissile, missileLauncher.transform.position, missileLauncher.transform.rotation);
        }
    }
}
