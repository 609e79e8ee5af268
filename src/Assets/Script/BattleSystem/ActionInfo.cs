/// <summary>
/// Holds the fixed table of battle actions, each pairing message ids for its name and help text
/// with target scope, power, MP cost, category, hit-back values, activation time, an ExEffect bit
/// mask and the animation clip names for its ready, action and return phases. The table is built on
/// the first Get call and reused afterwards. Get indexes it by a CommandType's integer value, so
/// entry order must match that enum's order.
/// </summary>
public class ActionInfo
{
	/// <summary>
	/// Stays null until the first Get call.
	/// </summary>
	private static ActionInfo[] sData;

	/// <summary>
	/// Private, so the entries built in Initialize are the only instances.
	/// </summary>
	private ActionInfo(
		Message.Type iName, TargetType iTarget, int iPow, int iMP, CategoryType iCategory, float iHitBack, float iResistHitBack,
		float iActivateDelta, uint iExEffect,
		string iReadyMotion, string iActionMotion, string iReturnMotion, Message.Type iHelpText ) {
		NameType = iName;
		Target = iTarget;
		Pow = iPow;
		MP = iMP;
		Category = iCategory;
		HitBack = iHitBack;
		ResistHitBack = iResistHitBack;
		ActivateDelta = iActivateDelta;
		ExEffect = iExEffect;
		ReadyMotion = iReadyMotion;
		ActionMotion = iActionMotion;
		ReturnMotion = iReturnMotion;
		HelpTextType = iHelpText;
	}

	public Message.Type NameType { get; private set; }
	public TargetType Target { get; private set; }
	public int Pow { get; private set; }
	public int MP { get; private set; }
	public CategoryType Category { get; private set; }
	public float HitBack { get; private set; }
	public float ResistHitBack { get; private set; }
	public float ActivateDelta { get; private set; }
	/// <summary>
	/// Bit mask; BattleSequencer.GetAttackableBattlers tests bit value 2 to let an action ignore
	/// rows.
	/// </summary>
	public uint ExEffect { get; private set; }
	public string ReadyMotion { get; private set; }
	public string ActionMotion { get; private set; }
	public string ReturnMotion { get; private set; }
	public Message.Type HelpTextType { get; private set; }

	public string Name {
		// Resolved through Message.Get on every read rather than stored.
		get { return Message.Get( NameType ); }
	}
	public string HelpText {
		get { return Message.Get( HelpTextType ); }
	}

	private static void Initialize()
	{
		// Entries are positional: Get((CommandType)3) returns the fourth entry, the all-enemy shot
		// with power 12 and MP cost 3. Fractions are plain arithmetic, so 1f / 2f is 0.5 and 1f +
		// 1f / 4f is 1.25, and ExEffect 32 + 64 + 2 is 98, three bit values combined.
		sData = new ActionInfo[] {
			// ATTACK1
			new ActionInfo( Message.Type.RinAttack, TargetType.Solo, 2, 0, CategoryType.Attack, 1f / 2f, 1f / 8f, 1f, 0, "ActionReadyKick", "", "", Message.Type.HelpRinAttack ),
			// ATTACK2
			new ActionInfo( Message.Type.RinAttack2, TargetType.Solo, 4, 1, CategoryType.Attack, 1f / 1f, 1f / 2f, 2f, 2, "ActionReadyKick2", "ActionAttackKick2", "ActionReturnKick2", Message.Type.HelpRinAttack2 ),
			// SHOT
			new ActionInfo( Message.Type.RinShot, TargetType.Solo, 6, 2, CategoryType.Shot, 1f / 2f, 0f, 1f / 4f, 2, "ActionReadyShot", "ActionAttackShot", "ActionReturnShot", Message.Type.HelpRinShot ),
			// SHOT2
			new ActionInfo( Message.Type.RinShot2, TargetType.AllEnemy, 12, 3, CategoryType.Shot, 1f / 1f * 2, 1f / 1f * 2, 3f, 32 + 64 + 2, "ActionReadyShot2", "ActionAttackShot2", "ActionReturnShot2", Message.Type.HelpRinShot2 ),
			// HEAL
			new ActionInfo( Message.Type.RinCharge, TargetType.Self, 1, 0, CategoryType.Heal, 0f, 1f / 2f, 1f, 1, "ActionReadyCharge", "ActionAttackCharge", "ActionReturnCharge", Message.Type.HelpRinCharge ),
			// ATTACK1
			new ActionInfo( Message.Type.RinaAttack, TargetType.Solo, 1, 0, CategoryType.Attack, 1f / 2f, 1f / 5f, 0.5f, 4, "", "", "", Message.Type.None ),
			// SHOT
			new ActionInfo( Message.Type.RinaShot, TargetType.Solo, 3, 2, CategoryType.Shot, 1f / 1f, 1f / 10f, 1f / 4f, 6, "ActionRinaReadyShot", "ActionRinaShot", "ActionRinaReturnShot", Message.Type.None ),
			// SHOT2
			new ActionInfo( Message.Type.RinaShot2, TargetType.AllEnemy, 5, 3, CategoryType.Shot, 1f / 1f * 1.5f, 1f / 5f, 3f, 6, "ActionRinaReadyShot2", "ActionRinaShot2", "ActionRinaReturnShot2", Message.Type.None ),
			// HEAL
			new ActionInfo( Message.Type.RitsuHeal, TargetType.Solo, 5, 2, CategoryType.Heal, 0f, 0f, 1.5f, 0, "ActionRitsuReadyHeal", "ActionRitsuExecHeal", "ActionRitsuAfterHeal", Message.Type.None ),
			// WALL
			new ActionInfo( Message.Type.RitsuWall, TargetType.AllPlayerAlive, 2, 5, CategoryType.Wall, 0f, 0f, 3f, 0, "ActionRitsuReadyShield", "ActionRitsuExecShield", "ActionRitsuAfterShield", Message.Type.None ),
			// RECHARGE
			new ActionInfo( Message.Type.RitsuCharge, TargetType.Self, 3, 0, CategoryType.Heal, 0f, 0f, 2f, 8, "ActionRitsuReadyCharge", "ActionRitsuExecCharge", "ActionRitsuAfterCharge", Message.Type.None ),
			// REVIVE
			new ActionInfo( Message.Type.RitusRevive, TargetType.AllPlayer, 0, 1, CategoryType.Megazal, 0f, 0f, 0f, 16, "ActionRitsuReadyFinal", "ActionRitsuExecFinal", "", Message.Type.None ),
			new ActionInfo( Message.Type.EnAttack, TargetType.Solo, 1, 0, CategoryType.Attack, 1f / 4f, 1f / 8f, 1f + 1f / 4f, 0, "", "", "", Message.Type.None ), 
			new ActionInfo( Message.Type.EnShot, TargetType.Solo, 1, 0, CategoryType.Shot, 1f / 4f, 0f, 1f + 1f / 2f, 2, "EnemyActionReadyShot", "EnemyActionShot", "EnemyActionReturnShot", Message.Type.None ),
			new ActionInfo( Message.Type.EnAttack, TargetType.Solo, 2, 0, CategoryType.Attack, 1f / 4f, 1f / 4f, 1f - 1f / 4f, 0, "", "", "", Message.Type.None ), 
			new ActionInfo( Message.Type.EnShot, TargetType.Solo, 2, 0, CategoryType.Shot, 1f / 4f, 0f, 1f + 1f / 4f, 2, "ActionEnemyCReadyShot", "ActionEnemyCShot", "ActionEnemyCReturnShot", Message.Type.None ),
			new ActionInfo( Message.Type.EnAttack, TargetType.Solo, 4, 0, CategoryType.Attack, 1f / 4f, 1f / 2f, 1f + 1f / 2f, 0, "", "", "", Message.Type.None ), 
			new ActionInfo( Message.Type.EnShot, TargetType.Solo, 3, 0, CategoryType.Shot, 1f / 4f, 1f / 8f, 2f, 2, "ActionBossShotReady", "ActionBossShotExec", "ActionBossShotReturn", Message.Type.None ),
			new ActionInfo( Message.Type.EnCharge, TargetType.Self, 1, 0, CategoryType.Heal, 0f, 1f / 1, 1f, 1, "ActionBossChargeReady", "ActionBossChargeExec", "ActionBossStand", Message.Type.None ),
			new ActionInfo( Message.Type.EnShot2, TargetType.AllPlayer, 4, 0, CategoryType.Shot, 1f / 4f, 2f / 1, 5f, 2, "ActionBossShot2Ready", "ActionBossShot2Exec", "ActionBossShot2Return", Message.Type.None ),
		};
	}

	public static ActionInfo Get( CommandType iType )
	{
		// Builds the table on first use.
		if ( sData == null ) {
			Initialize();
		}

		// The table holds 20 entries, so only values 0 to 19 are valid; any other value throws
		// IndexOutOfRangeException.
		return sData[ (int)iType ];
	}
}
