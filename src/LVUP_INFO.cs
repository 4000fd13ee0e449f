/*
byte sizeof:1 [0-255]
sbyte sizeof:1 [-128-127]
short sizeof:2 [-32768-32767]
ushort sizeof:2 [0-65535]
int sizeof:4 [-2147483648-2147483647]
uint sizeof:4 [0-4294967295]
long sizeof:8 [-9223372036854775808-9223372036854775807]
ulong sizeof:8 [0-18446744073709551615]     
*/

public class LVUP_INFO : CppClass {
	public sbyte	unit_id;		// キャラID
	public sbyte	level;			// 強さ
	public sbyte	bonus_p;		// パラメーターボーナスポイント
}
