using System.Collections;
using UnityEngine;

/// <summary>
/// Runs one race: the countdown, the start, and the end by the finish line or by the player's death.
/// </summary>
public class RaceManager : MonoBehaviour {
	
	[System.Serializable]
	public class LevelInfo {
		public int Pack;
		public int Number;
		public bool TypeIsNormal = true;
	}
	
	public LevelInfo Level = new LevelInfo();
	public Transform Finish;
	public UILabel CountdownLabel;
	public int Countdown = 3;
	public CarShadowController Ghost;
	
	public bool LevelStarted;
	public event System.Action EventGameStarted;
	
	private bool _isEnded;
	private GameObject _car;
	
	void Awake() {
		// The scene's name is "pack_level", as "1_01".
		string[] name = Application.loadedLevelName.Split('_');
		Level.Pack = int.Parse(name[0]);
		Level.Number = int.Parse(name[1]);
	}
	
	IEnumerator Start() {
		_car = GameObject.FindGameObjectWithTag("Car");
		for(int i = Countdown; i > 0; i--) {
			CountdownLabel.text = i.ToString();
			yield return new WaitForSeconds(1.0f);
		}
		CountdownLabel.text = string.Empty;
		
		LevelStarted = true;
		if(EventGameStarted != null) {
			EventGameStarted();
		}
		foreach(CarAudioController carAudio in FindObjectsOfType(typeof(CarAudioController))) {
			carAudio.PlayEngine(0);
		}
	}
	
	void Update() {
		if(LevelStarted && _car.transform.position.x >= Finish.position.x) {
			EndLevel(true);
		}
	}
	
	public void EndLevel(bool win) {
		if(_isEnded) return;
		_isEnded = true;
		LevelStarted = false;
		
		foreach(CarAudioController carAudio in FindObjectsOfType(typeof(CarAudioController))) {
			carAudio.PlayEngine(1);
		}
		foreach(AIController ai in FindObjectsOfType(typeof(AIController))) {
			ai.Finish();
		}
		
		// The old ghost stops reading and lets go of its file before this run's record replaces it.
		if(Ghost != null) {
			Ghost.CloseFile();
			Utility.SetActive(Ghost.gameObject, false);
		}
		// The ghost of this run is kept only when it was won.
		CarShadowSaver saver = _car.GetComponent<CarShadowSaver>();
		saver.StopRecord();
		if(win) {
			saver.SaveRecord();
			
			CarHealthController health = _car.GetComponent<CarHealthController>();
			float left = health.Health / health.maxHeath;
			int stars = left > 2f / 3f ? 3 : (left > 1f / 3f ? 2 : 1);
			Managers.Progress.WinLevel(Level.Pack, Level.Number, stars);
			Managers.Achievements.AddRace();
			Managers.Achievements.AddStars(Managers.Progress.GetAllPackStars);
		}
		else {
			saver.DeleteTempRecord();
		}
		// The race's counters (races, stars, flips) are kept for the next start.
		Managers.Achievements.SaveAchiProgress();
	}
}
