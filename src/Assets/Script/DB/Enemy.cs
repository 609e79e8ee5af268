/*
 * Names each enemy kind for display and holds one stage appearance of an enemy: its instance name,
 * kind, formation and model position, given to the constructor and read-only afterwards.
 */
namespace DB
{
	/// <summary>
	/// 敵の種類
	/// </summary>
	public class Enemy
	{
		public enum Type
		{
			A,
			B,
			Large,
			Boss,
		}

		/// 種類ごとの名前
		public static string GetName( Type iType )
		{
			switch ( iType ) {
			case Type.A:		return "小型";
			case Type.B:		return "小型改";
			case Type.Large:	return "大型";
			// Boss, and any value outside the enum, gets this name.
			default:			return "特型";
			}
		}
	}

	/// <summary>
	/// ステージに出現する敵の情報
	/// </summary>
	public class EnemyPopInfo
	{
		public EnemyPopInfo( string iInstanceName, Enemy.Type iEnemyType, FormationType iFormation, BattleSequencer.ModelPosType iModelPos )
		{
			InstanceName = iInstanceName;
			EnemyType = iEnemyType;
			Formation = iFormation;
			ModelPos = iModelPos;
		}

		public string InstanceName { get; private set; }
		public Enemy.Type EnemyType { get; private set; }
		public FormationType Formation { get; private set; }
		public BattleSequencer.ModelPosType ModelPos { get; private set; }
	}
}
