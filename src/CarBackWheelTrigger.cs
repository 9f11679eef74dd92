using UnityEngine;


public class CarBackWheelTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider) {
		if(TriggerEnterEvent != null) {
			TriggerEnterEvent();
		}
	}
	
	void OnCollisionEnter(Collision collider) {
		if(CollisionEnterEvent != null) {
			CollisionEnterEvent(collider);
		}
	}
	
	void OnCollisionStay(Collision collider) {
		if(CollisionStayEvent != null) {
			CollisionStayEvent();
		}
	}
	
	
	public event MyDelegate TriggerEnterEvent;
	public event MyDelegateP CollisionEnterEvent;
	public event MyDelegate CollisionStayEvent;
	
	public delegate void MyDelegate();
    public delegate void MyDelegateP(Collision collider);
	
}
