/*
 * Groups screen size, frame rate, projection, lighting and texture state for drawing. Projection
 * changes are forwarded to the active camera of the main scene, and the last field of view is kept
 * in radians. Light info works as a one-level save and restore: PushLightInfo installs a new
 * record and returns the previous one, which is then passed to PopLightInfo.
 */
using UnityEngine;

public class mgCDrawManager : CppClass {

	private mgCTextureManager TexMan = new mgCTextureManager();

	public mgCDrawManager(){
	}

	public mgCDrawPrim BeginDrawPrim(){
		return new mgCDrawPrim();
	}
	public int GetScreenWidth(){
		return (int)ConstDef.GetScreenWidth();
	}
	public int GetScreenHeight(){
		return (int)ConstDef.GetScreenHeight();
	}
	private eFRAMERATE frameRate60;
	public void SetFrameRate60(eFRAMERATE fps60, bool wait = false){
		this.frameRate60 = fps60;
	}
	public eFRAMERATE GetFrameRate60(){
		return this.frameRate60;
	}
	public float GetPrevFrameRate(){
		return 1.0f;
	}
	private float fovRad;
	/// <summary>
	/// Radians to degrees, about 57.2958; for example, a field of view of π/3 reaches the camera
	/// manager as 60 degrees.
	/// </summary>
	static float rad2Deg = 360.0f / (2.0f * Mathf.PI);
	public void SetProjectionMatrix(float fov_rad, float zNear, float zFar){
		this.fovRad = fov_rad;
		CameraID cID = mloop.GetMainScene().GetActiveCameraID();
		App.cameraManager.SetProjection(cID, fov_rad * rad2Deg, zNear, zFar);
	}
	public void SetProjMatrixFov(float fov_rad){
		this.fovRad = fov_rad;
		CameraID cID = mloop.GetMainScene().GetActiveCameraID();
		App.cameraManager.SetProjection(cID, fov_rad * rad2Deg);
	}
	public float GetFovRad(){
		return this.fovRad;
	}
	public float GetFovDeg(){
		return this.fovRad * rad2Deg;
	}
	private mgLightInfo pLightInfo;
	public void SetLightInfo(mgLightInfo l){
		this.pLightInfo = l;
	}
	public mgLightInfo GetLightInfo(){
		return this.pLightInfo;
	}
	/// <summary>
	/// With copy true, the new record is first filled from the current one, so the pushed lighting
	/// starts out unchanged; a null argument changes nothing and returns null.
	/// </summary>
	public mgLightInfo PushLightInfo(ref mgLightInfo l, bool copy = true){
		if(l == null){ return null;}
		mgLightInfo old = this.GetLightInfo();
		if(copy){
			l.CopyFrom(old);
		}
		this.SetLightInfo(l);
		return old;
	}
	public void PopLightInfo(mgLightInfo old){
		if(old == null){ return; }
		this.SetLightInfo(old);
	}
	public void InitTextureManager(){
		this.TexMan.Reset();
	}
	public mgCTextureManager GetTextureManager(){
		return this.TexMan;
	}
	public float GetDistFromCamera(Vector3 pos){
		return Vector3.Distance(GetCameraPos(), pos);
	}
	public float GetSqrDistFromCamera(Vector3 pos){
		return Vector3.SqrMagnitude(this.GetCameraPos() - pos);
	}
	public Vector3 GetCameraPos(){
		dqCScene scene = mloop.GetMainScene();
		mgCCamera camera = scene.GetActiveCamera();
		return camera.GetPosition();
	}
	public void InitDrawManager(){
		this.pLightInfo = new mgLightInfo();
	}
}
