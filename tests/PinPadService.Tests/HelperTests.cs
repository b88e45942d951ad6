using Common.Helpers;
using PinPadService.Enums;
using PinPadService.Enums.Ingenico;
using Xunit;

namespace PinPadService.Tests
{
    public class HelperTests
    {
        [Fact]
        public void TimeoutFuncGivesFalseForACallThatOutlastsItsLimit()
        {
            Assert.False(TimeoutHelper.TimeoutFunc(() => { Thread.Sleep(500); return 1; }, 50, out _));
            Assert.True(TimeoutHelper.TimeoutFunc(() => 7, 1000, out var result));
            Assert.Equal(7, result);
        }

        [Fact]
        public void GetNameGivesTheResourceTextOfTheDisplayKeyOrTheName()
        {
            Assert.Equal("The pin pad is busy", EnumHelper<DatecsPinPadErrorEnum>.GetName(DatecsPinPadErrorEnum.Busy));
            Assert.Equal("Authorized", EnumHelper<TAG_EFT_SETTLEMENT_STATUS_ENUM>.GetName(TAG_EFT_SETTLEMENT_STATUS_ENUM.Authorized));
        }
    }
}
