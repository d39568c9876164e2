// The level rules that car upgrades, the garage and the player level rest on.
using Xunit;

namespace Tests
{
	public class RulesTests
	{
		[Fact]
		public void LevelsCostMoreEachStepAndStopAtTen ()
		{
			Assert.Equal (1, GameUtils.GetLevelFromCounter (0, 500, 1.14f));
			Assert.Equal (1, GameUtils.GetLevelFromCounter (499, 500, 1.14f));
			// Each step costs 1.14 times the last: level 2 starts at 500, and level 3 at 500 + 500
			// × 1.14 = 1070.
			Assert.Equal (2, GameUtils.GetLevelFromCounter (500, 500, 1.14f));
			Assert.Equal (2, GameUtils.GetLevelFromCounter (1069, 500, 1.14f));
			Assert.Equal (3, GameUtils.GetLevelFromCounter (1070, 500, 1.14f));
			float max = GameUtils.GetXPForMaxLevel (500, 1.14f);
			Assert.Equal (9, GameUtils.GetLevelFromCounter (max - 1, 500, 1.14f));
			Assert.Equal (10, GameUtils.GetLevelFromCounter (max, 500, 1.14f));
			// The level stops at 10, however far the counter goes past the maximum.
			Assert.Equal (10, GameUtils.GetLevelFromCounter (max * 100, 500, 1.14f));
		}

		[Fact]
		public void CarLevelIsTheMeanOfItsFourStatsOverTen ()
		{
			float max = GameUtils.GetXPForMaxLevel ();
			// A new car's four stats each count as level 1, so the mean over ten is 1 / 10 = 0.1.
			Assert.Equal (0.1f, GameUtils.GetCarLevel (new CarInfo ()), 4);
			CarInfo car = new CarInfo { topSpeedCounter = max, accelCounter = max };
			// Two stats at level 10 and two at level 1 give (10 + 10 + 1 + 1) / 4 / 10 = 0.55.
			Assert.Equal (0.55f, GameUtils.GetCarLevel (car), 4);
			car.handlingCounter = car.boostCounter = max;
			Assert.Equal (1f, GameUtils.GetCarLevel (car), 4);
		}
	}
}
