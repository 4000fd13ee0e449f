using System.Collections.Generic;

// Plays the motions of one part of a model: the motion sets it holds, the motion now playing and
// its frame, and the blend from the motion before.
public class CMotionControl : CppClass
{
	// the motion now playing and its frame
	public class MotionKeyInfo
	{
		public int			data_id;
		public MOTION_KEY	key;
		public float		frame;
	}

	// what the model is driven with: the motion now and, while blending, the one it changes to
	public class MotionInfo
	{
		public bool			change_motion;
		public MOTION_KEY	now_motion;
		public float		now_key;
		public MOTION_KEY	next_motion;
		public float		next_key;
		public float		change_alpha;
	}

	private List<CMotionData>	Data = new List<CMotionData>();

	private int			NowData;
	private MOTION_KEY	NowMotion;
	private float		NowFrame;
	private MTN			NowType;
	private bool		EndFlag;

	private MOTION_KEY	PrevMotion;		// blended from
	private float		PrevFrame;
	private float		ChangeAlpha;	// 1 : blend done
	private float		ChangeStep;
	private float		StepRate;

	public void InitMotionControl()
	{
		Data.Clear();
		NowData		= -1;
		NowMotion	= null;
		NowFrame	= 0f;
		NowType		= MTN.PLAY;
		EndFlag		= false;
		PrevMotion	= null;
		PrevFrame	= 0f;
		ChangeAlpha	= 1f;
		ChangeStep	= 0f;
		StepRate	= 1f;
	}

	public CMotionControl()
	{
		InitMotionControl();
	}

	// the motion set of data_id, made when there is none
	public CMotionData NewMotion(int data_id, mgCStack stack, DELETE_KEY del_key)
	{
		CMotionData data = SearchMotion(data_id);
		if (data != null) {
			return data;
		}
		data = new CMotionData();
		data.data_id = data_id;
		data.del_key = del_key;
		Data.Add(data);
		return data;
	}

	public CMotionData SearchMotion(int data_id)
	{
		foreach (CMotionData data in Data) {
			if (data.data_id == data_id) {
				return data;
			}
		}
		return null;
	}

	// the number of the motion called name, and the set it is in (-1 : none)
	public int SearchMotionName(string name, out int data_id)
	{
		foreach (CMotionData data in Data) {
			for (int i = 0; i < data.key_table.Length; i++) {
				if (data.key_table[i] != null && data.key_table[i].name == name) {
					data_id = data.data_id;
					return i;
				}
			}
		}
		data_id = -1;
		return -1;
	}

	public void SetMotion(int data_id, string name, MTN type)
	{
		CMotionData data = SearchMotion(data_id);
		if (data == null) {
			return;
		}
		for (int i = 0; i < data.key_table.Length; i++) {
			if (data.key_table[i] != null && data.key_table[i].name == name) {
				Play(data_id, data.key_table[i], type);
				return;
			}
		}
	}

	public void SetMotion(int data_id, int motion_id, MTN type)
	{
		CMotionData data = SearchMotion(data_id);
		if (data == null) {
			return;
		}
		MOTION_KEY key = data.GetMotionKey(motion_id);
		if (key != null) {
			Play(data_id, key, type);
		}
	}

	public void SetMotion(string name, MTN type)
	{
		int data_id;
		int no = SearchMotionName(name, out data_id);
		if (no >= 0) {
			Play(data_id, SearchMotion(data_id).GetMotionKey(no), type);
		}
	}

	// motion_id of the first set
	public void SetMotionID(int motion_id, MTN type)
	{
		if (Data.Count > 0) {
			SetMotion(Data[0].data_id, motion_id, type);
		}
	}

	private void Play(int data_id, MOTION_KEY key, MTN type)
	{
		// CONT goes on when the same motion is asked for again
		if ((type & MTN.CONT) != 0 && key == NowMotion && (type & MTN.RESTART) == 0) {
			NowType = type;
			return;
		}
		if (NowMotion != null && (type & MTN.NO_INT) == 0 && ChangeStep > 0f) {
			PrevMotion	= NowMotion;
			PrevFrame	= NowFrame;
			ChangeAlpha	= 0f;
		} else {
			PrevMotion	= null;
			ChangeAlpha	= 1f;
		}
		NowData		= data_id;
		NowMotion	= key;
		NowFrame	= key.start_key;
		NowType		= type;
		EndFlag		= false;
	}

	public void StepMotion(float step)
	{
		if (NowMotion == null) {
			return;
		}
		if (PrevMotion != null) {
			ChangeAlpha += ChangeStep * step;
			if (ChangeAlpha >= 1f) {
				ChangeAlpha	= 1f;
				PrevMotion	= null;
			}
		}
		if ((NowType & MTN.STOP) != 0) {
			return;
		}
		NowFrame += NowMotion.step * step * StepRate;
		if (NowFrame >= NowMotion.end_key) {
			EndFlag = true;
			if ((NowType & MTN.NO_LOOP) != 0) {
				NowFrame = NowMotion.end_key;
			} else {
				float len = NowMotion.end_key - NowMotion.start_key;
				NowFrame = (len > 0f) ? NowMotion.start_key + (NowFrame - NowMotion.end_key) % len : NowMotion.start_key;
			}
		}
	}

	public void ResetMotion()
	{
		if (NowMotion != null) {
			NowFrame = NowMotion.start_key;
		}
		EndFlag		= false;
		PrevMotion	= null;
		ChangeAlpha	= 1f;
	}

	public bool CheckMotionEnd()
	{
		return EndFlag;
	}

	public bool CheckMotionNot()
	{
		return NowMotion == null;
	}

	public MTN_ST GetNowMotionStatus()
	{
		if (NowMotion == null) {
			return MTN_ST.MTN_ST_NOT;
		}
		return EndFlag ? MTN_ST.MTN_ST_END : MTN_ST.MTN_ST_PLAY;
	}

	public bool GetNowMotion(out MotionKeyInfo info)
	{
		info = null;
		if (NowMotion == null) {
			return false;
		}
		info = new MotionKeyInfo();
		info.data_id	= NowData;
		info.key		= NowMotion;
		info.frame		= NowFrame;
		return true;
	}

	public void GetNowMotionInfo(out MotionInfo info)
	{
		info = new MotionInfo();
		if (PrevMotion != null) {
			// blending: from the motion before to the motion now
			info.change_motion	= true;
			info.now_motion		= PrevMotion;
			info.now_key		= PrevFrame;
			info.next_motion	= NowMotion;
			info.next_key		= NowFrame;
			info.change_alpha	= ChangeAlpha;
		} else {
			info.now_motion		= NowMotion;
			info.now_key		= NowFrame;
		}
	}

	// where the motion now is, 0 (start) to 1 (end)
	public float GetMotionRate()
	{
		if (NowMotion == null || NowMotion.end_key <= NowMotion.start_key) {
			return 0f;
		}
		return (NowFrame - NowMotion.start_key) / (NowMotion.end_key - NowMotion.start_key);
	}

	public void SetMotionRate(float rate)
	{
		if (NowMotion != null) {
			NowFrame = NowMotion.start_key + (NowMotion.end_key - NowMotion.start_key) * rate;
		}
	}

	public void SetChangeStep(float s)	{ ChangeStep = s; }
	public float GetChangeStep()		{ return ChangeStep; }
	public float GetStepRate()			{ return StepRate; }

	// the speed the motions play at; exchg also sets it as the blend speed
	public void ExchgStep(float s, int exchg)
	{
		StepRate = s;
		if (exchg != 0) {
			ChangeStep = s;
		}
	}

	public string GetMotionName(int motion_id)
	{
		if (Data.Count == 0) {
			return null;
		}
		return GetMotionName(Data[0].data_id, motion_id);
	}

	public string GetMotionName(int data_id, int motion_id)
	{
		CMotionData data = SearchMotion(data_id);
		if (data == null) {
			return null;
		}
		MOTION_KEY key = data.GetMotionKey(motion_id);
		return (key != null) ? key.name : null;
	}

	// deletes the sets loaded under del_key; the number deleted
	public int DeleteMotion(DELETE_KEY del_key)
	{
		return Delete(d => d.del_key.Equals(del_key));
	}

	public int DeleteMotionAtDataID(int data_id)
	{
		return Delete(d => d.data_id == data_id);
	}

	public int DeleteAllMotion()
	{
		return Delete(d => true);
	}

	private int Delete(System.Predicate<CMotionData> match)
	{
		foreach (CMotionData data in Data) {
			if (match(data) && data.data_id == NowData) {
				NowMotion	= null;
				PrevMotion	= null;
				NowData		= -1;
			}
		}
		return Data.RemoveAll(match);
	}

	public void CopyMotionData(CMotionControl dst, mgCStack stack)
	{
		foreach (CMotionData data in Data) {
			CMotionData d = dst.NewMotion(data.data_id, stack, data.del_key);
			d.key_table = data.key_table;
		}
	}
}
