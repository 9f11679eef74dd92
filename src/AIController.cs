using UnityEngine;

public class AIController : CarController {
	private Transform WheelF;
	private Transform WheelB;
	private float i = 0;
	private int TempPos = 0;
	



	private int counter = 0;


	private GameObject _mainCar;


	
	public int MaxDistanse = 0;
	public int MinDistanse = 0;
	public int MaxSpeed = 0;
	public int NormSpeed = 0;
	public int MinSpeed = 0;

	private float _distance = 0;
	
	private bool _isSlow = false;
	private bool _isFast = false;

	private bool _ghostbool = false;
	
	int dir = 1;
	
	private float flipDistance = 4.0f;
	
	private float _distanseToChangeLayer = 25.0f;
	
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
			string[] ss = gameObject.name.Split('_');
			string replacer = ss[2] + "_" + ss[3];
			HealthSettings.MaxHealth = Managers.GameOps.GetCarParam(replacer, "health");
			TurboSettings.MaxTurbo = Managers.GameOps.GetCarParam(replacer, "turbo");
		MinSpeed = Managers.GameOps.GetCarParam(replacer, "speed", "min");
		NormSpeed = Managers.GameOps.GetCarParam(replacer, "speed", "norm");
		MaxSpeed = Managers.GameOps.GetCarParam(replacer, "speed", "max");

		}
		ModuleHealth.MaxValue = HealthSettings.MaxHealth;
		ModuleHealth.Value = ModuleHealth.MaxValue;
		
		WheelF = EngineSettings.Wheels[0].transform;
		WheelB = EngineSettings.Wheels[1].transform;

		
		ModuleTurbo.TurboSoundOn = false;
		
		EngineSettings.MaxSpeed = NormSpeed;
	
		ModuleTurbo.carSkiner = gameObject.GetComponent<CarSkinController>();


	}
	
	private bool turbool = true;
	
	public override void AILogic() {
		
		_distance = gameObject.transform.position.x - _mainCar.transform.position.x;
		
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

		
		
		if(_distance > _distanseToChangeLayer && !_ghostbool) {
			//If big diferent - we make it as a ghost
			_ghostbool = true;
			GhostLayerActivate(_ghostbool);
		}
		
		if(_distance < _distanseToChangeLayer && _ghostbool) {
			//If low diferent - we back to normalness :)
			_ghostbool = false;
			StartCoroutine("GhostOverWithDelay", 0.0f);	
		}

		
		
		
		if(TurboSettings.Turbo == TurboSettings.MaxTurbo && turbool == true){
			OnTurbo(true);
			turbool = false;
		}
		if(TurboSettings.Turbo < 1 && turbool == false){
			OnTurbo(false);
			turbool = true;
		}
		
		
		if(WheelB.position.x > WheelF.position.x) {
			OnRotate(-dir);
		} else if(TempPos!=(int)gameObject.transform.position.x) {
			OnRotate(0);
			
		}
		
		if (i>4) {
			i = 0;
		}
		
		if (i == 0) {		
			if (TempPos == (int)gameObject.transform.position.x){
			OnRotate(dir);
			counter++;
			}
			TempPos = (int)gameObject.transform.position.x;
		}
		
		i += Time.deltaTime;
		
		if (counter > 3){
			dir = -dir;
			counter = 0;
		}
		
		EchoSounds();
		
	}
	
	public void Flip(){
	  	OnRotate(-1);
		
	}
	
	public void EchoSounds() {
		RaycastHit rayHit;
		
		if (Physics.Raycast(transform.position, -Vector3.up, out rayHit)) {

			
			float Distance = rayHit.distance;

			if (Distance > flipDistance) {
				Flip();
			}
		}
	}
	
	public override void OnFlip(int direction) {
		
	}
	
	
	public override void OnDie() {
		ModuleTurbo.Enabled = ModuleEngine.Enabled = ModuleHealth.Enabled = ModuleTurbo.Enabled = false;

    
    	Instantiate(prefabExplore, transform.position, transform.rotation);

    	Utility.SetActiveChildren(gameObject, false);
    	gameObject.SetActive(false);
   	}
	
}
