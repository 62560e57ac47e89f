/*
 * Drives one module per test through its inputs and checks its outputs against a simulated unit.
 * Each test builds a Rig, which starts the module against a fresh unit on a free port; most tests
 * first wait for the module to report itself initialized. Each test then pulses or sets inputs and
 * polls outputs with WaitFor, since replies arrive on the unit's listener thread rather than
 * during the call. The unit's received commands, the output changes and the traces are kept in
 * queues, so a test can check a value that has already been overwritten.
 */
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job of the module, each through its inputs and outputs. Serial, since the last
    /// one takes its unit away for a while.
    /// </summary>
    [Collection("module")]
    public class JobTests
    {
        [Theory]
        [InlineData(0, "SARMC 1;PP 2 1;SCH32 3 G=1;SCH32B 1 R=100;SCH32B 2 R=150;SCH32B 3 R=5;switch 4 1 1",
            "SWITCH_ADDRESS_TEXT=A;IP_ADDRESS_TEXT=127.0.0.1;ARM_C_MIC_IS_UP=1;PHANTOM_IS_ON[2]=1;LED_G_IS_ON[3]=1;LED_R_BRIGHT_LEVEL[1]=65535;LED_R_BRIGHT_LEVEL[2]=65535;LED_R_BRIGHT_LEVEL[3]=0;SWITCH_CH4_IS_ON[1]=1")]
        [InlineData(1, "SARMC 1;PP 2 1;STS 3 B=1;SRGB 1 255 0 0;switch 4 3 1",
            "SWITCH_ADDRESS_TEXT=A;IP_ADDRESS_TEXT=127.0.0.1;ARM_C_MIC_IS_UP=1;PHANTOM_IS_ON[2]=1;LED_B_IS_ON[3]=1;LED_R_BRIGHT_LEVEL[1]=65535;LED_G_BRIGHT_LEVEL[2]=2570;SWITCH_CH4_IS_ON[3]=1")]
        [InlineData(2, "SARMC 1;PP 2 1;STS 3 B=1;SRGB 1 255 0 0;switch 4 3 1",
            "SWITCH_ADDRESS_TEXT=A;IP_ADDRESS_TEXT=127.0.0.1;ARM_C_MIC_IS_UP=1;PHANTOM_IS_ON[2]=1;LED_B_IS_ON[3]=1;LED_R_BRIGHT_LEVEL[1]=65535;LED_G_BRIGHT_LEVEL[2]=2570;SWITCH_CH4_IS_ON[3]=1")]
        [InlineData(3, "STS 1 B=1;STSB 1 R=50;STSB 1 G=0",
            "LED_B_IS_ON[1]=1;LED_R_BRIGHT_LEVEL[1]=32767;LED_G_BRIGHT_LEVEL[1]=0")]
        [InlineData(4, "APT 2;TRACKING 1;NOISESUP 1;EQ 0 6;STS 15 B=1;SRGB 15 255 0 0",
            "IP_ADDRESS_TEXT=127.0.0.1;APT_IS_ACTIVE[3]=1;TRACKING_IS_ON=1;NOISESUP_IS_ON=1;EQ_LEVEL[1]=65535;EQ_LEVEL[2]=50411;LED_B_IS_ON[15]=1;LED_R_BRIGHT_LEVEL[15]=65535")]
        [InlineData(5, "SARMC 1;STS 3 B=1;SRGB 1 255 0 0;switch 4 3 1",
            "SWITCH_ADDRESS_TEXT=A;IP_ADDRESS_TEXT=127.0.0.1;ARM_C_MIC_IS_UP=1;LED_B_IS_ON[3]=1;LED_R_BRIGHT_LEVEL[1]=65535;LED_G_BRIGHT_LEVEL[2]=2570;SWITCH_CH4_IS_ON[3]=1")]
        public void StartAndConnectFillsTheModelsOutputs(int deviceType, string unitState, string expected)
        {
            // The setup strings are applied to the unit through Rig before the module starts, so
            // the module's first poll reads them; "switch 4 1 1" sets a switch pin, and anything
            // else must be acknowledged.
            Rig rig = Rig.Ready(deviceType, unitState.Split(';'));

            Assert.Equal("1", rig.Module.Get("IS_COMMUNICATING"));
            string[] outputs = expected.Split(';');
            // Rebuilding each expected name=value pair from Module.Get compares the whole row at
            // once, so a failure shows every output that differs, not just the first.
            Assert.Equal(outputs, outputs.Select(o => o.Split('=')[0] + "=" + rig.Module.Get(o.Split('=')[0])));
        }

        [Fact]
        public void ReinitializeResetsTheOutputsThenFillsThemAgain()
        {
            Rig rig = Rig.Ready(1, "SARMC 1");

            rig.Pulse("REINITIALIZE");

            // Changes keeps every output change, so the brief drop to 0 is still found after the
            // module has filled the outputs again.
            Assert.Contains("IS_INITIALIZED=0", rig.Changes);
            Assert.Contains("ARM_C_MIC_IS_UP=0", rig.Changes);
            rig.WaitFor("IS_INITIALIZED", "1");
            Assert.Equal("1", rig.Module.Get("ARM_C_MIC_IS_UP"));
        }

        [Fact]
        public void EnableDebugTracesWhileHeld()
        {
            Rig rig = Rig.Ready(1);

            rig.Set("ENABLE_DEBUG", "1");
            rig.WaitFor("DEBUG_ENABLED", "1");
            rig.Pulse("POLL");
            Assert.Contains("TaltaRio[127.0.0.1][PollFull]", rig.Traces);
            // Waiting for the trace of the poll's last reply keeps the first poll's late traces
            // out of the count taken below.
            Rig.Until(() => rig.Traces.Contains("TaltaRio[127.0.0.1][ProcessLedBrightnessListResponse]"), 5, "the poll's last reply traced");

            rig.Set("ENABLE_DEBUG", "0");
            rig.WaitFor("DEBUG_ENABLED", "0");
            int traced = rig.Traces.Count;
            rig.Pulse("POLL");
            Assert.Equal(traced, rig.Traces.Count);
        }

        [Fact]
        public void EnablePassbackShowsEveryReply()
        {
            Rig rig = Rig.Ready(1);

            rig.Set("ENABLE_PASSBACK", "1");
            rig.WaitFor("PASSBACK_ENABLED", "1");
            rig.Pulse("POLL");

            // With no setup, the simulator answers GRGB 0 with its default level of 10 for each
            // colour on all four channels, which gives this exact reply text.
            rig.WaitFor("PASSBACK_TEXT", "ACK GRGB 0 CH1 10 10 10 CH2 10 10 10 CH3 10 10 10 CH4 10 10 10");
            // PASSBACK_TEXT has since been overwritten by later replies, so the GARMC reply is
            // looked for in the change history instead.
            Assert.Contains("PASSBACK_TEXT=ACK GARMC 0", rig.Changes);
            rig.Set("ENABLE_PASSBACK", "0");
            rig.WaitFor("PASSBACK_ENABLED", "0");
        }

        [Fact]
        public void PassthroughReachesTheUnitBeforeInitialization()
        {
            // a 4-channel module against a 1-channel unit: its LED poll never parses, so it never
            // initializes
            Rig rig = new Rig(1, 3, 0);

            // The unit's received log shows that the text was sent even though the module has not
            // initialized, and the next assert confirms that it still has not.
            rig.Set("PASSTHROUGH_TEXT", "FU");

            rig.WaitForReceived("FU");
            Assert.Equal("0", rig.Module.Get("IS_INITIALIZED"));
        }

        [Fact]
        public void PollShowsASwitchChangedOnTheUnit()
        {
            Rig rig = Rig.Ready(1);

            // The pin changes only in the unit's state; the module sees it only when the next poll
            // reads the switch fields.
            rig.Unit.SetSwitch(2, 3, 1);
            rig.Pulse("POLL");

            rig.WaitFor("SWITCH_CH2_IS_ON[3]", "1");
        }

        [Fact]
        public void ArmMicUpDownToggle()
        {
            Rig rig = Rig.Ready(1);

            rig.Pulse("ARM_C_MIC_UP");
            rig.WaitFor("ARM_C_MIC_IS_UP", "1");
            rig.Pulse("ARM_C_MIC_DOWN");
            rig.WaitFor("ARM_C_MIC_IS_UP", "0");
            rig.Pulse("ARM_C_MIC_TOGGLE");
            rig.WaitFor("ARM_C_MIC_IS_UP", "1");
        }

        [Fact]
        public void PhantomAllAndEach()
        {
            Rig rig = Rig.Ready(0);

            rig.Pulse("PHANTOM_ALL_ON");
            rig.WaitFor("PHANTOM_IS_ON[4]", "1");
            rig.Pulse("PHANTOM_OFF[2]");
            rig.WaitFor("PHANTOM_IS_ON[2]", "0");
            rig.Pulse("PHANTOM_TOGGLE[2]");
            rig.WaitFor("PHANTOM_IS_ON[2]", "1");
            rig.Pulse("PHANTOM_ALL_OFF");
            rig.WaitFor("PHANTOM_IS_ON[1]", "0");
            rig.Pulse("PHANTOM_ON[3]");
            rig.WaitFor("PHANTOM_IS_ON[3]", "1");
            // After ALL_OFF, only channel 3 was turned back on, so channel 4 must have stayed off.
            Assert.Equal("0", rig.Module.Get("PHANTOM_IS_ON[4]"));
        }

        [Fact]
        public void LedStatesAllAndEach()
        {
            Rig rig = Rig.Ready(2);

            foreach (string x in new[] { "R", "G", "B" })
            {
                rig.Pulse("LED_" + x + "_ALL_ON");
                rig.WaitFor("LED_" + x + "_IS_ON[4]", "1");
                rig.Pulse("LED_" + x + "_OFF[2]");
                rig.WaitFor("LED_" + x + "_IS_ON[2]", "0");
                rig.Pulse("LED_" + x + "_TOGGLE[2]");
                rig.WaitFor("LED_" + x + "_IS_ON[2]", "1");
                rig.Pulse("LED_" + x + "_ALL_OFF");
                rig.WaitFor("LED_" + x + "_IS_ON[1]", "0");
                rig.Pulse("LED_" + x + "_ON[3]");
                rig.WaitFor("LED_" + x + "_IS_ON[3]", "1");
            }
        }

        [Fact]
        public void LedBrightnessAllAndEach()
        {
            Rig rig = Rig.Ready(1);

            rig.Set("LED_G_BRIGHT_SET[2]", "65535");
            rig.WaitFor("LED_G_BRIGHT_LEVEL[2]", "65535");
            rig.Set("LED_B_ALL_BRIGHT_SET", "0");
            rig.WaitFor("LED_B_BRIGHT_LEVEL[4]", "0");
            // The ALL form must also reach channel 1, and it must not disturb the green level set
            // on channel 2 just before.
            Assert.Equal("0", rig.Module.Get("LED_B_BRIGHT_LEVEL[1]"));
            Assert.Equal("65535", rig.Module.Get("LED_G_BRIGHT_LEVEL[2]"));
        }

        [Fact]
        public void PresetSaveThenLoadRestores()
        {
            Rig rig = Rig.Ready(5);

            rig.Pulse("PRESET_SAVE");
            // PRESET_SAVED is only pulsed, so by the time it is checked it may already be back at
            // 0; the change history is searched instead.
            Rig.Until(() => rig.Changes.Contains("PRESET_SAVED=1"), 5, "PRESET_SAVED to pulse");
            rig.Pulse("ARM_C_MIC_UP");
            rig.WaitFor("ARM_C_MIC_IS_UP", "1");
            rig.Pulse("PRESET_LOAD");
            // ARM was 0 when the preset was saved, so LOAD bringing it back to 0 shows that the
            // preset was restored.
            rig.WaitFor("ARM_C_MIC_IS_UP", "0");
        }

        [Fact]
        public void IdentifyFindAndDefaults()
        {
            Rig rig = Rig.Ready(4);

            rig.Pulse("IDENTIFY_UNIT_TOGGLE");
            rig.WaitFor("IDENTIFY_UNIT_IS_ON", "1");
            // The unit's own log confirms that the toggle sent ID 1, not only that the output
            // changed.
            rig.WaitForReceived("ID 1");
            rig.Pulse("IDENTIFY_UNIT_TOGGLE");
            rig.WaitFor("IDENTIFY_UNIT_IS_ON", "0");
            rig.WaitForReceived("ID 0");
            rig.Pulse("IDENTIFY_UNIT_ON");
            rig.WaitFor("IDENTIFY_UNIT_IS_ON", "1");
            rig.Pulse("IDENTIFY_UNIT_OFF");
            rig.WaitFor("IDENTIFY_UNIT_IS_ON", "0");

            rig.Pulse("FIND_UNIT");
            rig.WaitForReceived("FU");

            rig.Pulse("TRACKING_ON");
            rig.WaitFor("TRACKING_IS_ON", "1");
            rig.Pulse("DEFAULTS");
            // DEFAULTS makes the simulator build fresh settings with Tracking at 0.
            rig.WaitFor("TRACKING_IS_ON", "0");
        }

        [Fact]
        public void TrackingAndNoiseSuppression()
        {
            Rig rig = Rig.Ready(4);

            foreach (string x in new[] { "TRACKING", "NOISESUP" })
            {
                rig.Pulse(x + "_ON");
                rig.WaitFor(x + "_IS_ON", "1");
                rig.Pulse(x + "_TOGGLE");
                rig.WaitFor(x + "_IS_ON", "0");
                rig.Pulse(x + "_TOGGLE");
                rig.WaitFor(x + "_IS_ON", "1");
                rig.Pulse(x + "_OFF");
                rig.WaitFor(x + "_IS_ON", "0");
            }
        }

        [Fact]
        public void AptAndEQ()
        {
            Rig rig = Rig.Ready(4);
            // The simulator starts with APT 0, and the module numbers that value from 1.
            Assert.Equal("1", rig.Module.Get("APT_IS_ACTIVE[1]"));

            // APT_SET[4] selects unit value 3, and the other positions are expected to clear.
            rig.Pulse("APT_SET[4]");
            rig.WaitFor("APT_IS_ACTIVE[4]", "1");
            Assert.Equal("0", rig.Module.Get("APT_IS_ACTIVE[1]"));

            rig.Set("EQ_SET[1]", "52932");
            rig.WaitFor("EQ_LEVEL[1]", "52932");
            rig.Set("EQ_SET[2]", "0");
            rig.WaitFor("EQ_LEVEL[2]", "0");
            rig.Set("EQ_SET[3]", "65535");
            rig.WaitFor("EQ_LEVEL[3]", "65535");
            // The third EQ input is the unit's band 2, and full scale 65535 reaches the unit as 6,
            // the top of the simulator's -20 to 6 range. Likewise 52932 is 65535 × 21/26 rounded,
            // which is 1 dB.
            rig.WaitForReceived("EQ 2 6");
        }

        [Fact]
        public void ButtonPressedOnTheUnit()
        {
            Rig rig = Rig.Ready(1);
            // The simulator drops a button report until SASIP has given it an address, so the test
            // waits until that command has arrived.
            Rig.Until(() => rig.Received.Any(c => c.StartsWith("SASIP 127.0.0.1:")), 5, "the unit to learn where buttons go");

            rig.Unit.PressButton(2, 1);
            rig.WaitFor("BUTTON_PRESSED[2]", "1");
            rig.Unit.PressButton(2, 0);
            rig.WaitFor("BUTTON_PRESSED[2]", "0");
        }

        [Fact]
        public void UnitStopsAnsweringThenComesBack()
        {
            Rig rig = Rig.Ready(1);

            rig.Unit.Stop();
            Stopwatch watch = Stopwatch.StartNew();
            rig.Pulse("POLL");
            // three replies missed at 5 s each, then the reinitialize 3 s after the strikeout
            rig.WaitFor("IS_COMMUNICATING", "0", 25);
            // Three missed replies at 5 s each plus 3 s make about 18 s, so the test allows a few
            // seconds either way.
            Assert.InRange(watch.Elapsed.TotalSeconds, 17, 22);
            Assert.Equal("0", rig.Module.Get("IS_INITIALIZED"));

            // Start binds to Port again, which the first Start set to the chosen port, so the unit
            // returns on the address the module is still polling.
            rig.Unit.Start();
            rig.WaitFor("IS_INITIALIZED", "1", 15);
            Assert.Equal("1", rig.Module.Get("IS_COMMUNICATING"));
        }
    }
}
