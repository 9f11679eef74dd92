/*
 * Holds a serialized list of named upgrades for a car, each with a list of float values.
 * GetUpgrade returns the first entry whose Name matches exactly, or null when the list is null or
 * empty or nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof (CarController))]
public class CarSettings : MonoBehaviour {
	[System.Serializable]
	public class CarUpgradeData {
		public float Value;
		public CarUpgradeData(float value) {
			Value = value;
		}
	
	}
	
	[System.Serializable]
	public class CarUpgrade {
		public string Name;
		public List<CarUpgradeData> UpgradesData = new List<CarUpgradeData>();
		
	}
	
	public List<CarUpgrade> Upgrades = new List<CarUpgrade>();
	
	public  CarUpgrade GetUpgrade(string upgName) {
		if(Upgrades == null || Upgrades.Count == 0) {
			return null;
		}
		
		foreach(CarUpgrade upg in Upgrades) {
			if(upg.Name == upgName) {
				return upg;
			}
		}
		
		return null;
	}

	// Use this for initialization
	void Start () {
	
	}
	

}
