using UnityEngine;

public class ParticleDespawn : MonoBehaviour {
	public float Durration;
	public float timer;
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		Durration = GetComponent<ParticleSystem>().duration;
		// Re-scheduled every frame; the first call's delay decides when it goes.
		Destroy(gameObject,Durration);

	}
}
