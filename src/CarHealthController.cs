/*
 * Tracks the player car's health. Collisions with contacts other than the wheels lower it, and
 * every write goes through Set, which clamps and floors the value, moves the UI slider and may
 * swap damage skins. Reaching zero ends the level as a loss. In the editor, Update reapplies the
 * serialized value so the slider follows inspector edits.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CarHealthController : MonoBehaviour {
	
	public UISlider 			HealthBar;
	public bool 				IsSkinChange;
	public float 				collisionForce;
	public float				maxHeath = 100f;
	public float				health = 100f; 
	public float 				MinCollisionForce = 2.0f;
	private bool				_isAlive = true;
	
	
	public float Health {
		get {
			return health;
		}
		
		set {
			Set(value);
		}
		
	} 
	
	private void Set(float input) {
		// The result stays in [0, maxHeath] and drops any fraction; for example, 57.8 becomes 57
		// and -5 becomes 0.
		float value = Mathf.Floor(Mathf.Clamp(input, 0, maxHeath));
		health = value;
		
		if(HealthBar) {
			HealthBar.sliderValue = health/maxHeath;
		}
		else {
			Debug.LogError("HealthSlider is NULL");	
		}
		SkinUpdate();
	}
	
	void OnDie() {
		_isAlive = false;
		
		if(!_isAlive) {
			Managers.Race.EndLevel(false);
		}
		
		
	}

	void Start () {
		
		Health = maxHeath;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!Application.isPlaying) {
			Set(health);
			return;
		}
		
		
	}
	
	void SkinUpdate() {
		if(!IsSkinChange)
			return;
		
		// With maxHeath 100, health from 31 to 60 shows GlassCrash, 30 or less shows FullCrash,
		// and above 60 shows None. Each branch only calls setDamageSkin when the skin differs.
		if(Mathf.Round(health) <= maxHeath * 0.6f && Mathf.Round(health) > maxHeath * 0.3f )
		{			
		if(gameObject.GetComponent<CarSkinController>().damageSkin != DamageSkinType.GlassCrash) {
			gameObject.GetComponent<CarSkinController>().setDamageSkin(DamageSkinType.GlassCrash);
		}
	}		
		else if(Mathf.Round(health) <= maxHeath * 0.3f ) 		{	
			if(gameObject.GetComponent<CarSkinController>().damageSkin != DamageSkinType.FullCrash) {	
				gameObject.GetComponent<CarSkinController>().setDamageSkin(DamageSkinType.FullCrash);
		
			}
		}
		else if(Mathf.Round(health) > maxHeath * 0.6f && gameObject.GetComponent<CarSkinController>().damageSkin != DamageSkinType.None )
		{
		
			gameObject.GetComponent<CarSkinController>().setDamageSkin(DamageSkinType.None);

		}
		
	}
	
	
	public void DecreaseHealth(float percent) {	
		if(Health > 0) {
			// The percent is of the maximum; with maxHeath 100, percent 5 removes 5 points.
			Health -= maxHeath*0.01f*percent;
		}
		// _isAlive makes OnDie run only once, even if more hits arrive at zero health.
		if(Health <= 0 && _isAlive){
			OnDie();
		}		
	}	
	
	public void IncreaseHealth(float percent) {	
		
		Health += maxHeath*0.01f*percent;
	
	}
	
	private void OnCollisionEnter(Collision collision) {
		if(collision.contacts.Length <= 0) return;
		ContactPoint contact = collision.contacts[0];
		
		//If wheel doesnt hitted
		
		if(!CollisionCheck.isCollides("CarWheels", contact)) {
			// Half the relative speed serves both as the threshold check and as the damage
			// percent; for example, speed 10 gives 5, which is above 2, so 5% of max is removed.
			collisionForce = collision.relativeVelocity.magnitude*0.5f;
			if(collisionForce > MinCollisionForce) {
				DecreaseHealth(collisionForce);			
			}
		}
	}
}
