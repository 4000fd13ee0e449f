// メニューパーツのパレットアニメ（点滅・回復の色）
// The pallet animations of a menu part: blinks of alpha and the recovery flash.
public enum eMPARTS_PALANIME
{
	PALANIME_NONE,
	PALANIME_BLINK_ALPSIN_HP_DYING,
	PALANIME_BLINK_ALPSIN_HP_PINCHI,
	PALANIME_BLINK_ALPSIN_0_100,
	PALANIME_BLINK_ALPSIN_0_50,
	PALANIME_HEAL_RECOVERY_STS,
}
