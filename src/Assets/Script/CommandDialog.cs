/// <summary>
/// コマンド選択のダイアログ（IMGUI）
/// 選択は CommandUI（NGUI）が行うので、描くものは無い
/// </summary>
public class CommandDialog
{
	/// <summary>
	/// Built once when the class is first used; Instance always returns this object.
	/// </summary>
	private static readonly CommandDialog sInstance = new CommandDialog();
	public static CommandDialog Instance { get { return sInstance; } }

	public void OnGUI()
	{
	}
}
