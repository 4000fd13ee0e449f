// 戦闘でのプレイヤーのユニットID（MAN_P_00 + 仲間の番号）
// Battle unit ids of the player characters: MAN_P_00 plus the character's number.
public enum PLAYER_UNITID
{
	MAN_P_00 = 1000,
}
