/*
 * Bullet tracer that sets its damage from the saved "SAgent" value, subtracts it from enemies or
 * obstacles it hits, and returns itself to PoolingSystem on a hit or after despawnTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TracerScript : MonoBehaviour {
    [SerializeField]
    public float despawnTime;
    public int bulletDamage = 10;
    public GameObject Temp;
    void Start () {
        StartCoroutine (Despawn ());
        if (PlayerPrefs.GetInt ("SAgent") == 0) {
            bulletDamage = 30;
        } else if (PlayerPrefs.GetInt ("SAgent") == 1) {
            bulletDamage = 40;
        } else if (PlayerPrefs.GetInt ("SAgent") == 2) {
            bulletDamage = 60;
        }
    }
    private IEnumerator Despawn () {
        yield return new WaitForSeconds (despawnTime);
        PoolingSystem.DestroyAPS (gameObject);
    }
    void OnCollisionEnter (Collision col) {
        if (col.gameObject.tag == "Exploder") {
            // A failure here, such as a missing EnemyDamage component, is ignored so the tracer is
            // still released.
            try {
                col.gameObject.GetComponent<Exploder.Examples.EnemyDamage> ().enemyHealth -= bulletDamage;
            } catch (Exception) {}
            PoolingSystem.DestroyAPS (gameObject);

        } else if (col.gameObject.tag == "Obstacles") {

            col.gameObject.GetComponent<ObstacleHealthController> ().obstacleHealth -= bulletDamage;
            PoolingSystem.DestroyAPS (gameObject);
        } else if (col.collider.gameObject.layer == 13) {
            PoolingSystem.DestroyAPS (gameObject);
        }
    }

}
