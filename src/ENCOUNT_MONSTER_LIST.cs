/// <summary>
/// Lists up to four monster groups for an encounter, with a group count, a first-attack setting and
/// its rate. Memcpy copies the count, the groups' values and the first-attack fields from another
/// list, and leaves tileNo unchanged. Init zeroes every group and sets first attack to NG.
/// </summary>
public class ENCOUNT_MONSTER_LIST : CppClass, IMemcpy<ENCOUNT_MONSTER_LIST> {
	public int groupCount;
	public Monster[] info = new Monster[4];
	public FIRST_ATTACK first_atk;
	public int first_atk_rate;
	public int tileNo;

	public struct Monster {
		public int monsterID;
		public int monsterCount;
		public void Init() {
			monsterID = 0;
			monsterCount = 0;
		}
	}

	public void Memcpy(ENCOUNT_MONSTER_LIST src) {
		this.groupCount = src.groupCount;
		src.info.CopyTo(info,0);
		this.first_atk = src.first_atk;
		this.first_atk_rate = src.first_atk_rate;
	}

	public ENCOUNT_MONSTER_LIST() {
		Init();
	}
	
	public void Init() {
		groupCount = 0;
		first_atk = FIRST_ATTACK.NG;
		for (int i = 0; i < this.info.Length; i++) {
			info[i].Init();
		}
	}
}
