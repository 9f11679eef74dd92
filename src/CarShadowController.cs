/*
 * Replays a recorded run as a ghost car from the per-level file that CarShadowSaver writes. Awake
 * destroys the object when no file exists, and Start opens the file and skips its header. From the
 * first physics step after the race starts, each FixedUpdate consumes one line, applying position,
 * z rotation and wheel angle. The object deactivates when the lines run out.
 */
using UnityEngine;
using System;
using System.IO;

public class CarShadowController : MonoBehaviour {
	
	private string _filePath;
	private string _lineReaded;
	private string[] _arraySplited;
	private StreamReader _sr;
public Transform[] Wheels;	
	private char _separator = ' ';
	private bool _isPlaying = false;
	
	
	void Awake() {
		_filePath = Utility.SavePath + Application.loadedLevelName + "_Shadow.txt";
		
		if(!File.Exists(_filePath))
		{
			Destroy(gameObject);
			return;
		}
		
		
		
	}
	
	void Start () {
		
		if(!File.Exists(_filePath)) return;
		
		_sr = new StreamReader(_filePath);
		
		//Read Car Skin DATA
		_sr.ReadLine();
	}
	
	void Update () {
	
		if(Managers.Race.LevelStarted && !_isPlaying){
			_isPlaying = true;
			}
	}
	
	void FixedUpdate () {
		// One line is read per fixed step while the game is not paused, matching the saver, which
		// writes one line per FixedUpdate.
		if(Time.timeScale!=0 && _isPlaying){
		
		
		 _lineReaded = _sr.ReadLine();
		if(_lineReaded == null) 
		{
			Utility.SetActive(gameObject, false);
			return;
		}
		 _arraySplited = _lineReaded.Split(_separator);
				
		
		
		// The fields are x, y, body z angle and wheel step. The ghost keeps its own z position.
		transform.position = new Vector3(float.Parse(_arraySplited[0]), float.Parse(_arraySplited[1]), transform.position.z);
		transform.rotation = Quaternion.Euler(0,0,float.Parse(_arraySplited[2]));
		
		foreach (Transform trans in Wheels){
		// Step times 5 gives degrees. The saver writes the wheel angle modulo 45 divided by 5 and
		// rounded, so steps run from 0 to 9, which maps to 0 to 45 degrees.
		trans.rotation = Quaternion.Euler(0,0,Byte.Parse(_arraySplited[3])*5);
		}
		}
	}
	
	public void CloseFile() {
		_sr.Close();
	}
	
	
	void OnApplicationQuit() {
		_sr.Close();
	}
}
