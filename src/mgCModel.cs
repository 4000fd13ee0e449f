using UnityEngine;

// Base of the models: position, rotation and scale, and the frame the model hangs on.
public class mgCModel : CppClass
{
	// where the model is placed
	public class POSITION
	{
		public Vector3	Pos;
		public Vector3	Rot;
		public Vector3	Scale = Vector3.one;
	}

	public POSITION		Pos = new POSITION();
	protected mgCFrame	RefFrame;

	public mgCFrame GetRefFrame()
	{
		return RefFrame;
	}

	public void InitModel()
	{
		Pos			= new POSITION();
		RefFrame	= null;
	}

	// copies the placement into obj
	public void Copy(mgCModel obj, mgCStack stack = null)
	{
		obj.Pos.Pos		= Pos.Pos;
		obj.Pos.Rot		= Pos.Rot;
		obj.Pos.Scale	= Pos.Scale;
		obj.RefFrame	= RefFrame;
	}
}
