/*
 * Drives a computer-controlled rival car through its physics steps. AILogic measures how far ahead
 * of or behind the player car it is, and switches the engine's speed cap between MinSpeed,
 * NormSpeed and MaxSpeed to keep it within a distance band. It also moves the car to a ghost layer
 * when far ahead, fires turbo when the meter is full, and counter-rotates when the back wheel
 * passes the front wheel. It adds a rotation nudge when it has not moved for a few seconds. Start
 * must run first to cache the wheels and the player car, and driving begins only when the race
 * start event calls StartAI.
 */
using UnityEngine;

public class AIController : CarController {
	private Transform WheelF;
	private Transform WheelB;
	/// <summary>
	/// Seconds since the last stuck sample; AILogic resets it to exactly 0 once it passes 4, which
	/// triggers the next sample.
	/// </summary>
	private float _stuckCheckTime = 0;
	private int _lastCheckedX = 0;
	



	/// <summary>
	/// Number of samples in which the integer x position had not changed; once it exceeds 3, the
	/// nudge direction is reversed.
	/// </summary>
	private int _stuckCount = 0;


	private GameObject _mainCar;


	
	public int MaxDistanse = 0;
	public int MinDistanse = 0;
	public int MaxSpeed = 0;
	public int NormSpeed = 0;
	public int MinSpeed = 0;

	/// <summary>
	/// Positive when this car has a greater x than the player car, negative when it is behind.
	/// </summary>
	private float _distance = 0;
	
	/// <summary>
	/// These two flags latch which speed cap is active, so that each cap is applied once per
	/// crossing instead of every frame.
	/// </summary>
	private bool _isSlow = false;
	private bool _isFast = false;

	private bool _isGhost = false;
	
	int _rotateDirection = 1;
	
	private float flipDistance = 4.0f;
	
	private float _distanceToChangeLayer = 25.0f;
	
	public void StartAI() {
		OnAccelerate (1.0f);
	}
	public void Finish() {
		OnAccelerate (0.0f);
	}
	void Start() {
		
		Managers.Race.EventGameStarted += StartAI;
		_mainCar = GameObject.FindGameObjectWithTag("Car");
		if(Managers.GameOps.isOn){
			// The object name must have at least four underscore-separated parts; the third and
			// fourth are joined as the parameter key, so "a_b_c_d" gives "c_d".
			string[] nameParts = gameObject.name.Split('_');
			string carName = nameParts[2] + "_" + nameParts[3];
			HealthSettings.MaxHealth = Managers.GameOps.GetCarParam(carName, "health");
			TurboSettings.MaxTurbo = Managers.GameOps.GetCarParam(carName, "turbo");
		MinSpeed = Managers.GameOps.GetCarParam(carName, "speed", "min");
		NormSpeed = Managers.GameOps.GetCarParam(carName, "speed", "norm");
		MaxSpeed = Managers.GameOps.GetCarParam(carName, "speed", "max");

		}
		ModuleHealth.MaxValue = HealthSettings.MaxHealth;
		ModuleHealth.Value = ModuleHealth.MaxValue;
		
		// Wheels[0] is used as the front wheel and Wheels[1] as the back wheel, and the flip test
		// in AILogic depends on this order.
		WheelF = EngineSettings.Wheels[0].transform;
		WheelB = EngineSettings.Wheels[1].transform;

		
		ModuleTurbo.TurboSoundOn = false;
		
		EngineSettings.MaxSpeed = NormSpeed;
	
		ModuleTurbo.carSkiner = gameObject.GetComponent<CarSkinController>();


	}
	
	/// <summary>
	/// Stops OnTurbo(true) from firing on every frame while the meter stays full; it is re-armed
	/// once turbo drops below 1.
	/// </summary>
	private bool _turboReady = true;
	
	public override void AILogic() {
		
		_distance = gameObject.transform.position.x - _mainCar.transform.position.x;
		
		// The caps use hysteresis. With MaxDistanse 10 and MinDistanse 5, being 12 ahead sets
		// MinSpeed until the lead falls under 5. Being 12 behind (-12 < -10) sets MaxSpeed until
		// the gap rises above -5.
		if (_distance > MaxDistanse && !_isSlow) {
			EngineSettings.MaxSpeed = MinSpeed;
			_isSlow = true;
		}
		
		if (_distance < MinDistanse && _isSlow) {
			EngineSettings.MaxSpeed = NormSpeed;
			_isSlow = false;
		}
		
		if(_distance < -MaxDistanse && !_isFast) {
			EngineSettings.MaxSpeed = MaxSpeed;
			_isFast = true;
		}
		
		if(_distance > -MinDistanse && _isFast) {
			EngineSettings.MaxSpeed = NormSpeed;
			_isFast = false;
		}

		
		
		// At exactly _distanceToChangeLayer neither branch runs, so the ghost state is unchanged.
		if(_distance > _distanceToChangeLayer && !_isGhost) {
			//If big diferent - we make it as a ghost
			_isGhost = true;
			GhostLayerActivate(_isGhost);
		}
		
		if(_distance < _distanceToChangeLayer && _isGhost) {
			//If low diferent - we back to normalness :)
			_isGhost = false;
			// Leaving ghost mode goes through a coroutine started by name with a delay argument of
			// 0, instead of calling GhostLayerActivate directly.
			StartCoroutine("GhostOverWithDelay", 0.0f);	
		}

		
		
		
		// This requires exact equality with the maximum; CarTurboController clamps the meter to
		// its maximum, which makes that value reachable.
		if(TurboSettings.Turbo == TurboSettings.MaxTurbo && _turboReady == true){
			OnTurbo(true);
			_turboReady = false;
		}
		if(TurboSettings.Turbo < 1 && _turboReady == false){
			OnTurbo(false);
			_turboReady = true;
		}
		
		
		// When the back wheel has a greater x than the front one, the car is rotated against
		// _rotateDirection. Otherwise, rotation input is cleared only if the integer x differs
		// from the last sample.
		if(WheelB.position.x > WheelF.position.x) {
			OnRotate(-_rotateDirection);
		} else if(_lastCheckedX!=(int)gameObject.transform.position.x) {
			OnRotate(0);
			
		}
		
		// Sampling happens on the first call and then every time the timer passes 4 seconds and
		// snaps back to 0. The float comparison with 0 works because the reset writes exactly 0.
		if (_stuckCheckTime>4) {
			_stuckCheckTime = 0;
		}
		
		if (_stuckCheckTime == 0) {		
			if (_lastCheckedX == (int)gameObject.transform.position.x){
			OnRotate(_rotateDirection);
			_stuckCount++;
			}
			_lastCheckedX = (int)gameObject.transform.position.x;
		}
		
		_stuckCheckTime += Time.deltaTime;
		
		// After four stuck samples in a row, the nudge direction flips, so the next attempt
		// rotates the other way.
		if (_stuckCount > 3){
			_rotateDirection = -_rotateDirection;
			_stuckCount = 0;
		}
		
		CheckGroundDistance();
		
	}
	
	public void Flip(){
	  	OnRotate(-1);
		
	}
	
	/// <summary>
	/// Casts straight down; if the car is more than flipDistance (4 units) above the hit surface,
	/// Flip is called. A ray that hits nothing does nothing.
	/// </summary>
	public void CheckGroundDistance() {
		RaycastHit rayHit;
		
		if (Physics.Raycast(transform.position, -Vector3.up, out rayHit)) {

			
			float Distance = rayHit.distance;

			if (Distance > flipDistance) {
				Flip();
			}
		}
	}
	
	/// <summary>
	/// Left empty, so flip input has no effect on the AI car.
	/// </summary>
	public override void OnFlip(int direction) {
		
	}
	
	
	/// <summary>
	/// Disables the turbo, engine and health modules, spawns prefabExplore at the car's pose, then
	/// deactivates the children and the car itself.
	/// </summary>
	public override void OnDie() {
		ModuleTurbo.Enabled = ModuleEngine.Enabled = ModuleHealth.Enabled = false;

    
    	Instantiate(prefabExplore, transform.position, transform.rotation);

    	Utility.SetActiveChildren(gameObject, false);
    	gameObject.SetActive(false);
   	}
	
}
