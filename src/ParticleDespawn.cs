using UnityEngine;

public class ParticleDespawn : MonoBehaviour {
	public float Durration;
	public float timer;
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		float durr = this.gameObject.GetComponent<ParticleSystem>().duration;
		Durration = durr;
		// Re-scheduled every frame; the first call's delay decides when it goes.
		Destroy(gameObject,Durration);

	}
}
