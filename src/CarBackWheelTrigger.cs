/*
 * Re-raises this object's trigger-enter, collision-enter and collision-stay callbacks as events;
 * only collision-enter passes the Collision along. Each raise checks for null because an event
 * with no subscribers is null.
 */
using UnityEngine;


public class CarBackWheelTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider) {
		if(TriggerEnterEvent != null) {
			TriggerEnterEvent();
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(CollisionEnterEvent != null) {
			CollisionEnterEvent(collision);
		}
	}
	
	void OnCollisionStay(Collision collision) {
		if(CollisionStayEvent != null) {
			CollisionStayEvent();
		}
	}
	
	
	public event ContactHandler TriggerEnterEvent;
	public event CollisionHandler CollisionEnterEvent;
	public event ContactHandler CollisionStayEvent;
	
	public delegate void ContactHandler();
    public delegate void CollisionHandler(Collision collision);
	
}
