/*
 * Declares two int-backed enums that give each action a numeric damage kind and a numeric effect
 * kind. Both start with an explicit 0 member and let the compiler number every later member by
 * adding one. Each ends in COUNT_C, whose value is the number of members before it, so it can size
 * arrays or bound loops over the list. Nothing here converts between the two lists, and a name
 * that appears in both has a different number in each.
 */
using UnityEngine;


/******************************************************
 *
 *  処理ダメージ属性
 *
 ******************************************************/
/// <summary>
/// 処置ダメージ属性
/// </summary>
public enum ACTION_DAMAGE_E : int
{
	/// <summary>
	/// NONE is 0, which is also the value of default(ACTION_DAMAGE_E), so an unassigned field or a
	/// new array element of this type reads as NONE.
	/// </summary>
	NONE							= 0,
	/// <summary>
	/// MERA is pinned to 1 and every member below takes the previous value plus one, so MERAMI is 2
	/// and MERAZOMA is 3; inserting, removing or reordering a member renumbers everything after it
	/// and changes any value stored as a number.
	/// </summary>
	MERA							= 1,
	MERAMI							, /// <summary>メラミ</summary>
	MERAZOMA						, /// <summary>メラゾーマ</summary>
	GIRA							, /// <summary>ギラ</summary>
	BEGIRAMA						, /// <summary>ベギラマ</summary>
	BEGIRAGON						, /// <summary>ベギラゴン</summary>
	IO								, /// <summary>イオ</summary>
	IORA							, /// <summary>イオラ</summary>
	IONAZUN							, /// <summary>イオナズン</summary>
	BAGI							, /// <summary>バギ</summary>
	BAGIMA							, /// <summary>バギマ</summary>
	BAGICROSS						, /// <summary>バギクロス</summary>
	HYADO							, /// <summary>ヒャド</summary>
	HYADARUKO						, /// <summary>ヒャダルコ</summary>
	MAHYADO							, /// <summary>マヒャド</summary>
	RAIDEIN							, /// <summary>ライデイン</summary>
	GIGADEIN						, /// <summary>ギガデイン</summary>
	/// <summary>
	/// Counting on from MERA, HOIMI is 18 and BEHOMAZUN is 22.
	/// </summary>
	HOIMI							, /// <summary>ホイミ</summary>
	BEHOIMI							, /// <summary>ベホイミ</summary>
	BEHOMA							, /// <summary>ベホマ</summary>
	BEHOMARA						, /// <summary>ベホマラー</summary>
	BEHOMAZUN						, /// <summary>ベホマズン</summary>
	YAKUSOU							, /// <summary>薬草</summary>
	SEISUI							, /// <summary>精水</summary>
	KASHIKOSA_TANE					, /// <summary>賢さの種</summary>
	CHIKARA_TANE					, /// <summary>力の種</summary>
	SUBAYASA_TANE					, /// <summary>素早さの種</summary>
	MAMORI_TANE						, /// <summary>守りの種</summary>
	INOCHI_KINOMI					, /// <summary>命の木の実</summary>
	FUSHIGI_KINOMI					, /// <summary>不思議な木の実</summary>
	/// <summary>
	/// GIGA_SLASH is 31; the later GIGASLUSH_HIGH is a separate member with its own number, 75.
	/// </summary>
	GIGA_SLASH						, /// <summary>ギガスラッシュ</summary>
	HI_BREATH						, /// <summary>火の息</summary>
	KAEN_BREATH						, /// <summary>火炎の息</summary>
	HAGESSII_HONOO					, /// <summary>激しい炎</summary>
	SHAKUNETSU						, /// <summary>灼熱</summary>
	TSUMETAI_BREATH					, /// <summary>冷たい息</summary>
	KOORI_BREATH					, /// <summary>氷の息</summary>
	KOGOERU_BREATH					, /// <summary>凍える息</summary>
	KAGAYAKU_BREATH					, /// <summary>輝く息</summary>
	JIGOSPARK						, /// <summary>じごくのきばゴスパーク</summary>
	ISHI_TSUBUTE					, /// <summary>意志のつぶて</summary>
	GANSEKI_OTOSHI					, /// <summary>がんせきおとし</summary>
	GRANDCROSS						, /// <summary>グランドクロス</summary>
	BIGBANG							, /// <summary>ビックバン</summary>
	SHINE_SQALL						, /// <summary>輝くしぶき</summary>
	BURNING_BIRD					, /// <summary>バーニング・バード</summary>
	GIGATHROW						, /// <summary>ギガンティックスロー</summary>
	SHINING_BOW						, /// <summary>シャインボウ</summary>
	SHUKUFUKU_STAFF					, /// <summary>祝福のスタッフ</summary>
	SEXY_BEAM						, /// <summary>セクシービーム</summary>
	PINK_TYPHOON					, /// <summary>ピンクタイフーン</summary>
	HASTLE_DANCE					, /// <summary>はしゃぎダンス</summary>
	MEISOU							, /// <summary>めいそう</summary>
	INAZUMA							, /// <summary>いなずまぎり</summary>
	/// <summary>
	/// OTAKEBI2 is 55; values keep rising by one per line with no gaps, since no member below sets
	/// a value.
	/// </summary>
	OTAKEBI2						, /// <summary>おたけび(2回目)</summary>
	JIGO_FLUSH						, /// <summary>じごくのフラッシュ</summary>
	MADANTE2						, /// <summary>まだんて2</summary>
	NEEDLE_SHOT						, /// <summary>けた違いの針攻撃</summary>
	ABS10ATACCK						, /// <summary>絶対反射10回攻撃</summary>
	ABS60ATACCK						, /// <summary>絶対反射60回攻撃</summary>
	NOMI_KAIFUKU					, /// <summary>飲み薬/野薬</summary>
	RUIKANI							, /// <summary>ルカニ特技</summary>
	RUKANAN							, /// <summary>ルカナン特技</summary>
	SUKARA							, /// <summary>スカラ特技</summary>
	SUKURUTO						, /// <summary>スクルト特技</summary>
	PIORIMU							, /// <summary>ピオリム/ピオリーム特技</summary>
	BOMIOSU							, /// <summary>ボミオス特技</summary>
	DEL_HP_AUTORECOVER				, /// <summary>HP自然回復封印(HP30%)</summary>
	DEL_HP_AUTORECOVER2				, /// <summary>HP自然回復封印(HP10%)</summary>
	DEL_MP_AUTORECOVER				, /// <summary>MP自然回復封印</summary>
	GIGADEIN_HIGH					, /// <summary>ギガデイン特技</summary>
	/// <summary>
	/// MAHOAGERU is 72 here, while ACTION_EFFECT_E.MAHOAGERU is 47, so casting one enum to the
	/// other by number does not pair like-named members.
	/// </summary>
	MAHOAGERU						, /// <summary>魔法あげる魔法</summary>
	GRANDCROSS_HIGH					, /// <summary>グランドクロス特技</summary>
	JIGOSPARK_HIGH					, /// <summary>じごくのきばゴスパーク</summary>
	GIGASLUSH_HIGH					, /// <summary>ギガスラッシュ特技</summary>
	BIGBANG_HIGH					, /// <summary>ビックバン特技</summary>
	GIGATHROW_HIGH					, /// <summary>ギガンティックスロー特技</summary>
	/// <summary>
	/// The three FUSHIGI_ODORI members are 78, 79 and 80, distinct values even though their
	/// summaries read the same.
	/// </summary>
	FUSHIGI_ODORI1					, /// <summary>ふしぎな踊り</summary>
	FUSHIGI_ODORI12					, /// <summary>ふしぎな踊り</summary>
	FUSHIGI_ODORI13					, /// <summary>ふしぎな踊り</summary>
	HP_AUTORECOVER					, /// <summary>HP自然回復</summary>
	HP_AUTORECOVER2					, /// <summary>HP自然回復2</summary>
	MP_AUTORECOVER					, /// <summary>MP自然回復</summary>
	MIWAKU_MANAZASHI				, /// <summary>魅惑の眼差し</summary>
	TENSHI_MANAZASHI				, /// <summary>天使の眼差し</summary>
	HINIKU_WARAI					, /// <summary>ひにくい笑い</summary>
	KAMAITACHI						, /// <summary>かまいたち</summary>
	SHINKUHA						, /// <summary>真空波</summary>
	/// <summary>
	/// MADANTE is 89 and MADANTE_HIGH is 90; the earlier MADANTE2 is 57, and MADANTE_S, MADANTE_M
	/// and MADANTE_L are 117 to 119.
	/// </summary>
	MADANTE							, /// <summary>まだんて</summary>
	MADANTE_HIGH					, /// <summary>まだんて</summary>
	BAKURETSUKEN					, /// <summary>ばくれつけん</summary>
	SPECIAL_PARAMETER_HENKA			, /// <summary>パラメータ増減(特殊城)</summary>
	SIGN_ATTACK						, /// <summary>しるしの剣　攻撃力増加</summary>
	BIRD_CUTTER						, /// <summary>バードカッター</summary>
	JIBASHIRI						, /// <summary>じばしり</summary>
	BEAM							, /// <summary>ビーム</summary>
	HANE_RAIN						, /// <summary>羽の雨</summary>
	TATAKITSUKE						, /// <summary>打ちつけ</summary>
	KAMIGAMI_IKARI					, /// <summary>雷神の怒り</summary>
	KOORI_OTOSHI					, /// <summary>氷おとし</summary>
	INSEKI_OTOSHI					, /// <summary>隕石おとし</summary>
	KIMERA_BREATH					, /// <summary>キメラブレス</summary>
	OSSAN_YOBI						, /// <summary>おっさんよび</summary>
	HITSUJI_YOBI					, /// <summary>ヒツジよび</summary>
	KEIRON_BOW						, /// <summary>けいろのゆみ</summary>
	YAKUSOU_HIGH					, /// <summary>上薬草</summary>
	YAKUSOU_SUPER					, /// <summary>超薬草</summary>
	IYASHI_SOU						, /// <summary>いやしの術</summary>
	KITSUKE_SOU						, /// <summary>キツケの術</summary>
	DOKUKESHI_HIGH					, /// <summary>上毒けし草</summary>
	DKUKESHI_SUPER					, /// <summary>超毒けし草</summary>
	TSUKI_MEGUMI					, /// <summary>月のめぐみ</summary>
	AMORU_WATER						, /// <summary>アモールの水</summary>
	MAHOU_SEISUI					, /// <summary>魔法の聖水特技</summary>
	INORI_RING						, /// <summary>祈りの指輪</summary>
	ALL_WHIP_ATTACK					, /// <summary>鞭攻撃</summary>
	MADANTE_S						, /// <summary>まだんて小</summary>
	MADANTE_M						, /// <summary>まだんて中</summary>
	MADANTE_L						, /// <summary>まだんて大</summary>
	KURASUMADANTE					, /// <summary>ちびだんてクラスマダンテ</summary>
	POISON_HIGH_DAMAGE				, /// <summary>毒ダメージ強へ</summary>
	GIGA_BREAK						, /// <summary>ギガブレイク</summary>
	/// <summary>
	/// TERA_BREAK is 123, the last real member; a member added between it and COUNT_C raises
	/// COUNT_C by one, which keeps the count past every member.
	/// </summary>
	TERA_BREAK						, /// <summary>テラブレイク</summary>

	/// <summary>
	/// COUNT_C is 124, one more than TERA_BREAK and equal to the number of members from NONE to
	/// TERA_BREAK, so it is a count rather than an action.
	/// </summary>
	COUNT_C
}


/******************************************************
 *
 *  効果属性
 *
 ******************************************************/
/// <summary>
/// 効果属性
/// </summary>
public enum ACTION_EFFECT_E : int
{
	/// <summary>
	/// NULL is 0 and the default value of ACTION_EFFECT_E; every later member is implicit, so
	/// DAMAGE is 1 and KAIFUKU is 2.
	/// </summary>
	NULL							= 0,
	DAMAGE							,
	KAIFUKU							,
	SOKUSHI							,
	FUKKATSU						,
	MP_ADD							,
	MP_SUB							,
	ST_CLR							,
	ASTORON							,
	MAHI							,
	NEMURI							,
	MANUSA							,
	BAIKIRUTO						,
	FUBAHA							,
	MAHOKANTA						,
	MAHOSUTE						,
	MOSYASU							,
	TAMEKEI							,
	MAHOTON							,
	DORAGORAM						,
	KONRAN							,
	PATH_1							,
	/// <summary>
	/// DOKU is 22 and MOUDOKU is 23; DOKU_KAIJYO further down is a separate value, 39.
	/// </summary>
	DOKU							,
	MOUDOKU							,
	DEFENCE_UP						,
	AGILITY_UP						,
	HANETOBASI						,
	KOORITSUKI						,
	MABUSIIHIKARI					,
	WOOLGUARD						,
	MAHOTAN							,
	MAHOKITE						,
	OIKAZE							,
	HENSHIN							,
	MIKAWASHIKYAKU					,
	SEIREINOUTA						,
	ODORIFUUJI						,
	KUSUGURINOKEI					,
	MAGIC_BARRIER					,
	DOKU_KAIJYO						,
	MAHI_KAIJYO						,
	NEMURI_KAIJYO					,
	MAHI_NEMURI_KAIJYO				,
	TENSION_SAGE					,
	DEFENCE_DOWN					,
	AGILITY_DOWN					,
	BUKIMI_HIKARI					,
	/// <summary>
	/// MAHOAGERU is 47 in this list, not the 72 it has in ACTION_DAMAGE_E.
	/// </summary>
	MAHOAGERU						,
	MAHOTORA						,
	DODESUGATEN						,
	DIVINE_SPELL					,
	HANKIRUTO						,
	CHANGE_FOOL						,
	DOUSHU_NAKAMA_YOBI				,
	ISHU_NAKAMA_YOBI				,
	/// <summary>
	/// PARAMETER_HENKA is 55; ACTION_DAMAGE_E has a SPECIAL_PARAMETER_HENKA at 92, a different
	/// member in a different list.
	/// </summary>
	PARAMETER_HENKA					,
	TENSION_AGE						,
	ITETSUKU_HADOU					,
	BASIRURA						,
	SUNAKEMURI						,
	MIGAWARI						,
	TENCHI_KAMAE					,
	PESUKATORE						,
	ICE_SHIELD						,
	FIRE_SHIELD						,
	GUARD							,
	ZENKAIFUKU						,
	KONRAN_KAIJO					,
	DARK_SONG						,
	/// <summary>
	/// STEAL is 69, the last real member.
	/// </summary>
	STEAL							,

	/// <summary>
	/// COUNT_C is 70, the number of members from NULL to STEAL; as in ACTION_DAMAGE_E, inserting a
	/// member anywhere above raises it and renumbers every member after the insertion point.
	/// </summary>
	COUNT_C
}
