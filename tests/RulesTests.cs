/*
 * Checks two battle rules on a running easy single-player battle: the reduction taken from each
 * hit, and the income cap alongside the computer's buying.
 */
using Xunit;

namespace Tests
{
    /// <summary>The battle rules that the jobs rest on, through a running easy battle.</summary>
    public class RulesTests
    {
        [Fact]
        public void ArmorIsTakenFromEachHit()
        {
            var g = SinglePlayerTests.Battle();
            var boss = g.Static("DFE", "instance").bossB;
            boss.hit(1f, 1);
            Assert.Equal(3500f, (float)boss.hp);
            boss.hit(1f, 0);
            Assert.Equal(3500f, (float)boss.hp);
            // A second argument of 1 or 0 leaves hp at 3500, and 11 takes off 10, so 10 comes off
            // each hit and a hit never raises hp.
            boss.hit(1f, 11);
            Assert.Equal(3490f, (float)boss.hp);
        }

        [Fact]
        public void IncomeStopsAtItsLimitAndARichComputerBuysHighLords()
        {
            var g = SinglePlayerTests.Battle();
            var dfe = g.Static("DFE", "instance");
            dfe.leftIncome = 7998;
            dfe.rightMoney = 20000;
            var screen = g.Do("wait 5", "show");
            Assert.Contains("leftIncome: 8000", screen);
            Assert.Equal(15, (int)dfe.p2[0]);
            Assert.Contains("B3(Clone)", screen);
        }
    }
}
