/// <summary>
/// ゲーム結果
/// </summary>
[System.Serializable]
public class GameResult
{
	/// 挑戦回数
	public int TryCount;
	/// 生存者数
	public int Survivors;
	/// 壁越えに成功したか
	public bool IsClear;
	/// 倒れたステージ
	public int Stage;

	/// <summary>
	/// 挑戦開始
	/// </summary>
	public void GameStart()
	{
		TryCount++;
		Survivors = 0;
		IsClear = false;
		Stage = 0;
		GlobalParam.Inst.Commit();
	}
}
