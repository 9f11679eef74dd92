/*
 * Moves a car with physics. Accelerate applies torque around local z to each wheel rigidbody,
 * Rotate applies impulse torque to the body, and Jump gives an upward impulse. FixedUpdate keeps
 * the body's angular velocity cap and center of mass in line with the serialized settings, and
 * records Speed for other code to read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class CarEngineController : MonoBehaviour {
	
	[SerializeField]
	private List<Rigidbody> _wheelsBodies;

	[SerializeField]
	private float _maxAcceleration;
	
	[SerializeField]
	private float _maxSpeed;
	
	[SerializeField]
	private float _maxBreak;
	
	[SerializeField]
	private float _speed;
	
	[SerializeField]	
	private Transform _centerOfMass;
	
	
	[SerializeField]
	private bool _useCenterOfMass;
	
	public bool canJump;
	
	[SerializeField]
	private float _maxAngularVelocity = 4.0f;
	
	
	public List<Rigidbody> Wheels {
		get {
			return _wheelsBodies;
		}
	}
	
	public float MaxAccel {
		get {
			return _maxAcceleration;
		}
		
		set {
			 _maxAcceleration = value;
		}
		
	}
	
	public float MaxSpeed {
		get {
			return _maxSpeed;
		}
		
		// Also writes the value to each wheel's maxAngularVelocity, so this cap limits wheel spin
		// in radians per second rather than the km/h value in Speed.
		set {
			_maxSpeed = value;
			
			foreach(var item in _wheelsBodies) {
				item.maxAngularVelocity = _maxSpeed;
			}
		}
		
	}
	
	
	
	public float MaxBreak {
		get {
			return _maxBreak;
		}
		
		set {
			_maxBreak = value;
		}
		
	}
	
	
	public float Speed {
		get {
			return _speed;
			
		}
		
		set {
			_speed = value; 
			
		}
		
	}
	
	
	
	void UpdateCenterOfMass() {
		
		if(_centerOfMass == null) return;
		
		// Assigned only when enabled and changed. localPosition matches the rigidbody's local
		// space only when the marker transform is a direct child of the car.
		if(rigidbody.centerOfMass != _centerOfMass.localPosition && _useCenterOfMass)
			rigidbody.centerOfMass = _centerOfMass.localPosition;
		
	}
	
	
	void FixedUpdate() {
		
		if(rigidbody.maxAngularVelocity != _maxAngularVelocity) {
			rigidbody.maxAngularVelocity = _maxAngularVelocity;
		}
		
		UpdateCenterOfMass();
		
		//getting current speed
		Speed = rigidbody.velocity.magnitude * 3.6f;
	}
	
	public virtual void Accelerate(float accel) {
		
		if(_wheelsBodies.Count == 0) {
			Debug.LogError("No Wheels? No move!");
			return;
		}
		
		// Dead zone: an input such as 0.05 applies no torque.
		if(Math.Abs(accel) < 0.09){
			return;
		}
		
		
		foreach(Rigidbody item in _wheelsBodies) {
			// The torque sign is inverted, so a positive accel gives negative z torque scaled by
			// _maxAcceleration, the same for every wheel.
			item.AddRelativeTorque(new Vector3(0f, 0f, -accel*_maxAcceleration), ForceMode.Force);
		}
		
		
	} 
	
	public virtual void Rotate(float angle) {
		
		if(rigidbody == null) {
			Debug.LogError("I need a body!!! p.s. Your car");
			return;
		}
		
		rigidbody.AddTorque(new Vector3(0f, 0f, angle), ForceMode.Impulse);
	}
	
	public virtual void Jump(float jumpStrength) {
		// Scaling by mass makes the velocity change equal to jumpStrength whatever the car weighs.
		rigidbody.AddForce(Vector3.up * jumpStrength * rigidbody.mass, ForceMode.Impulse);
	}
	
	
	
	
}
