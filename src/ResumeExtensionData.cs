// Resume data gathered on the current map (events, map objects, function points, broken barrels,
// particles) beyond the suspend save's own: cleared when a map script loads, written into the
// suspend data when it is saved.
public static class ResumeExtensionData
{
	static CSuspendData data = new CSuspendData();

	public static void InitResumeData()
	{
		data.InitResumeData();
	}

	public static void SetSaveData(CSuspendData sd)
	{
		sd.ResumeEventNo = data.ResumeEventNo;
		sd.ResumeEventUse = data.ResumeEventUse;
		sd.ResumeMapObj = data.ResumeMapObj;
		sd.ResumeFuncPoint = data.ResumeFuncPoint;
		sd.ResumeTaruDestroy = data.ResumeTaruDestroy;
		sd.ResumePttFname = data.ResumePttFname;
		sd.ResumePttInterruptCode = data.ResumePttInterruptCode;
	}
}
