/*
 * Spins an object by multiplying its local rotation by angularVelocity every frame, so speed
 * depends on frame rate.
 */
using UnityEngine;

public class SkyRotator : MonoBehaviour {
	
	public Quaternion angularVelocity;
	
	void Update () {
		transform.localRotation *= angularVelocity;
	}
}
