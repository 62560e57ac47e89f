/*
 * Pins down the rules the jobs rest on: how replies parse, how levels scale, how CDT button
 * indexes map, and how the module behaves. Parser tests feed ASCII replies through a shared helper
 * that wraps the bytes in a ByteBuffer and a Response and hands them to ResponseParser with a
 * device map. The converter and mapper tests call static methods directly. The module tests drive
 * a Rig and wait on what it sent and received before asserting.
 */
using System.Linq;
using CCI.SimplSharp.Library.IO.Common;
using TaltaRio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on: how replies parse, how levels scale, how CDT button indexes map.
    /// </summary>
    public class ResponseParserTests
    {
        /// <summary>
        /// A null device falls back to CDT100_MKII, so calls without a type, such as the
        /// four-channel GTS and GRGB cases, parse as that device.
        /// </summary>
        private static Response Parse(string text, DeviceMap type = null)
        {
            ByteBuffer buffer = new ByteBuffer();
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
            buffer.Append(bytes, bytes.Length);
            return ResponseParser.Parse(type ?? DeviceMap.CDT100_MKII, new Response(buffer));
        }

        /// <summary>
        /// Joins one formatted item per channel from 1 to count with single spaces, e.g. count 2
        /// with "CH{0}" gives "CH1 CH2".
        /// </summary>
        private static string Channels(int count, string format)
        {
            return string.Join(" ", Enumerable.Range(1, count).Select(i => string.Format(format, i)));
        }

        [Fact]
        public void GtsTriesFifteenChannelsThenFourThenOne()
        {
            // On TIM_1000 each channel carries a single SC key, so every channel reports one
            // switch pin.
            var fifteen = Assert.IsType<ResponseLedAndSwitchStateList>(Parse("ACK GTS 0 " + Channels(15, "CH{0}R=1 CH{0}G=0 CH{0}B=0 CH{0}SC=1"), DeviceMap.TIM_1000));
            Assert.Equal(15, fifteen.GetLedCount());
            Assert.Equal(1, fifteen.GetSwitchPinCount(15));

            // The default device's four-channel form has three switch keys per channel, SC1 to
            // SC3, so pin 3 of channel 4 reads as set.
            var four = Assert.IsType<ResponseLedAndSwitchStateList>(Parse("ACK GTS 0 " + Channels(4, "CH{0}R=0 CH{0}G=0 CH{0}B=1 CH{0}SC1=0 CH{0}SC2=0 CH{0}SC3=1")));
            Assert.Equal(4, four.GetLedCount());
            Assert.True(four.GetSwitchPinState(4, 3));
            Assert.True(four.GetLedState(2, ColorMap.BLUE));

            // A nonzero channel number yields the single-channel type instead of a list.
            var one = Assert.IsType<ResponseLedState>(Parse("ACK GTS 1 CH1R=1 CH1G=0 CH1B=1 CH1SC=0", DeviceMap.C303D));
            Assert.Equal(1, one.GetChannel());
            Assert.True(one.GetState(ColorMap.BLUE));
        }

        [Fact]
        public void GrgbTriesFifteenChannelsBeforeFour()
        {
            // The blue value of each channel equals its channel number, so channel 15 reads 15
            // scaled by 257, which is 3855.
            var fifteen = Assert.IsType<ResponseLedBrightnessList>(Parse("ACK GRGB 0 " + Channels(15, "CH{0} 255 0 {0}"), DeviceMap.TIM_1000));
            Assert.Equal(15, fifteen.GetLedCount());
            Assert.Equal(15 * 257, fifteen.GetLedBrightness(15, ColorMap.BLUE));

            var four = Assert.IsType<ResponseLedBrightnessList>(Parse("ACK GRGB 0 " + Channels(4, "CH{0} 255 0 {0}")));
            Assert.Equal(4, four.GetLedCount());
            // 255 times 257 is 65535, the full 16-bit level.
            Assert.Equal(65535, four.GetLedBrightness(1, ColorMap.RED));
        }

        [Fact]
        public void ChannelZeroIsTheListForm()
        {
            // Channel 0 broadcasts one state to the whole list, so entry 4 reads on.
            var phantoms = Assert.IsType<ResponsePhantomList>(Parse("ACK PP 0 1"));
            Assert.True(phantoms.GetState(4));
            Assert.IsType<ResponsePhantom>(Parse("ACK PP 2 1"));

            // The list length follows the device: 15 on TIM_1000 and 4 on CDT100_MKI.
            var colors = Assert.IsType<ResponseLedColorStateList>(Parse("ACK STS 0 B=1", DeviceMap.TIM_1000));
            Assert.Equal(15, colors.GetCount());
            Assert.Equal(4, Assert.IsType<ResponseLedColorStateList>(Parse("ACK SCH32 0 G=1", DeviceMap.CDT100_MKI)).GetCount());
            Assert.Equal(3, Assert.IsType<ResponseLedColorState>(Parse("ACK STS 3 B=1")).GetChannel());

            // 100 is the top of the CH32 range, so it scales to 65535.
            var levels = Assert.IsType<ResponseLedColorBrightnessList>(Parse("ACK SCH32B 0 R=100", DeviceMap.CDT100_MKI));
            Assert.Equal(65535, levels.GetValue(4));
            Assert.IsType<ResponseLedColorBrightness>(Parse("ACK STSB 2 R=100", DeviceMap.C303D));

            // Blue 1 scales to 257 in each of the 15 groups.
            var groups = Assert.IsType<ResponseLedColorBrightnessGroupList>(Parse("ACK SRGB 0 255 0 1", DeviceMap.TIM_1000));
            Assert.Equal(15, groups.GetCount());
            Assert.Equal(257, groups.GetBlue(15));
            Assert.IsType<ResponseLedColorBrightnessGroup>(Parse("ACK SRGB 3 255 0 1"));
        }

        [Fact]
        public void EqValueMayBeNegative()
        {
            // Kind 2 is HIGH, and -20 is the bottom of the EQ range, so the scaled value is 0.
            var eq = Assert.IsType<ResponseEQ>(Parse("ACK EQ 2 -20", DeviceMap.TIM_1000));
            Assert.Same(EQMap.HIGH, eq.GetKind());
            Assert.Equal(0, eq.GetValue());
        }

        /// <summary>
        /// Cases are too few color keys, a GRGB list with one channel, a bare minus sign, a missing
        /// channel number, an unknown command, a NACK and text with no known prefix.
        /// </summary>
        [Theory]
        [InlineData("ACK GTS 0 CH1R=1 CH1G=0")]
        [InlineData("ACK GRGB 0 CH1 1 2 3")]
        [InlineData("ACK EQ 1 -")]
        [InlineData("ACK GTS  CH1R=1 CH1G=0 CH1B=0 CH1SC=0")]
        [InlineData("ACK FU")]
        [InlineData("NACK BOGUS")]
        [InlineData("garbage")]
        public void MalformedOrUnknownRepliesArePlain(string reply)
        {
            // Compares the exact type, so any parsed subclass fails the test.
            Assert.Equal(typeof(Response), Parse(reply).GetType());
        }

        [Fact]
        public void ButtonStatusOnlyWithoutAck()
        {
            var button = Assert.IsType<ResponseButtonState>(Parse("BSTATUS B3=1"));
            Assert.Equal(3, button.GetIndex());
            Assert.True(button.GetState());

            // BSTATUS is recognised only without the ACK prefix.
            Assert.Equal(typeof(Response), Parse("ACK BSTATUS B3=1").GetType());
        }
    }

    public class LevelConverterTests
    {
        [Fact]
        public void EndsOfEachRangeRoundTrip()
        {
            // Ranges against 0 to 65535 are RGB 0 to 255, CH32 10 to 100, TSB 0 to 100 and EQ -20
            // to 6.
            Assert.Equal(new ushort[] { 0, 255 }, new ushort[] { LevelConverter.ScaleFromCrestronRGB(0), LevelConverter.ScaleFromCrestronRGB(65535) });
            Assert.Equal(new ushort[] { 0, 65535 }, new ushort[] { LevelConverter.ScaleToCrestronRGB(0), LevelConverter.ScaleToCrestronRGB(255) });

            Assert.Equal(new ushort[] { 10, 100 }, new ushort[] { LevelConverter.ScaleFromCrestronCH32(0), LevelConverter.ScaleFromCrestronCH32(65535) });
            Assert.Equal(new ushort[] { 0, 65535 }, new ushort[] { LevelConverter.ScaleToCrestronCH32(10), LevelConverter.ScaleToCrestronCH32(100) });

            Assert.Equal(new ushort[] { 0, 100 }, new ushort[] { LevelConverter.ScaleFromCrestronTSB(0), LevelConverter.ScaleFromCrestronTSB(65535) });
            Assert.Equal(new ushort[] { 0, 65535 }, new ushort[] { LevelConverter.ScaleToCrestronTSB(0), LevelConverter.ScaleToCrestronTSB(100) });

            Assert.Equal(new short[] { -20, 6 }, new short[] { LevelConverter.ScaleFromCrestronEQ(0), LevelConverter.ScaleFromCrestronEQ(65535) });
            Assert.Equal(new ushort[] { 0, 65535 }, new ushort[] { LevelConverter.ScaleToCrestronEQ(-20), LevelConverter.ScaleToCrestronEQ(6) });
        }
    }

    public class ChannelMapperTests
    {
        /// <summary>
        /// The table holds for both CDT variants alike, and index 13 maps to channel 0 and switch
        /// 0.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 1)]
        [InlineData(5, 1, 2)]
        [InlineData(8, 2, 3)]
        [InlineData(12, 4, 3)]
        [InlineData(13, 0, 0)]
        public void CdtIndexesMapToChannelAndSwitch(ushort index, ushort channel, ushort sw)
        {
            foreach (DeviceMap cdt in new[] { DeviceMap.CDT100_MKII, DeviceMap.CDT100_MKIII })
            {
                Assert.Equal(channel, ChannelMapper.MapChannel(cdt, index));
                Assert.Equal(sw, ChannelMapper.MapSwitch(cdt, index));
            }
        }

        [Fact]
        public void OtherDevicesPassTheIndexThroughOnSwitchOne()
        {
            // On other devices the index passes through as the channel and the switch is always 1.
            Assert.Equal(13, ChannelMapper.MapChannel(DeviceMap.CDT100_MKI, 13));
            Assert.Equal(1, ChannelMapper.MapSwitch(DeviceMap.TIM_1000, 13));
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, so these rigs never run in parallel.
    /// </summary>
    [Collection("module")]
    public class ModuleRuleTests
    {
        [Fact]
        public void ControlCommandBeforeInitializationIsDropped()
        {
            Rig rig = new Rig(1, 3, 0);
            // Waits until "GRGB 0" has been received, which the wait message names as the last
            // init query.
            Rig.Until(() => rig.Received.Contains("GRGB 0"), 5, "the last init query");

            rig.Pulse("PHANTOM_ON[1]");
            // The passthrough is set after the pulse, so once "FU" arrives any PP command from the
            // pulse would already have come before it.
            rig.Set("PASSTHROUGH_TEXT", "FU");

            rig.WaitForReceived("FU");
            Assert.DoesNotContain("PP 1 1", rig.Received);
        }

        [Fact]
        public void ButtonPastTheFourOutputsIsIgnored()
        {
            Rig rig = Rig.Ready(1);
            // Button presses are sent only after the unit has received an SASIP command.
            Rig.Until(() => rig.Received.Any(c => c.StartsWith("SASIP")), 5, "the unit to learn where buttons go");

            rig.Unit.PressButton(7, 1);
            rig.Unit.PressButton(1, 1);

            // Waiting for button 1 puts any change from the earlier press of 7 ahead of it. The
            // next line therefore shows that press produced none.
            rig.WaitFor("BUTTON_PRESSED[1]", "1");
            Assert.Equal(new[] { "BUTTON_PRESSED[1]=1" }, rig.Changes.Where(c => c.StartsWith("BUTTON")));
            Assert.Equal("1", rig.Module.Get("IS_COMMUNICATING"));
        }
    }
}
