// Reads a byte buffer in order, as the message tables are laid out: little-endian 16-bit numbers
// and zero-terminated UTF-8 strings, with a position that can be read and moved.
using System.Text;

namespace TouchUI
{
	public class ByteScriptStream
	{
		private byte[]	mData;
		private int		mPos;

		public ByteScriptStream(byte[] data)
		{
			mData = data;
			mPos = 0;
		}

		public int GetPos()
		{
			return mPos;
		}

		public void SetPos(int pos)
		{
			mPos = pos;
		}

		public ushort ReadUShort()
		{
			ushort v = (ushort)(mData[mPos] | (mData[mPos + 1] << 8));
			mPos += 2;
			return v;
		}

		// 0 終端まで読む
		public string ReadStringUTF8()
		{
			int end = mPos;
			while (end < mData.Length && mData[end] != 0) {
				end++;
			}
			string s = Encoding.UTF8.GetString(mData, mPos, end - mPos);
			mPos = end < mData.Length ? end + 1 : end;
			return s;
		}
	}
}
