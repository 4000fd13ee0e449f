// What CreateVisCommand is told about the action: the reserved (pre-decided) result.
public class CREATE_VIS_INFO
{
	public dq_dat_def.RESERVED_RESULT_E	reserved_result;
}
