/*
 * Each LateUpdate places this object distance units ahead of complianceTarget along its forward
 * vector, plus offset, after the target has moved for the frame. Example: a target at the origin
 * facing +Z gives (0, 4, 8). With no target, the object stays where it is.
 */
using UnityEngine;

public class WeatherParticleSystem : MonoBehaviour {

    public Transform    complianceTarget;
    public float        distance = 8.0f;
    public Vector3      offset = new Vector3( 0.0f, 4.0f, 0.0f );
	
	void LateUpdate ()
    {
        if( complianceTarget != null ) {
            transform.position = complianceTarget.position + complianceTarget.forward * distance + offset;
        }
	}
}
