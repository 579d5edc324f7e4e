using PathologicalGames;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class CombatTests : Scene
{
	[Fact]
	public void KillingAGrey3AlienScoresItsPointsAndAKill()
	{
		Level();
		DamageManager alien = Alien(AlienType.Grey3);
		Engine.Frame();
		int score = ui.score.valueCurrent;

		alien.ApplyDamageSpecific(100);

		Assert.Equal(score + 30, ui.score.valueCurrent);
		Assert.Equal(1, ui.noOfKills);
	}
}
