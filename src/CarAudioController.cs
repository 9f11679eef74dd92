/*
 * Plays car sounds through Managers.Audio: a random crash clip for contacts that are not wheels,
 * and an engine sequence from _enginePlayList. That list is used by index: 0 is a start clip, 1
 * loops after the start clip ends, and 2 plays when PlayEngine gets a state other than 0. Engine
 * calls do nothing unless the list holds at least three names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CarAudioController : MonoBehaviour {
	
	[SerializeField]
	private List<string> _crashPlayList;
	
	[SerializeField]
	private List<string> _enginePlayList;
	
	public float carSoundVolume = 1.0f;
	public string wheelsTag = "CarWheels";
		
	
	// Use this for initialization
	void Start () {
		StopEngine();
	}
	
	

	
	private void OnCollisionEnter(Collision collision) {
		//If we don't hit a wheel
		foreach(ContactPoint contact in collision.contacts) {
			// The first contact that is not a wheel plays one sound; break stops a collision with
			// several contacts from stacking sounds.
			if(!CollisionCheck.isCollides(wheelsTag, contact)) {
				ExecuteOnCollision();	
				break;
			}
		}
		
		
	}
	
	private void ExecuteOnCollision() {
		PlaySound();
	}
	
	private void PlaySound() {
		
		if(_crashPlayList == null || _crashPlayList.Count == 0) return;
		
		if(_crashPlayList.Count > 1) {
				// The integer overload of Random.Range excludes its maximum, so the index runs
				// from 0 to Count-1.
				int random = Random.Range(0, _crashPlayList.Count);
				Managers.Audio.Play(_crashPlayList[random], carSoundVolume, false);
			}
			else {
				Managers.Audio.Play(_crashPlayList[0], carSoundVolume, false);
		}
		
		
	
		
		
		
	}
	
	
	
	private bool Ready() {

		if(_enginePlayList == null || _enginePlayList.Count < 3 ) {
			return false;
		}
		
		return true;
	}
	
	IEnumerator EngineStart() {
		
		
		if(_enginePlayList == null || _enginePlayList.Count < 3 ) {
			yield break;
		}
		
		AudioSource ac = Managers.Audio.Play(_enginePlayList[0]);
		if(ac == null) {
			yield break;
		}
		
		float startLength = ac.clip.length;
		
		// Waits for the length of the start clip, then starts clip 1 looping, so the two clips
		// play back to back.
		yield return new WaitForSeconds(startLength);
		
		Managers.Audio.Play(_enginePlayList[1], 1.0f, true);
		
	}
	
	
	
	public void PlayEngine(int state) {
		
		if(!Ready()) return;
		
		// State 0 stops clip 2 and restarts the start-then-loop sequence; any other state stops
		// clips 0 and 1 and plays clip 2.
		if(state==0) {
			Managers.Audio.Stop(_enginePlayList[2]);
			StartCoroutine("EngineStart");
		}
		else {
			StopEngine();
			Managers.Audio.Play (_enginePlayList[2]);
		}
		
	}
	
	public void StopEngine() {
		
		if(!Ready()) return;
		
		
		
		
		// StopCoroutine by name only stops coroutines started by name, which is how PlayEngine
		// starts EngineStart.
		StopCoroutine("EngineStart");
		Managers.Audio.Stop(_enginePlayList[0]);
		Managers.Audio.Stop(_enginePlayList[1]);
		
		
	}
}
