using Swensen;
using UnityEngine;
using Xunit;

namespace Clicker.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void MoneyAndTimeFormattingAndPoolsWork()
        {
            Game.Start();

            Assert.Equal("999", NUtils.FormatMoney(999));
            Assert.Equal("12.3K", NUtils.FormatMoney(12399));
            Assert.Equal("12K", NUtils.FormatMoney(12000));
            Assert.Equal("1.5M", NUtils.FormatMoney(1500000));
            Assert.Equal("Inf.", NUtils.FormatMoney(BigInt.Parse("1" + new string('0', 60))));
            Assert.Equal(new[] { "5", "70" }, NUtils.bigIntsToStrings(NUtils.stringsToBigInts(new[] { "5", "70" })));
            Assert.Equal("1h 2m 5s", NUtils.FormatSecondsToTime(3725));
            Assert.Equal(" 2m 5s", NUtils.FormatSecondsToTime(125));
            Assert.Equal("1h 0m ", NUtils.FormatSecondsToTime(3600));
            Assert.Equal("07", StringsCache.GetNumberWithZero(7));
            Assert.Equal("12", StringsCache.GetNumberWithZero(12));
            Assert.Equal("1499", StringsCache.GetNumber(1499));
            Assert.Equal("-3", StringsCache.GetNumber(-3));

            var prefab = Core.GameSettings.creaturePrefab.gameObject;
            Core.CreatePool(prefab, 1);
            var first = Core.GetFromPool<CreatureView>(prefab.name);
            var second = Core.GetFromPool(prefab.name);
            Assert.True(first.gameObject.activeSelf && second.activeSelf && first.gameObject != second);
            Core.ReturnToPool(second);
            Assert.False(second.activeSelf);
            Assert.Same(second, Core.GetFromPool(prefab.name));
        }
    }
}
