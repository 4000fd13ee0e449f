/*
 * Computes two-finger pinch values from touchPoint[0] and touchPoint[1]. Each Update copies the
 * current result into oldData, then recomputes the vector between the touches, their midpoint,
 * distance and rotation. The caller must assign touchPoint, currentData and oldData, since nothing
 * here creates them.
 */
using UnityEngine;

public class PinchPointData
{
	public int  uniqueID;
	public Vector2 pos;
	public Vector2 delta;
}

public class PinchProcessData
{
	public float	distance;
	public Vector2	middlePoint;
	public Vector2	pinchVector;
	public float	rotation;
	
	public PinchProcessData()
	{
		middlePoint		= new Vector2( 0.0f, 0.0f );
		pinchVector		= new Vector2( 0.0f, 0.0f );
	}

	public void Reset()
	{
		distance		= 0.0f;
		middlePoint.Set( 0.0f, 0.0f );
		pinchVector.Set( 0.0f, 0.0f );
		rotation		= 0.0f;
	}

	public void CopyTo( PinchProcessData dat )
	{
		dat.distance = distance;
		dat.middlePoint.Set( middlePoint.x, middlePoint.y );
		dat.pinchVector.Set( pinchVector.x, pinchVector.y);
		dat.rotation = rotation;
	}
}

public class PinchProcess
{
	public PinchPointData[] touchPoint;
	public PinchProcessData currentData;
	public PinchProcessData oldData;

	public void Init()
	{
	}

	public void Update()
	{
		// The previous frame's data is kept so CalcRotation can compare against it;
		// CalcPinchVector must run before CalcRotation.
		currentData.CopyTo( oldData );
		currentData.Reset();

		CalcPinchVector();
		CalcMiddlePoint();
		CalcDistance();
		CalcRotation();
	}

	void CalcPinchVector()
	{
		currentData.pinchVector.Set(touchPoint[1].pos.x - touchPoint[0].pos.x, touchPoint[1].pos.y - touchPoint[0].pos.y );
	}

	void CalcMiddlePoint()
	{
		Vector2 middlePoint = currentData.middlePoint;

		// Midpoint of the two touches; for example, (0,0) and (4,2) give (2,1).
		middlePoint = touchPoint[0].pos + touchPoint[1].pos;
		middlePoint /= 2;
		currentData.middlePoint = middlePoint;
	}

	void CalcDistance()
	{
		currentData.distance = Vector2.Distance(touchPoint[0].pos, touchPoint[1].pos);
	}

	void CalcRotation()
	{
		// Vector2.Angle is unsigned (0 to 180 degrees), so the direction of the twist is not
		// recorded.
		currentData.rotation = Vector2.Angle(currentData.pinchVector, oldData.pinchVector );
	}

	void CalcMatrix()
	{
	}

}
