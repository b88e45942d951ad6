/*
 * Checks the byte-level helpers with no terminal: the Datecs TLV splitter, the round trip from the
 * Datecs command generator to its response parser, and the ASCII amount conversions of the Borica
 * and DSK extensions.
 */
using PinPadService.BaseCommandsGenerators;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using PinPadService.Models;
using Xunit;
using BoricaConvert = PinPadService.Borica.Extentions.ConvertToByteArrayExtentions;
using DskConvert = PinPadService.Dsk.Extentions.ConvertToByteArrayExtentions;

namespace PinPadService.Tests
{
    public class FrameConversionTests
    {
        [Fact]
        public void DatecsSplitReadsTwoByteTagsAndLongLengths()
        {
            var name = Enumerable.Repeat((byte)'A', 300).ToArray();
            // The low five bits of 0x5F are all set, so its tag takes the next byte too; 0x82 says
            // two length bytes follow, 0x01 0x2C giving 300; tag 0x9A has a one-byte length of 3.
            var tlv = new byte[] { 0x5F, 0x20, 0x82, 0x01, 0x2C }.Concat(name).Concat(new byte[] { 0x9A, 0x03, 0x26, 0x12, 0x10 }).ToArray();

            var tags = tlv.Split();

            Assert.Equal(name, tags[BoricaTransactionEnum.CardholderName]);
            Assert.Equal(new byte[] { 0x26, 0x12, 0x10 }, tags[BoricaTransactionEnum.TransactionDate]);
        }

        [Fact]
        public void DatecsResponseReadsBackTheGeneratorsFrame()
        {
            var frame = new DatecsPinPadCommandsGenerator().Purchase(12.50m)[0];

            var response = DatecsPinPadResponse.CreateInstance<DatecsPinPadResponse>(frame);

            Assert.True(response.IsValid);
            // BinaryData must equal the frame without its first five bytes and its last byte.
            Assert.Equal(frame.Skip(5).Take(frame.Length - 6), response.BinaryData);
        }

        [Fact]
        public void AsciiAmountsConvertBothWays()
        {
            // Borica pads the amount in cents to twelve digits, 12.50 giving 000000001250, while
            // DSK writes the same 1250 unpadded.
            Assert.Equal("000000001250", BoricaConvert.GetString(BoricaConvert.Convert(12.50m)));
            Assert.Equal(1250, BoricaConvert.Convert("000000001250"u8.ToArray()));
            Assert.Equal((long)BoricaPinPadErrorEnum.RejectBorica, BoricaConvert.Convert("08"u8.ToArray()));
            Assert.Equal("1250", DskConvert.GetString(DskConvert.Convert(12.50m)));
            Assert.Equal(1250, DskConvert.Convert("1250"u8.ToArray()));
        }
    }
}
