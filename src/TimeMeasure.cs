/// <summary>
/// Times two spans with Unity's realtime clock, using -1 to mark unset times: second keeps the span
/// from the first StartMeasure to the first EndMeasure and is then fixed, while lastSecond is
/// recomputed on every EndMeasure from the latest start. Example: start 1.0, end 3.0, start 5.0,
/// end 6.0 gives second 2 and lastSecond 1.
/// </summary>
public class TimeMeasure {
	private const float NOT_SET_TIME = -1f;
	private float startTime = TimeMeasure.NOT_SET_TIME;
	private float lastStartTime = TimeMeasure.NOT_SET_TIME;
	private float endTime = TimeMeasure.NOT_SET_TIME;
	private float lastEndTime = TimeMeasure.NOT_SET_TIME;
	private float startEnd;
	private float lastStartEnd;
	
	public float second{ get{ return this.startEnd;} }
	public float lastSecond{ get{ return this.lastStartEnd;} }
	
	public void StartMeasure(){
		if( this.startTime == TimeMeasure.NOT_SET_TIME ){
			this.startTime = UnityEngine.Time.realtimeSinceStartup;
		}
		
		this.lastStartTime = UnityEngine.Time.realtimeSinceStartup;
	}
	
	public void EndMeasure(){
		if( this.endTime == TimeMeasure.NOT_SET_TIME ){
			this.endTime = UnityEngine.Time.realtimeSinceStartup;
			this.startEnd = this.endTime - this.startTime;
		}
		
		this.lastEndTime = UnityEngine.Time.realtimeSinceStartup;
		this.lastStartEnd = this.lastEndTime - this.lastStartTime;
	}
}
