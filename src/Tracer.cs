/*
 * Each frame it moves forward and re-reads the target's position, so it follows a moving marker.
 * It explodes and destroys itself on timeout, on any collision, or when it comes within
 * DistanceTillStopLooking of the target.
 */
using UnityEngine;

/// <summary>
/// Flies straight, then after TimeTillTrack seconds turns toward the TargetObject read at spawn
/// from the ShootImprovedTracer on the "Shooter"-tagged object.
/// </summary>
public class Tracer : MonoBehaviour {

	public float Speed;
	public int LookSpeed;
	public float TimeTillTrack;
	public float Timer;
	public float DistanceTillStopLooking;
	public float CalculatedDistance;
	public Vector3 Target;
	public GameObject Shooter;
	public GameObject TargetObject;
	public Quaternion targetRotation;
	public GameObject Explosion;
	public bool stopTurning;
	public int TimeTillExpire;
	public bool Die;

	void Start () 
	{
		Shooter = GameObject.FindGameObjectWithTag ("Shooter");
		// TargetObject is copied once here, so the shooter's later shots do not change this
		// projectile's target.
		TargetObject = Shooter.GetComponent<ShootImprovedTracer> ().TargetObject;
	}


		void Update () 
		{
			Timer += Time.deltaTime;
			Target = TargetObject.transform.position;
			if (Timer > TimeTillExpire) 
			{
				Die = true;
			}
			CalculatedDistance = Vector3.Distance (gameObject.transform.position,Target);
			// Moves Speed/100 units per frame, not scaled by deltaTime, so Speed 50 covers 0.5
			// units per frame and the speed depends on frame rate.
			transform.Translate (0, 0, Speed / 100);

			if (Timer > TimeTillTrack && stopTurning == false) 
			{
				targetRotation = Quaternion.LookRotation (Target - transform.position);
				// Each frame closes deltaTime*LookSpeed of the remaining angle; with LookSpeed 5
				// at 60 fps that is about 8%.
				transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * LookSpeed);
			}

			if (CalculatedDistance < DistanceTillStopLooking) 
			{
				stopTurning = true;
				Die = true;
			}
			// Any of the three triggers spawns the Explosion and destroys the projectile in the
			// same frame.
			if (Die == true) 
			{
				Instantiate (Explosion,transform.position,transform.rotation);
				Destroy(gameObject);
			}	
		}

		void OnCollisionEnter()
		{
			Die = true;
		}

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere (transform.position , DistanceTillStopLooking);
			Debug.DrawLine (transform.position, Shooter.transform.position, Color.red);
			Debug.DrawLine (transform.position, TargetObject.transform.position, Color.red);
			Debug.DrawLine (TargetObject.transform.position, Shooter.transform.position, Color.blue);
		}
}
