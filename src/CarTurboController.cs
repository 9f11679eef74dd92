/*
 * Manages a turbo meter kept between 0 and maxTurbo and shown on a slider. The meter refills by
 * TurboRestore each physics step while not in use, drains through UseTurbo, and gains a bonus from
 * hard wheel impacts. Every write goes through Set, which clamps the value and refreshes the
 * slider.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CarTurboController : MonoBehaviour {
	
	public bool 		isTurboUsed;
	
	[SerializeField]
	private float 		turbo;
	
	public UISlider 	turboSlider;
	
	[SerializeField]
	private float 		collisionForce;
	
	public float 		maxTurbo = 100;
	
	public float		TurboRestore = 0.1f;

	[SerializeField]
	private float 		minCollisionForce = 4.0f;
	
	public float Turbo {
		get {
			return turbo;
		}

		set {
			Set(value);
		}

	} 
	
	void Start () {
		Set(turbo);
	}
	void FixedUpdate(){
		
		if (!Application.isPlaying) {
			Set(turbo);
		}
		if(!isTurboUsed){
			// The refill is per fixed step, not per second; the default of 0.1 at a 0.02 s step
			// adds 5 per second.
			Turbo+=TurboRestore;
		}
	}
	
	private void Set(float input) {
		float value = Mathf.Clamp(input, 0, maxTurbo);
		turbo = value;
		UpdateSlider();
	}
	
	public void UseTurbo(float percent) {
		// isTurboUsed is set while the meter has turbo left, and is cleared only by a call made
		// once the meter is empty, which also lets refilling resume.
		if (turbo > 0) {
			Turbo-=percent;
			isTurboUsed = true;
		}
		else if(turbo <= 0) {
			Debug.Log("No turbo");
			Turbo = 0;
			isTurboUsed = false;
		}
	}
	
	private void UpdateSlider(){
		
		if(turboSlider) {
			turboSlider.sliderValue = turbo/maxTurbo;
		}
		else {
			Debug.LogError("TurboSlider is NULL");
		}
	}
	
	private void IncreaseTurbo(float percent) {
		
		Turbo += maxTurbo*0.01f*percent;
	}
	

	private void OnCollisionEnter(Collision collision) {
		if(collision.contacts.Length > 0) {
			ContactPoint contact = collision.contacts[0];
			// Unlike health damage, the gain needs a wheel-collider contact and turbo not in use.
			// Half the relative speed above 4 adds that many percent of max; for example, speed 10
			// adds 5%.
			if( CollisionCheck.isCollides(typeof(WheelCollider), contact) && !isTurboUsed) {
				collisionForce = collision.relativeVelocity.magnitude*0.5f;
				if(collisionForce > minCollisionForce) {
					IncreaseTurbo(collisionForce);
				}
			}
		}
		
	}
}
