// (Named .class.cs: dq_action_effect.cs differs only in case.) An action effect read from actinfo: its id and the compiled judgment, success, failure, added action and actor effect scripts.
public class dq_Action_Effect : CppClass
{
	public int		ID;
	public BytePtr	bin_judgment;
	public BytePtr	bin_success;
	public BytePtr	bin_failure;
	public BytePtr	bin_add_action;
	public BytePtr	bin_actor_effect;
}
