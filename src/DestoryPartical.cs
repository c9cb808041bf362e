using UnityEngine;
using UnityEngine.Assertions;

public class DestoryPartical : MonoBehaviour {
	ParticleSystem particle;
	float timerCounter = 0;
	// Use this for initialization
	void Start () {
		particle = this.gameObject.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		timerCounter += Time.deltaTime;
		// Destroyed once stopped, or after 3.5 s if not looping; a looping system that keeps
		// playing is kept.
		if(particle.isStopped || (timerCounter > 3.5f && !particle.loop)){
			Destroy(this.gameObject);
		}
	}
}
