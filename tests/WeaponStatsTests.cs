using UnityEngine;
using Xunit;

/// <summary>A weapon's stats follow its saved level (WeaponBase.InitData over WeaponDataTemp's table).</summary>
public class WeaponStatsTests
{
	[Fact]
	public void AttackAndFireIntervalScaleWithTheSavedLevel()
	{
		EngineHost.Reset();
		EngineHost.PlayerPrefsPath = null;
		SaveManager.MyProfile.SetLevel(5, WeaponType.PISTOL);
		CharacterEntity owner = new GameObject("Player").AddComponent<CharacterEntity>();
		GameObject go = new GameObject("Pistol");
		new GameObject("Gun", typeof(tk2dSpriteAnimator)).transform.parent = go.transform;
		Pistol pistol = go.AddComponent<Pistol>();

		pistol.Init(owner, WeaponType.PISTOL);

		// Base 100 at level 5: 100 + 4 * 100 / 20 = 120; base interval 16 at level 5: (16 - 3.2) / 40 = 0.32, rounded to 0.3.
		Assert.Equal(120, pistol.Attack);
		Assert.Equal(0.3f, pistol.TimeToNextAttack);
		Assert.Equal(14, pistol.BulletMax);
	}
}
