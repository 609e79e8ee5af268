/// <summary>
/// 行動の対象
/// </summary>
public enum TargetType
{
	Solo,			// 単体
	AllEnemy,		// 敵全体
	AllPlayer,		// 味方全体
	AllPlayerAlive,	// 生きている味方全体
	Self,			// 自分
}

/// <summary>
/// 行動の種類
/// </summary>
public enum CategoryType
{
	Attack,		// 近接
	Shot,		// 射撃
	Heal,		// 回復
	Wall,		// 防壁
	Megazal,	// 自分と引き換えに全回復
}

/// <summary>
/// コマンド（ActionInfoのデータの並び順）
/// </summary>
public enum CommandType
{
	RinAttack,
	RinAttackPlus,
	RinShot,
	RinShotAll,
	RinCharge,
	RinaAttack,
	RinaShot,
	RinaShotAll,
	RitsuHeal,
	RitsuWall,
	RitsuCharge,
	RitsuRevive,
	EnemyAttack,
	EnemyShot,
	EnemyLargeAttack,
	EnemyLargeShot,
	BossAttack,
	BossShot,
	BossCharge,
	BossShotAll,
}

/// <summary>
/// 追加効果（ActionInfo.ExEffectのビット）
/// </summary>
public enum ActionEx : ulong
{
	SelfSHeal = 1,	// 強化値の回復
	FreezeUp = 4,	// 偵察
	SelfMHeal = 8,	// ケムリクサ許容値の回復
}
