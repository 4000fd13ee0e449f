/// <summary>
/// Reads battle tuning tables from a byte stream; each nested struct reads its own fields in
/// declaration order through the shared BytePtr passed by ref, so one cursor advances across all of
/// them. Load follows the data layout: item rates, 4 HP ranges, 16 threat entries (a level plus 2
/// four-byte results each), step-out rates, 4×6 action-pattern bytes, 3×4 player/monster recovery
/// pairs, 5×5 target bytes, one skipped byte, then three 11-entry tables of param/rate pairs.
/// Reordering a step or resizing an array shifts every later read. Struct array elements are loaded
/// in place through their index.
/// </summary>
public class BATTLE_TABLE : CppClass {
	public ushort[] aItemRate = new ushort[8];
	public RECOVER_HP[] aRecoveryHP = new RECOVER_HP[4];
	public THREAT_RATE[] aThreatRate = new THREAT_RATE[16];
	public ushort[] aStepOutRate = new ushort[5];
	public byte[,] aActionPatternRate = new byte[4,6];
	public RECOVER_STAT_RATE[,] aRecoverStatRate = new RECOVER_STAT_RATE[3,4];
	public byte[,] aTargetPlayerRate = new byte[5,5];
	public LINE_GRAPH[] aStepOutLineGraph = new LINE_GRAPH[11];
	public LINE_GRAPH[] aKabauLineGraph = new LINE_GRAPH[11];
	public LINE_GRAPH[] aMitoreruLineGraph = new LINE_GRAPH[11];

	public void Load( ref BytePtr rawData ) {
		rawData.GetUInt16Array( aItemRate );
		for(int i = 0 ; i < aRecoveryHP.Length ; ++i ) {
			aRecoveryHP[i].Load( ref rawData );
		}
		for(int i = 0 ; i < aThreatRate.Length ; ++i ) {
			aThreatRate[i].Load( ref rawData );
		}
		rawData.GetUInt16Array( aStepOutRate );
		for ( int i = 0; i < 4; i++ ) {
			for ( int j = 0; j < 6; j++ ) {
				aActionPatternRate[i, j] = rawData.GetByte();
			}
		}
		for ( int i = 0; i < 3; i++ ) {
			for ( int j = 0; j < 4; j++ ) {
				aRecoverStatRate[i, j].Load( ref rawData );
			}
		}
		for ( int i = 0; i < 5; i++ ) {
			for ( int j = 0; j < 5; j++ ) {
				aTargetPlayerRate[i, j] = rawData.GetByte();
			}
		}
		// 恐らくパディング処理
		rawData.pos += 1;
		for(int i = 0 ; i < aStepOutLineGraph.Length ; ++i ) {
			aStepOutLineGraph[i].Load( ref rawData );
		}
		for(int i = 0 ; i < aKabauLineGraph.Length ; ++i ) {
			aKabauLineGraph[i].Load( ref rawData );
		}
		for(int i = 0 ; i < aMitoreruLineGraph.Length ; ++i ) {
			aMitoreruLineGraph[i].Load( ref rawData );
		}
	}

	public struct LINE_GRAPH {
		public ushort   param;
		public ushort   rate;

		public void Load( ref BytePtr rawData ) {
			param = rawData.GetUInt16();
			rate = rawData.GetUInt16();
		}
	} 
	
	public struct RECOVER_STAT_RATE {
		public byte player;  // player recoveryRate
		public byte monster;  // monster recoveryRate

		public void Load( ref BytePtr rawData ) {
			player = rawData.GetByte();
			monster = rawData.GetByte();
		}
	}
	
	public struct THREAT_RATE {
		public ushort level;
		public THREAT_RATE_RESULT[] result;
		
		public void Load( ref BytePtr rawData ) {
			level = rawData.GetUInt16();
			result = new THREAT_RATE_RESULT[ 2 ];
			for(int i = 0 ; i < result.Length ; ++i ) {
				result[i].Load( ref rawData );
			}
		}
	}
	
	public struct THREAT_RATE_RESULT {
		public byte runaway;  // runawayRate
		public byte surprised;  // surprisedRate
		public byte attack;  // attackRate
		public byte no_reaction;  // no_reactionRate

		public void Load( ref BytePtr rawData ) {
			runaway = rawData.GetByte();
			surprised = rawData.GetByte();
			attack = rawData.GetByte();
			no_reaction = rawData.GetByte();
		}
	}
	
	public struct RECOVER_HP {
		public ushort min;  // minHP
		public ushort max;  // maxHP
		
		public void Load( ref BytePtr rawData ) {
			min = rawData.GetUInt16();
			max = rawData.GetUInt16();
		}
	}
}
