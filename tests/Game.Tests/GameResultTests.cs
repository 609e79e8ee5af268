using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameResultTests
{
	[Fact]
	public void ANewTryIsCountedAndKeptInPlayerPrefs()
	{
		Engine.PlayerPrefsPath = Path.GetTempFileName();
		Engine.Reset(1, typeof(GlobalParam).Assembly);
		PlayerPrefs.SetInt("TryCount", 2);

		var param = new GameObject("GlobalParam").AddComponent<GlobalParam>();
		param.Result.GameStart();

		Assert.Equal(3, param.Result.TryCount);
		Assert.Equal(3, PlayerPrefs.GetInt("TryCount"));
	}
}
