// Game parameters of the sound library, read once the sound manager has started: the platform's volume mix
// (snd2/volume.txt) and the system SEs' port, its bank and the bank's SE table (snd2/sy/se_info.txt).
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
	}
}
