/*
 * Holds every display text of the game in two parallel tables, one Japanese and one English, and
 * returns one text for a given message type. Get picks the table from the language in GlobalParam
 * and indexes it with the enum value. The tables carry no keys, so position alone links a string
 * to its type. Callers fill the {0} and {1} placeholders. The $c-prefixed codes and the bracketed
 * colour tags are returned untouched for the display code to handle.
 */
using UnityEngine;

public class Message : MonoBehaviour {
	/// <summary>
	/// Only LANG_EN selects the English table. LANG_JP, or any other value, reads the Japanese one.
	/// </summary>
	public enum LangType{
		LANG_JP,
		LANG_EN,
	};

	/// <summary>
	/// Order is part of the data: each member's numeric value is its index in both tables, with
	/// None at 0 and ThanksMessage at 79. A member added, removed or moved without the same change
	/// at the same position in both tables shifts every later text onto the wrong type. The
	/// comments show the Japanese text of each entry.
	/// </summary>
	public enum Type{
		None,
		BeginMoniter,		// モニターを開始
		FindEnemy,			// $cw虫$cbを検知
		EnemyCount,			// $ce{0}$cb … {1}匹
		BossCount,			// $cw形式不明
		
		GetRinasInfoBase,	// $cp{0}$cb から情報を取得
		GetRinasInfoHP,		// >> 残活動値 $cw{0}
		GetRinasInfoHPUnknown,	// ＞ 残活動値 不明
		GetRinasInfoTarget,	// ＞ 攻撃対象 $cp{0}

		RinasGurard,		// {0} がガード
		CommandPlayer,	// $cp{0}$cb は $cc{1}$cb の構え
		CommandEnemy,		// $ce{0}$cb は $cc{1}$cb の構え
		
		CommandTargetPlayer,	// ＞ 対象 $cp{0}
		CommandTargetEnemy,	// ＞ 対象 $ce{0}
		Action,				// {0}$cb は $cc{1}$cb を実行
		Hit,					// 命中
		DeadPlayer,			// $cp{0}$cb 活動停止
		DeadEnemy,			// $ce{0}$cb 活動停止
		BattleStart, 	// 戦闘を開始
		Win,			// 戦闘終了
		Entry,			// $cp{0}$cb が戦闘に参加
		LevelUp,		// $cp{0}$cb が機能を向上
		AddCommand,	// 行動 $cc{0}$cb を解放
		AddHP,		// 生命値が上昇
		AddKP,		// ケムリクサ許容値が上昇
		
		Megazal,		// $cp皆$cb の生存を優先
		HelpUseMp,	// [消費[31f367]{0}[-]]
		HelpCantExecOther,// [db9f37]能力の強化が必要です。[-]
		HelpCantExecMp,	// [db9f37]あと{0}必要です。[-]
		HelpTargetAll,	// 全体
		HelpHP, 			// 活動値 [db9f37]{0}[-]/{1}
		HelpHPUndefined,	// [db9f37]情報未取得[-]
		HelpHPUnknown,		// 活動値 [db9f37]計測不可[-]
		HelpTarget,			// 目標
		HelpTargetUnfixed,	// 未定
		HelpCantExecFar,	// [db9f37]攻撃が届かないため、実行できません。[-]
		HelpSelectAction,		// 行動選択
		HelpSelectTarget,	// 対象選択
		HelpSp,			// 強化値[db9f37]{0}[-]/{1}
		HelpBackCommand,	// 戻る
		HelpBackInfo,	// 行動選択に戻ります。
		
		RinAttack,	// 近接
		RinAttack2,// 近接＋
		RinShot,// ケムリクサ
		RinShot2,// ケムリクサ＋
		RinCharge,// 強化
		
		RinaAttack,// 近接
		RinaShot,// ケムリクサ
		RinaShot2,// ケムリクサ＋
		
		RitsuHeal,// 治癒
		RitsuWall,// 防壁
		RitsuCharge,// 集煙
		RitusRevive,// [非通知]
		
		EnAttack,	// 近接
		EnShot,	// 射撃
		EnCharge, // 強化
		EnShot2, // 強化射撃
		
		HelpRinAttack,		// 近距離の敵一体に攻撃します。
		HelpRinAttack2,	// ケムリクサを使用して攻撃を行います。
		HelpRinShot,	// 高圧縮のケムリによる攻撃を行います。
		HelpRinShot2,		// 力を解放して、全体を攻撃します。
		HelpRinCharge,	// 活動値を消費して、能力を強化します。
		
		TitleStart, 	// 開始
		TitleHowTo, 	// 遊び方
		TitleInfo, 		// お知らせ
		TitleLanguage,		// English
		TitleClose,		// 戻る
		Link,				// Link
		Tweet,				// Tweet
		
		TitleInfoHowTo, // 姉妹たちが壁の向こうを目指します\n\n[31f367]凛[-] を操作して、生き抜きましょう\n\n[31f367]鳴[-] と [31f367]律[-] は自動で行動します
		TitleInfoDialog, // quavirio様制作 『ケムリクサ』 の\n世界観をお借りしたRPGです\n原作と異なる描写がありますのでご注意ください\n\n一部BGM提供：フリーBGM・音楽素材MusMus
		LinkQuavirio, 	// 公式サイト
		LinkYoutube, 	// 動画を観る
		LinkMusMus, 	// MusMus
		
		EndingSurvivors, 	// 生存者
		EndingEnd, 	// 終了
		TweetLose, 		// {0}度目の壁越え、{1}戦目にて倒れる。
		TweetClear, 	// {0}度目の挑戦で壁越えに成功。{1}名生存。
		TweetPerfect, 	// {0}度目の挑戦で壁越えに成功。全員生存。
		ThanksMessage, 			// THANK YOU FOR PLAYING !
	};

	/// <summary>
	/// URL and TAG are joined onto the end of result texts 76 to 78 in both tables during static
	/// initialisation. Changing either one changes all six of those texts for the whole run.
	/// </summary>
	private static readonly string URL = "http://share.example/game";
	private static readonly string TAG = "#kmkifz";
	
	
	/// <summary>
	/// Eighty entries, one per Type member in enum order, and the trailing comment numbers give
	/// each index. Several help entries and entry 69 use NGUI colour markup: a six-digit hex colour
	/// in brackets, closed by [-]. Other entries carry $c codes instead. Get returns both kinds
	/// exactly as stored.
	/// </summary>
	private static readonly string[] sMessagesJp = new string[]{
		"",				// 0
		"モニターを開始",			// 1
		"$cw虫$cbを検知",			// 2
		"$ce{0}$cb … {1}匹",			// 3
		"$cw形式不明",			// 4
		"$cp{0}$cb から情報を取得",// 5
		">> 残活動値 $cw{0}",			// 6
		">> 残活動値 不明",			// 7
		">> 攻撃対象 $cp{0}",			// 8
		"{0} がガード",				// 9
		"$cp{0}$cb は $cc{1}$cb の構え",	// 10
		"$ce{0}$cb は $cc{1}$cb の構え",	// 11
		">> 対象 $cp{0}",				// 12
		">> 対象 $ce{0}",				// 13
		"{0}$cb は $cc{1}$cb を実行",	// 14
		"命中",			// 15
		"$cp{0}$cb 活動停止",			// 16
		"$ce{0}$cb 活動停止",			// 17
		"戦闘を開始",			// 18
		"戦闘終了",			// 19
		"$cp{0}$cb が戦闘に参加",			// 20
		"$cp{0}$cb が機能を向上",			// 21
		"行動 $cc{0}$cb を解放",			// 22
		"生命値が上昇",			// 23
		"ケムリクサ許容値が上昇",			// 24
		"$cp皆$cb の生存を優先",			// 25

		" [消費[31f367]{0}[-]]",							// 26	  help
		" [db9f37]能力の強化が必要です。[-]",			// 27
		" [db9f37]あと{0}必要です。[-]",					// 28
		"全体",					// 29
		" 活動値 [db9f37]{0}[-]/{1}",					// 30
		" [db9f37]情報未取得[-]",			// 31
		" 活動値 [db9f37]計測不可[-]",			// 32
		" 目標",			// 33
		" 未定",				// 34
		" [db9f37]攻撃が届かないため、実行できません。[-]",	// 35
		"行動選択",		// 36
		"対象選択",		// 37
		"強化値[db9f37]{0}[-]/{1}",	// 38
		"戻る",					// 39
		"行動選択に戻ります。",	// 40
		
		"近接",		// 41
		"近接＋",	// 42
		"ケムリクサ",	// 43
		"ケムリクサ＋",	// 44
		"強化",		// 45
		
		"近接",			// 46
		"ケムリクサ",	// 47
		"ケムリクサ＋",	// 48
		
		"治癒",			// 49
		"防壁",			//50
		"集煙",			// 51
		"[非通知]",		// 52
		
		"近接",			// 53
		"射撃",			// 54
		"強化",			// 55
		"強化射撃",		// 56
		
		"近距離の敵一体に攻撃します。",			// 57
		"ケムリクサを使用して攻撃を行います。",	// 58
		"高圧縮のケムリによる攻撃を行います。",			// 59
		"力を解放して、全体を攻撃します。",				// 60
		"活動値を消費して、能力を強化します。",				// 61

		"開始", // 62
		"遊び方", // 63
		"お知らせ", // 64
		"English", // 65
		"戻る", // 66
		"Link", // 67
		"Tweet", // 68
		"姉妹たちが壁の向こうを目指します\n\n[31f367]凛[-] を操作して、生き抜きましょう\n\n[31f367]鳴[-] と [31f367]律[-] は自動で行動します", // 69
		"quavirio様制作 『ケムリクサ』 の\n世界観をお借りしたRPGです\n原作と異なる描写がありますのでご注意ください\n\n一部BGM提供：フリーBGM・音楽素材MusMus", // 70
		"公式サイト", // 71
		"動画を観る", // 72
		"MusMus", // 73
		
		"生存者", // 74
		"終了", // 75
		"{0}度目の壁越え、{1}戦目にて倒れる。 " + URL + " " + TAG + " ", // 76
		"{0}度目の挑戦で壁越えに成功。{1}名生存。 " + URL + " " + TAG + " ", // 77
		"{0}度目の挑戦で壁越えに成功。全員生存。 " + URL + " " + TAG + " ", // 78
		"THANK YOU FOR PLAYING !",
	};
	
	/// <summary>
	/// Must stay the same length and order as the Japanese table, or the same type would reach
	/// different texts in the two languages. Entry 65 holds the name of the other language:
	/// Japanese here, and English in the Japanese table. Entries 76 to 78 take a number in {0}, and
	/// 76 and 77 also take one in {1}.
	/// </summary>
	private static readonly string[] sMessagesEn = new string[]{
		"", // 0
		"Monitoring... Ok", // 1
		"$cwBugs$cb approaching", // 2
		"$ce{0}$cb … {1}", // 3
		"$cwUnknown", // 4
		"I Got Information from $cp{0}$cb", // 5
		"> Rest HP $cw{0}", // 6
		"> Rest Undifined", // 7
		"> Target is $cp{0}", // 8
		"{0} がガード", // 9
		"$cp{0}$cb ready for $cc{1}$cb", // 10
		"$ce{0}$cb ready for $cc{1}$cb", // 11
		"> Target $cp{0}", // 12
		"> Target $ce{0}", // 13
		"{0}$cb は $cc{1}$cb を実行", // 14
		"命中", // 15
		"$cp{0}$cb is terminated.", // 16
		"$ce{0}$cb is terminated.", // 17
		"Battle begin.", // 18
		"Battle end.", // 19
		"$cp{0}$cb entry.", // 20
		"$cp{0}$cb is upgrade", // 21
		"command $cc{0}$cb is unlock", // 22
		"gain life", // 23
		"gain Kemuri", // 24
		"save the $cpfriends$cb ", // 25

		" [use {0}]", // 26
		" [db9f37]cant exec. less sp power.[-]", // 27
		" [db9f37]cant exec. less Kemuri. [-]", // 28
		"all", // 29
		" life {0}/{1}", // 30
		" hasn't info", // 31
		" life undifined", // 32
		" target", // 33
		" undefined", // 34
		" [db9f37]cant exec. enemy too far[-]", // 35
		"action", // 36
		"target", // 37
		"sp power {0}/{1}", // 38
		"back", // 39
		"back to command selecting", // 40
		
		"attack", // 41
		"attack+", // 42
		"Kemuri", // 43
		"Kemuri+", // 44
		"charge", // 45
		
		"attack", // 46
		"Kemuri", // 47
		"Kemuri+", // 48
		
		"heal", // 49
		"wall", // 50
		"gain", // 51
		"[secret]", // 52
		
		"attack", // 53
		"shot", // 54
		"charge", // 55
		"carnage", // 56
		
		"Attack to near Enemies.", // 57
		"Attack with using Kemurikusa.", // 58
		"Attack by powered Kemurikusa.", // 59
		"All Attack by discharge Kemurikusa.", // 60
		"Boost power with using Life.", // 61


		"Start", // 62
		"How to", // 63
		"Information", // 64
		"日本語", // 65
		"Back", // 66
		"Link", // 67
		"Tweet", // 68
		"Sisters goes over the great wall.\n\n[31f367]凛[-] is Player.\n\n[31f367]鳴[-] and [31f367]律[-] moves by automatic.", // 69
		"This game is fan made.\nOriginal movie is 『Kemurikusa』 by quavirio.\nbe careful for different settings.\n\nBGM：MusMus", // 70
		"quavirio", // 71
		"Kemurikusa", // 72
		"MusMus", // 73
		
		"survivors", // 74
		"End", // 75
		"{0}th Trying across great wall, lost at {1}th battle. " + URL + " " + TAG + " ", // 76
		"{0}th Trying across great wall,  success! {1} survived. " + URL + " " + TAG + " ", // 77
		"{0}th Trying across great wall,  success! All sisters survived! " + URL + " " + TAG + " ", //78
		"THANK YOU FOR PLAYING !",
	};
		
	/// <summary>
	/// Casts the type to int and indexes the chosen table. None returns the empty entry at 0. A
	/// value outside 0 to 79 throws IndexOutOfRangeException. Format placeholders are not filled
	/// here; the caller has to supply the values.
	/// </summary>
	public static string Get(Type iType)
	{
		// The language is read on every call, so changing GlobalParam.Inst.Lang changes all later
		// lookups. Texts fetched earlier, such as menu names already built, are not affected.
		if(GlobalParam.Inst.Lang == LangType.LANG_EN)
			return sMessagesEn[(int)iType];
		else
			return sMessagesJp[(int)iType];
	}
}
