/// <summary>
/// Pairs a character data count with a single CCharacter2 reference.
/// </summary>
public class CVillagerBuildDataMan : CppClass {
    public int chara_data_num;

    public CCharacter2 chara_data;
}
