// Game parameters of the sound library, read once the sound manager has started: the platform's volume mix
// (snd2/volume.txt) and the system SEs' port, its bank and the bank's SE table (snd2/sy/se_info.txt); with the sound plug-in,
// the bank's pack (snd2/sy/SY_000.snd, its SEs named SY_000_nnn) is loaded resident: set in the resident SE banks for the run.
public static class prog_libparam
{
	public static void InitPs2GameParam()
	{
		FileBytePtr read = (FileBytePtr)BytePtr.Null;
		dq_sound.volumeSetting.LoadTxt(@file.LoadFile2("snd2/volume.txt", ref read) ? (BytePtr)read : new BytePtr(new byte[0]));

		snd_mngr.sndInitPort(dq_sound.SYSTEM_PORT);
		dq_sound.SystemSND_ID = snd_mngr.sndCreateID((SND_ID)((int)dq_sound.SYSTEM_PORT << 24), 0);
		int size;
		if (@file.LoadFile2("snd2/sy/se_info.txt", ref read, out size)) {
			snd_mngr.sndGetPort(dq_sound.SYSTEM_PORT).LoadSeInfoTxt(0, ((BytePtr)read).GetFileString(size), size);
		}
		sndBankInfo bank = snd_mngr.sndGetPort(dq_sound.SYSTEM_PORT).GetBankInfo(0);
		bank.sndName = "SY_000";
		if (!DebugDefs.SoundNotUsePlugin && @file.LoadFile2("snd2/sy/" + bank.sndName + ".snd", ref read)) {
			StationedSeBank st = dq_sound.stationedSeBank;
			int bank_id;
			dq_sound.soundSystem.CreateSound(read.bytes, out bank_id);
			st.bank[st.bankNum].name = bank.sndName;
			st.bank[st.bankNum].bankID = bank_id;
			bank.packLoadType = sndBankInfo.PackSeLoad.UseStationedPack;
			for (int i = 0; i < bank.SeNum; i++) {
				if (bank.SeInfo[i] != null) {
					bank.SeInfo[i].stationedBankID = bank_id;
					bank.SeInfo[i].useStationedSeBankIndex = st.bankNum;
				}
			}
			st.bankNum++;
		}
	}
}
