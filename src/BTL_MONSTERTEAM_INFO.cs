/// <summary>
/// Battle-time record of a monster team: IDs, unit and pc counts, caption, turn values, size, and
/// slot arrays for monsters and pc entries.
/// </summary>
public class BTL_MONSTERTEAM_INFO : CppClass
{
    public int team_id;
    public int unit_num;
    public string team_caption;
    public int rest_turn;
    public int allowed_turn;
    public float team_width;
    public float team_height;
    public int pc_num;
    public bool player_deleted;
    public int[] unique_id;
    public int[] scene_id;
    public int[] scene_id_blur;
    public mgCStack[] monster_stack;
    public int[] combi_bonus;
    public BTL_CHARA_INFO[] pc_inf;
    public int[] pc_scene_id;
    public MONSTER_TEAM_INFO_EX[] ext_inf;
    public user_monsteam.MONSTER_TEAM_MEMBER_INFO[] mem_inf;

    /// <summary>
    /// All per-monster arrays (unique and scene IDs, stacks, ext_inf, mem_inf) get three slots and
    /// both pc arrays get four, so one index stays valid across its group. combi_bonus has six
    /// slots.
    /// </summary>
    public BTL_MONSTERTEAM_INFO()
    {
        this.unique_id = new int[3];
        this.scene_id = new int[3];
        this.scene_id_blur = new int[3];
        this.monster_stack = mg_memory.NEW_TABLE<mgCStack>((mgCStack)null, 3);
        this.combi_bonus = new int[6];
        this.pc_inf = mg_memory.NEW_TABLE<BTL_CHARA_INFO>((BTL_CHARA_INFO)null, 4);
        this.pc_scene_id = new int[4];
        this.ext_inf = mg_memory.NEW_TABLE<MONSTER_TEAM_INFO_EX>((MONSTER_TEAM_INFO_EX)null, 3);
        this.mem_inf = mg_memory.NEW_TABLE<user_monsteam.MONSTER_TEAM_MEMBER_INFO>((user_monsteam.MONSTER_TEAM_MEMBER_INFO)null, 3);
    }
}
