/*
 * Records the player's run for ghost replay, on normal-type levels only. Start opens a temp file
 * and writes a header; once the race starts, each FixedUpdate appends a line of position and
 * angles. StopRecord closes the writer. SaveRecord then makes the temp file the kept record, or
 * DeleteTempRecord discards it. The writer holds the temp file open, so StopRecord is expected to
 * run before SaveRecord.
 */
using System;
using UnityEngine;
using System.IO;

[RequireComponent(typeof (CarController))]
public class CarShadowSaver : MonoBehaviour {

	private bool _isStarted;
	
	private string _fileTempPath;
	private string _filePath;
	private char _separator = ' ';
	
	private StreamWriter _sw;
	public Transform OneWheel;
	private bool _waitingForStart = true;
	
	
	
	
	
	private bool _isNormalLevel;
	public bool IsStarted {
		get {
			return _isStarted;
		}
		set {
			_isStarted = value;
		}
	}
	
	void Awake() {
		// On other level types the paths stay null and no writer is created, and Update never
		// starts recording.
		_isNormalLevel = Managers.Race.Level.TypeIsNormal;
		if(_isNormalLevel){
		_filePath = Utility.SavePath + Application.loadedLevelName + "_Shadow.txt";
		_fileTempPath = Utility.SavePath + Application.loadedLevelName + "_ShadowTemp.txt";
		}
	}
	
	void Start () {
		useGUILayout = false;
       if(_isNormalLevel){
		_sw = new StreamWriter(_fileTempPath);
		//Write Car Skin DATA
		_sw.WriteLine(String.Format("{0:F0}"+_separator+ "{1:F0}"+_separator+ "{2:F0}"+_separator+ "{3:F0}", Managers.Progress.ActiveCar, Managers.Progress.Car().Sticker, Managers.Progress.Car().Wheels, Managers.Progress.Car().Color_)); 
       }
	}
	
	void Update () {
		if(Managers.Race.LevelStarted && _waitingForStart && _isNormalLevel){
			StartRecord();
			_waitingForStart = false;
			}
	}
	
	void FixedUpdate () {
		if(IsStarted) {
			// For example, x 12.345 is written as "12.35", and a wheel angle of 100 gives 100 % 45
			// = 10, then 10 / 5 = 2, written as "2".
			_sw.WriteLine(String.Format("{0:F2}"+_separator+ "{1:F2}"+_separator+ "{2:F1}"+_separator+ "{3:F0}", transform.position.x, transform.position.y, transform.rotation.eulerAngles.z, OneWheel.rotation.eulerAngles.z % 45f / 5f));
			
		}
	}
	
	public void StartRecord() {
		IsStarted = true;	
	}
	
	public void StopRecord() {
		IsStarted = false;
		
		if(_sw != null) 
			_sw.Close();
		
	}
	
	public void SaveRecord() {
		
		if(!File.Exists(_fileTempPath)) return;
		// The existing record is deleted first because File.Move fails when the destination
		// already exists.
		if(File.Exists(_filePath)) {
			File.Delete(_filePath);
		}
		
		File.Move(_fileTempPath,_filePath);
		File.Delete(_fileTempPath);
		
	}
	
	public void DeleteTempRecord() {
		if(File.Exists(_fileTempPath)) {
			File.Delete(_fileTempPath);
		}
	}
	
	public bool IsFileTempExist {
		get {
			return File.Exists(_fileTempPath);		
		}
	}
	
	
	
	/// <summary>
	/// On quit, the writer is closed and the temp file removed, so an unfinished run is never kept.
	/// </summary>
	void OnApplicationQuit() {
		StopRecord();	
		DeleteTempRecord();
	}
}
