// One step of the camera sequence of an event (the table CSceneCmrSeq works on).
public class SEN_CMR_SEQ
{
}
