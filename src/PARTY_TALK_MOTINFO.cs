/// <summary>
/// Per-member talk motion state: current motion id, idle counter and previous motion.
/// </summary>
public class PARTY_TALK_MOTINFO {
    public short mot_id;

    public short idle_cnt;

    public short old_mot;
}
