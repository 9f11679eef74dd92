/*
 * Drives a car through its CarEngineController and counts the car's full turns for the flip
 * achievements. The same class also handles turbo charge, damage from collisions and ghost mode.
 * FixedUpdate applies the most recent input from OnAccelerate, OnRotate and OnTurbo: it spends or
 * refills turbo, then counts turns. Subclasses plug in through AILogic, OnFlip and OnDie.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives a car through its CarEngineController: the player's car, and the AI cars through
/// AIController. Counts the car's full turns and keeps its health and turbo modules.
/// </summary>
[RequireComponent(typeof(CarEngineController))]
public class CarController : MonoBehaviour {
	
	[System.Serializable]
	public class CarHealthSettings {
		public float MaxHealth = 100f;
	}
	
	[System.Serializable]
	public class CarTurboSettings {
		public float MaxTurbo = 100f;
		public float Turbo = 100f;
		public float Spend = 1f;
		public float Restore = 0.1f;
		public float Boost = 2f;
	}
	
	[System.Serializable]
	public class Module {
		public bool Enabled = true;
	}
	
	[System.Serializable]
	public class HealthModule : Module {
		public float MaxValue = 100f;
		public float Value = 100f;
	}
	
	[System.Serializable]
	public class TurboModule : Module {
		public bool TurboSoundOn = true;
		public CarSkinController carSkiner;
	}
	
	public CarHealthSettings HealthSettings = new CarHealthSettings();
	public CarTurboSettings TurboSettings = new CarTurboSettings();
	
	public HealthModule ModuleHealth = new HealthModule();
	public TurboModule ModuleTurbo = new TurboModule();
	public Module ModuleEngine = new Module();
	
	public GameObject prefabExplore;
	public CarBackWheelTrigger BackWheel;
	public string wheelsTag = "CarWheels";
	public float MinCollisionForce = 2.0f;
	public string turboSound = "turbo";
	public int ghostLayer = 8;
	
	private CarEngineController _engine;
	private float _accel;
	private float _rotate;
	private bool _turbo;
	private int _layer;
	private float _lastAngle;
	private float _turnAngle;
	private int _turnsInAir;
	
	public CarEngineController EngineSettings {
		get {
			if(_engine == null) _engine = GetComponent<CarEngineController>();
			return _engine;
		}
	}
	
	void Awake() {
		_layer = gameObject.layer;
		_lastAngle = transform.rotation.eulerAngles.z;
		if(BackWheel != null) {
			// A back wheel landing ends a jump; the car subscribes here in Awake, so BackWheel
			// must already be set when Awake runs.
			BackWheel.CollisionEnterEvent += OnBackWheelLanded;
		}
	}
	
	public void OnAccelerate(float accel) {
		_accel = accel;
	}
	
	public void OnRotate(float angle) {
		_rotate = angle;
	}
	
	public void OnTurbo(bool turbo) {
		_turbo = turbo;
		if(turbo && ModuleTurbo.TurboSoundOn) {
			Managers.Audio.Play(turboSound);
		}
	}
	
	void FixedUpdate() {
		AILogic();
		
		// Turbo works only while it is requested, enabled and still charged; with the default
		// values it doubles the acceleration.
		bool turbo = _turbo && ModuleTurbo.Enabled && TurboSettings.Turbo > 0;
		if(ModuleEngine.Enabled) {
			EngineSettings.Accelerate(_accel * (turbo ? TurboSettings.Boost : 1f));
			EngineSettings.Rotate(_rotate);
		}
		if(turbo) {
			// Turbo is spent at 1 per step and refilled at 0.1, so a full tank of 100 empties in
			// 100 steps and takes 1000 steps to refill. While turbo is held with an empty tank,
			// the charge neither drops nor refills.
			TurboSettings.Turbo = Mathf.Max(TurboSettings.Turbo - TurboSettings.Spend, 0f);
		}
		else if(!_turbo) {
			TurboSettings.Turbo = Mathf.Min(TurboSettings.Turbo + TurboSettings.Restore, TurboSettings.MaxTurbo);
		}
		
		CountTurns();
	}
	
	public virtual void AILogic() {
	}
	
	// Adds up the car's rotation; each 360 degrees one way is a full turn.
	private void CountTurns() {
		float angle = transform.rotation.eulerAngles.z;
		// The change in angle is wrapped into the range -180 to 180. Going from 350 to 10 degrees
		// gives (10 - 350 + 540) % 360 - 180 = 20; going from 10 to 350 gives -20.
		_turnAngle += (angle - _lastAngle + 540f) % 360f - 180f;
		_lastAngle = angle;
		if(Mathf.Abs(_turnAngle) >= 360f) {
			int direction = _turnAngle > 0 ? 1 : -1;
			_turnAngle -= direction * 360f;
			OnFlip(direction);
		}
	}
	
	public virtual void OnFlip(int direction) {
		_turnsInAir++;
		Managers.Achievements.AddFlip();
	}
	
	// The back wheel touching down ends the jump: its turns count for the flips in the air.
	private void OnBackWheelLanded(Collision collision) {
		// OnFlip has already counted each turn on its own; landing reports the turns of the whole
		// jump in one more call.
		if(_turnsInAir > 0) {
			Managers.Achievements.AddFlip(_turnsInAir);
		}
		_turnsInAir = 0;
	}
	
	private void OnCollisionEnter(Collision collision) {
		if(!ModuleHealth.Enabled || collision.contacts.Length <= 0) return;
		// A contact in which either collider carries the wheel tag never causes damage.
		if(CollisionCheck.isCollides(wheelsTag, collision.contacts[0])) return;
		
		float collisionForce = collision.relativeVelocity.magnitude * 0.5f;
		if(collisionForce > MinCollisionForce) {
			// A relative speed of 10 gives a force of 5, which is 5% of MaxValue: 5 health. Health
			// stops at 0, and each later hit above the threshold calls OnDie again.
			ModuleHealth.Value = Mathf.Max(ModuleHealth.Value - ModuleHealth.MaxValue * 0.01f * collisionForce, 0f);
			if(ModuleHealth.Value <= 0) {
				OnDie();
			}
		}
	}
	
	public virtual void OnDie() {
	}
	
	public void GhostLayerActivate(bool ghost) {
		// Ghost mode moves the whole hierarchy to ghostLayer; leaving it restores the layer that
		// Awake recorded.
		SetLayer(transform, ghost ? ghostLayer : _layer);
	}
	
	private void SetLayer(Transform target, int layer) {
		target.gameObject.layer = layer;
		foreach(Transform child in target) {
			SetLayer(child, layer);
		}
	}
	
	IEnumerator GhostOverWithDelay(float delay) {
		// When run as a coroutine, this waits the delay and then ends ghost mode.
		yield return new WaitForSeconds(delay);
		GhostLayerActivate(false);
	}
}
