using UnityEngine;

public static class CollisionCheck {
	
	// True when either collider of the contact has the tag.
	public static bool isCollides(string tag, ContactPoint contact) {
		return contact.thisCollider.tag == tag || contact.otherCollider.tag == tag;
	}
	
	// True when either collider of the contact is of the type, e.g. a WheelCollider.
	public static bool isCollides(System.Type type, ContactPoint contact) {
		return type.IsInstanceOfType(contact.thisCollider) || type.IsInstanceOfType(contact.otherCollider);
	}
}
