/// <summary>
/// シングルトン（最初に使われた時に作成）
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T sInstance;

	public static T instance
	{
		get
		{
			// Made on the first read of instance; every later read returns the same object.
			if ( sInstance == null ) {
				sInstance = new T();
			}
			return sInstance;
		}
	}
}
