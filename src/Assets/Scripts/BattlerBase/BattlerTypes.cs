/// <summary>
/// 陣営
/// </summary>
public enum BelongType
{
	Player,
	Enemy,
}

/// <summary>
/// 配置
/// </summary>
public enum FormationType
{
	Front,	// 前衛
	Back,	// 後衛
}

/// <summary>
/// 特技フラグ（Battler.Skillのビット）
/// </summary>
public enum Skills : uint
{
	Hit = 2,		// かばわれる
	Heal = 4,		// 自己復活
	Charge = 8,		// 怯みにくい
	Revive = 16,	// 皆の生存を優先
}

/// <summary>
/// かばう関連の特技フラグ（Battler.Skillのビット）
/// </summary>
public enum Skill : uint
{
	かばう = 1,
	かばわれる = 2,
}
