/*
 * Connects a SIMPL program to one TaltaRio.TaltaRioDevice: input signals become device calls, and
 * device events become output signals. LogosSplusInitialize creates every join and binds each
 * input to its handler, and LogosSimplSharpInitialize creates DEVICE. FunctionMain then clears the
 * outputs, subscribes to the device events, pauses, and calls Configure with the parameter values.
 * Most command handlers pass either a fixed code or the pressed element's array index to a single
 * DEVICE method. Every device event handler checks that the device's IP equals the IP_ADDRESS
 * parameter before writing outputs. Level and address feedback is cached so that those outputs are
 * written only when the value changes.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_TALTARIO_DEVICE_V3_3_1
{
    /// <summary>
    /// Each instance wraps its own device object, signal fields and feedback caches. The
    /// g_criticalSection declared near the end is static, so every instance of this class in the
    /// program shares it.
    /// </summary>
    public class UserModuleClass_TALTARIO_DEVICE_V3_3_1 : SplusObject
    {
        /// <summary>
        /// Single digital inputs use joins 0 to 27, one join each. LogosSplusInitialize passes each
        /// constant to AddDigitalInput, which also files the input under that join in the base
        /// class's list.
        /// </summary>
        private const uint REINITIALIZE__DigitalInput__ = 0u;
        private const uint ENABLE_DEBUG__DigitalInput__ = 1u;
        private const uint POLL__DigitalInput__ = 2u;
        private const uint ENABLE_PASSBACK__DigitalInput__ = 3u;
        private const uint ARM_C_MIC_DOWN__DigitalInput__ = 4u;
        private const uint ARM_C_MIC_UP__DigitalInput__ = 5u;
        private const uint ARM_C_MIC_TOGGLE__DigitalInput__ = 6u;
        private const uint PRESET_SAVE__DigitalInput__ = 7u;
        private const uint PRESET_LOAD__DigitalInput__ = 8u;
        private const uint PHANTOM_ALL_OFF__DigitalInput__ = 9u;
        private const uint PHANTOM_ALL_ON__DigitalInput__ = 10u;
        private const uint LED_R_ALL_OFF__DigitalInput__ = 11u;
        private const uint LED_R_ALL_ON__DigitalInput__ = 12u;
        private const uint LED_G_ALL_OFF__DigitalInput__ = 13u;
        private const uint LED_G_ALL_ON__DigitalInput__ = 14u;
        private const uint LED_B_ALL_OFF__DigitalInput__ = 15u;
        private const uint LED_B_ALL_ON__DigitalInput__ = 16u;
        private const uint IDENTIFY_UNIT_OFF__DigitalInput__ = 17u;
        private const uint IDENTIFY_UNIT_ON__DigitalInput__ = 18u;
        private const uint IDENTIFY_UNIT_TOGGLE__DigitalInput__ = 19u;
        private const uint FIND_UNIT__DigitalInput__ = 20u;
        private const uint DEFAULTS__DigitalInput__ = 21u;
        private const uint TRACKING_OFF__DigitalInput__ = 22u;
        private const uint TRACKING_ON__DigitalInput__ = 23u;
        private const uint TRACKING_TOGGLE__DigitalInput__ = 24u;
        private const uint NOISESUP_OFF__DigitalInput__ = 25u;
        private const uint NOISESUP_ON__DigitalInput__ = 26u;
        private const uint NOISESUP_TOGGLE__DigitalInput__ = 27u;
        /// <summary>
        /// An array constant is a base join, and the array fills consecutive joins from that base.
        /// APT_SET has four elements on joins 28 to 31, so PHANTOM_OFF starts at 32, PHANTOM_ON at
        /// 36 and PHANTOM_TOGGLE at 40. Changing an element count means moving every later base by
        /// the same amount.
        /// </summary>
        private const uint APT_SET__DigitalInput__ = 28u;
        private const uint PHANTOM_OFF__DigitalInput__ = 32u;
        private const uint PHANTOM_ON__DigitalInput__ = 36u;
        private const uint PHANTOM_TOGGLE__DigitalInput__ = 40u;
        /// <summary>
        /// The nine LED command arrays have fifteen elements each, so their bases step by 15.
        /// LED_R_OFF spans 44 to 58 and LED_R_ON spans 59 to 73, and LED_B_TOGGLE, the last, ends
        /// on 178.
        /// </summary>
        private const uint LED_R_OFF__DigitalInput__ = 44u;
        private const uint LED_R_ON__DigitalInput__ = 59u;
        private const uint LED_R_TOGGLE__DigitalInput__ = 74u;
        private const uint LED_G_OFF__DigitalInput__ = 89u;
        private const uint LED_G_ON__DigitalInput__ = 104u;
        private const uint LED_G_TOGGLE__DigitalInput__ = 119u;
        private const uint LED_B_OFF__DigitalInput__ = 134u;
        private const uint LED_B_ON__DigitalInput__ = 149u;
        private const uint LED_B_TOGGLE__DigitalInput__ = 164u;
        /// <summary>
        /// Serial and analog inputs share one join numbering. The passthrough string takes 0, and
        /// the three all-LED brightness values take 1 to 3.
        /// </summary>
        private const uint PASSTHROUGH_TEXT__AnalogSerialInput__ = 0u;
        private const uint LED_R_ALL_BRIGHT_SET__AnalogSerialInput__ = 1u;
        private const uint LED_G_ALL_BRIGHT_SET__AnalogSerialInput__ = 2u;
        private const uint LED_B_ALL_BRIGHT_SET__AnalogSerialInput__ = 3u;
        /// <summary>
        /// EQ_SET has three elements on joins 4 to 6. The per-LED brightness arrays of fifteen
        /// therefore start at 7, 22 and 37 and end at 21, 36 and 51.
        /// </summary>
        private const uint EQ_SET__AnalogSerialInput__ = 4u;
        private const uint LED_R_BRIGHT_SET__AnalogSerialInput__ = 7u;
        private const uint LED_G_BRIGHT_SET__AnalogSerialInput__ = 22u;
        private const uint LED_B_BRIGHT_SET__AnalogSerialInput__ = 37u;
        /// <summary>
        /// Single digital outputs take joins 0 to 9. The output arrays that follow use the same
        /// base-plus-count layout as the input arrays.
        /// </summary>
        private const uint IS_COMMUNICATING__DigitalOutput__ = 0u;
        private const uint IS_INITIALIZED__DigitalOutput__ = 1u;
        private const uint DEBUG_ENABLED__DigitalOutput__ = 2u;
        private const uint UNUSED__DigitalOutput__ = 3u;
        private const uint PASSBACK_ENABLED__DigitalOutput__ = 4u;
        private const uint ARM_C_MIC_IS_UP__DigitalOutput__ = 5u;
        private const uint PRESET_SAVED__DigitalOutput__ = 6u;
        private const uint IDENTIFY_UNIT_IS_ON__DigitalOutput__ = 7u;
        private const uint TRACKING_IS_ON__DigitalOutput__ = 8u;
        private const uint NOISESUP_IS_ON__DigitalOutput__ = 9u;
        /// <summary>
        /// APT_IS_ACTIVE and PHANTOM_IS_ON have four elements each, on 10 to 13 and 14 to 17. Each
        /// LED state array has fifteen elements, so red spans 18 to 32, green 33 to 47 and blue 48
        /// to 62.
        /// </summary>
        private const uint APT_IS_ACTIVE__DigitalOutput__ = 10u;
        private const uint PHANTOM_IS_ON__DigitalOutput__ = 14u;
        private const uint LED_R_IS_ON__DigitalOutput__ = 18u;
        private const uint LED_G_IS_ON__DigitalOutput__ = 33u;
        private const uint LED_B_IS_ON__DigitalOutput__ = 48u;
        /// <summary>
        /// Each switch channel array has three elements, giving joins 63 to 65, 66 to 68, 69 to 71
        /// and 72 to 74. BUTTON_PRESSED then takes four joins, 75 to 78.
        /// </summary>
        private const uint SWITCH_CH1_IS_ON__DigitalOutput__ = 63u;
        private const uint SWITCH_CH2_IS_ON__DigitalOutput__ = 66u;
        private const uint SWITCH_CH3_IS_ON__DigitalOutput__ = 69u;
        private const uint SWITCH_CH4_IS_ON__DigitalOutput__ = 72u;
        private const uint BUTTON_PRESSED__DigitalOutput__ = 75u;
        /// <summary>
        /// Serial outputs 0 to 2 carry text. EQ_LEVEL's three elements take 3 to 5 in the same
        /// numbering, which is shared with the analog outputs.
        /// </summary>
        private const uint SWITCH_ADDRESS_TEXT__AnalogSerialOutput__ = 0u;
        private const uint IP_ADDRESS_TEXT__AnalogSerialOutput__ = 1u;
        private const uint PASSBACK_TEXT__AnalogSerialOutput__ = 2u;
        private const uint EQ_LEVEL__AnalogSerialOutput__ = 3u;
        /// <summary>
        /// The brightness level outputs have fifteen elements each: red on 6 to 20, green on 21 to
        /// 35 and blue on 36 to 50.
        /// </summary>
        private const uint LED_R_BRIGHT_LEVEL__AnalogSerialOutput__ = 6u;
        private const uint LED_G_BRIGHT_LEVEL__AnalogSerialOutput__ = 21u;
        private const uint LED_B_BRIGHT_LEVEL__AnalogSerialOutput__ = 36u;
        /// <summary>
        /// Parameters are read once in FunctionMain and handed to DEVICE.Configure. IP_ADDRESS is
        /// also compared with the device's IP in every device event handler.
        /// </summary>
        private const uint DEVICE_TYPE__Parameter__ = 10u;
        private const uint IP_PORT__Parameter__ = 11u;
        private const uint ADAPTER_TYPE__Parameter__ = 12u;
        private const uint BRIGHTNESS_TYPE__Parameter__ = 13u;
        private const uint IP_ADDRESS__Parameter__ = 14u;
        private const uint ADAPTER_IP_OVERRIDE__Parameter__ = 15u;

        /// <summary>
        /// Single-join command inputs. Each one gets one push handler in LogosSplusInitialize, and
        /// ENABLE_DEBUG and ENABLE_PASSBACK also get a release handler.
        /// </summary>
        private DigitalInput REINITIALIZE;
        private DigitalInput ENABLE_DEBUG;
        private DigitalInput POLL;
        private DigitalInput ENABLE_PASSBACK;
        private DigitalInput ARM_C_MIC_DOWN;
        private DigitalInput ARM_C_MIC_UP;
        private DigitalInput ARM_C_MIC_TOGGLE;
        private DigitalInput PRESET_SAVE;
        private DigitalInput PRESET_LOAD;
        private DigitalInput PHANTOM_ALL_OFF;
        private DigitalInput PHANTOM_ALL_ON;
        private DigitalInput LED_R_ALL_OFF;
        private DigitalInput LED_R_ALL_ON;
        private DigitalInput LED_G_ALL_OFF;
        private DigitalInput LED_G_ALL_ON;
        private DigitalInput LED_B_ALL_OFF;
        private DigitalInput LED_B_ALL_ON;
        private DigitalInput IDENTIFY_UNIT_OFF;
        private DigitalInput IDENTIFY_UNIT_ON;
        private DigitalInput IDENTIFY_UNIT_TOGGLE;
        private DigitalInput FIND_UNIT;
        private DigitalInput DEFAULTS;
        private DigitalInput TRACKING_OFF;
        private DigitalInput TRACKING_ON;
        private DigitalInput TRACKING_TOGGLE;
        private DigitalInput NOISESUP_OFF;
        private DigitalInput NOISESUP_ON;
        private DigitalInput NOISESUP_TOGGLE;
        /// <summary>
        /// Input arrays are used with 1-based indexes. The Add...Array helpers fill elements 1 to
        /// count, and the handlers find which element fired with GetLastModifiedArrayIndex.
        /// </summary>
        private InOutArray<DigitalInput> APT_SET;
        private InOutArray<DigitalInput> PHANTOM_OFF;
        private InOutArray<DigitalInput> PHANTOM_ON;
        private InOutArray<DigitalInput> PHANTOM_TOGGLE;
        private InOutArray<DigitalInput> LED_R_OFF;
        private InOutArray<DigitalInput> LED_R_ON;
        private InOutArray<DigitalInput> LED_R_TOGGLE;
        private InOutArray<DigitalInput> LED_G_OFF;
        private InOutArray<DigitalInput> LED_G_ON;
        private InOutArray<DigitalInput> LED_G_TOGGLE;
        private InOutArray<DigitalInput> LED_B_OFF;
        private InOutArray<DigitalInput> LED_B_ON;
        private InOutArray<DigitalInput> LED_B_TOGGLE;
        /// <summary>
        /// Free text sent to DEVICE.Passthrough on every change. LogosSplusInitialize creates it
        /// with a capacity of 1024.
        /// </summary>
        private StringInput PASSTHROUGH_TEXT;
        /// <summary>
        /// A change on one of these single analog inputs applies one brightness to every LED of a
        /// color. The arrays below target one LED or one EQ band per element.
        /// </summary>
        private AnalogInput LED_R_ALL_BRIGHT_SET;
        private AnalogInput LED_G_ALL_BRIGHT_SET;
        private AnalogInput LED_B_ALL_BRIGHT_SET;
        private InOutArray<AnalogInput> EQ_SET;
        private InOutArray<AnalogInput> LED_R_BRIGHT_SET;
        private InOutArray<AnalogInput> LED_G_BRIGHT_SET;
        private InOutArray<AnalogInput> LED_B_BRIGHT_SET;
        /// <summary>
        /// Status outputs, mostly written from device events. IDENTIFY_UNIT_IS_ON is the exception:
        /// the identify command handlers set it directly.
        /// </summary>
        private DigitalOutput IS_COMMUNICATING;
        private DigitalOutput IS_INITIALIZED;
        private DigitalOutput DEBUG_ENABLED;
        private DigitalOutput UNUSED;
        private DigitalOutput PASSBACK_ENABLED;
        private DigitalOutput ARM_C_MIC_IS_UP;
        private DigitalOutput PRESET_SAVED;
        private DigitalOutput IDENTIFY_UNIT_IS_ON;
        private DigitalOutput TRACKING_IS_ON;
        private DigitalOutput NOISESUP_IS_ON;
        /// <summary>
        /// Output arrays indexed from 1, matching the channel, LED, band or button numbers used to
        /// query the device event payloads.
        /// </summary>
        private InOutArray<DigitalOutput> APT_IS_ACTIVE;
        private InOutArray<DigitalOutput> PHANTOM_IS_ON;
        private InOutArray<DigitalOutput> LED_R_IS_ON;
        private InOutArray<DigitalOutput> LED_G_IS_ON;
        private InOutArray<DigitalOutput> LED_B_IS_ON;
        private InOutArray<DigitalOutput> SWITCH_CH1_IS_ON;
        private InOutArray<DigitalOutput> SWITCH_CH2_IS_ON;
        private InOutArray<DigitalOutput> SWITCH_CH3_IS_ON;
        private InOutArray<DigitalOutput> SWITCH_CH4_IS_ON;
        private InOutArray<DigitalOutput> BUTTON_PRESSED;
        /// <summary>
        /// Text feedback. The two address outputs are rewritten only when the reported text differs
        /// from the SWITCHADDRESS and IPADDRESS caches.
        /// </summary>
        private StringOutput SWITCH_ADDRESS_TEXT;
        private StringOutput IP_ADDRESS_TEXT;
        private StringOutput PASSBACK_TEXT;
        /// <summary>
        /// Level feedback outputs. Each one is mirrored in EQLEVEL or one of the LED level caches,
        /// so an identical repeated report is not written again.
        /// </summary>
        private InOutArray<AnalogOutput> EQ_LEVEL;
        private InOutArray<AnalogOutput> LED_R_BRIGHT_LEVEL;
        private InOutArray<AnalogOutput> LED_G_BRIGHT_LEVEL;
        private InOutArray<AnalogOutput> LED_B_BRIGHT_LEVEL;
        /// <summary>
        /// Module parameters. DEVICE_TYPE, IP_PORT, ADAPTER_TYPE, BRIGHTNESS_TYPE and
        /// ADAPTER_IP_OVERRIDE are used only as arguments to Configure in this class.
        /// </summary>
        private UShortParameter DEVICE_TYPE;
        private UShortParameter IP_PORT;
        private UShortParameter ADAPTER_TYPE;
        private UShortParameter BRIGHTNESS_TYPE;
        private StringParameter IP_ADDRESS;
        private StringParameter ADAPTER_IP_OVERRIDE;

        /// <summary>
        /// Created in LogosSimplSharpInitialize, subscribed to in FunctionMain and called by every
        /// input handler. Those handlers use it directly, so it must exist before any input fires.
        /// </summary>
        private TaltaRio.TaltaRioDevice DEVICE;
        /// <summary>
        /// Last EQ level written for each band. It has four slots so that bands 1 to 3 index it
        /// directly; slot 0 is never written and stays zero.
        /// </summary>
        private ushort[] EQLEVEL;
        /// <summary>
        /// Last brightness written for each LED of a color. There are sixteen slots so that LED
        /// numbers 1 to 15 index directly; slot 0 stays zero.
        /// </summary>
        private ushort[] LEDREDLEVEL;
        private ushort[] LEDGREENLEVEL;
        private ushort[] LEDBLUELEVEL;
        /// <summary>
        /// Last switch address and IP address text written to the outputs. ONADDRESSCHANGE compares
        /// new reports against these to skip unchanged values.
        /// </summary>
        private CrestronString SWITCHADDRESS;
        private CrestronString IPADDRESS;
        /// <summary>
        /// NVRAM structure handed to the base class. SplusNVRAM declares no fields, so nothing is
        /// kept in it.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Drives the status, state and level outputs to zero and clears the text outputs. It also
        /// zeroes the level caches and empties the address strings, so caches and outputs agree
        /// before the device starts reporting. FunctionMain calls it before subscribing to the
        /// device events.
        /// </summary>
        private void RESETALLINFO(SplusExecutionContext context)
        {
            IS_COMMUNICATING.Value = 0;
            IS_INITIALIZED.Value = 0;
            DEBUG_ENABLED.Value = 0;
            PASSBACK_ENABLED.Value = 0;
            ARM_C_MIC_IS_UP.Value = 0;
            PRESET_SAVED.Value = 0;
            IDENTIFY_UNIT_IS_ON.Value = 0;
            TRACKING_IS_ON.Value = 0;
            NOISESUP_IS_ON.Value = 0;

            // Loop bounds must match the array sizes created in LogosSplusInitialize: four APT
            // outputs here and four phantom outputs below.
            for (ushort i = 1; i <= 4; i++)
                APT_IS_ACTIVE[i].Value = 0;

            for (ushort i = 1; i <= 4; i++)
                PHANTOM_IS_ON[i].Value = 0;

            // Red, green and blue state outputs for LEDs 1 to 15, cleared in one pass.
            for (ushort i = 1; i <= 15; i++)
            {
                LED_R_IS_ON[i].Value = 0;
                LED_G_IS_ON[i].Value = 0;
                LED_B_IS_ON[i].Value = 0;
            }

            // Three outputs for each of the four switch channels.
            for (ushort i = 1; i <= 3; i++)
            {
                SWITCH_CH1_IS_ON[i].Value = 0;
                SWITCH_CH2_IS_ON[i].Value = 0;
                SWITCH_CH3_IS_ON[i].Value = 0;
                SWITCH_CH4_IS_ON[i].Value = 0;
            }

            // Outputs and caches are zeroed together so they stay equal. If the red cache for an
            // LED were left at 80 while its output read 0, a later report of 80 would match the
            // cache and be skipped, and the output would stay at 0.
            for (ushort i = 1; i <= 15; i++)
            {
                LED_R_BRIGHT_LEVEL[i].Value = 0;
                LED_G_BRIGHT_LEVEL[i].Value = 0;
                LED_B_BRIGHT_LEVEL[i].Value = 0;

                LEDREDLEVEL[i] = 0;
                LEDGREENLEVEL[i] = 0;
                LEDBLUELEVEL[i] = 0;
            }

            // EQ bands 1 to 3 are cleared as output and cache together, for the same reason as the
            // LED levels.
            for (ushort i = 1; i <= 3; i++)
            {
                EQ_LEVEL[i].Value = 0;
                EQLEVEL[i] = 0;
            }

            PASSBACK_TEXT.UpdateValue("");

            // The address caches are emptied along with their outputs, so any non-empty address
            // reported later differs from the cache and is written out by ONADDRESSCHANGE.
            for (ushort i = 1; i <= 15; i++)
            {
                SWITCH_ADDRESS_TEXT.UpdateValue("");
                IP_ADDRESS_TEXT.UpdateValue("");

                SWITCHADDRESS.UpdateValue("");
                IPADDRESS.UpdateValue("");
            }
        }

        /// <summary>
        /// Builds a new ASCII CrestronString with capacity 255 owned by this module. The handlers
        /// use it for per-call locals, and LogosSplusInitialize uses it for the two address caches.
        /// </summary>
        private CrestronString NewLocalString()
        {
            return new CrestronString(CrestronStringEncoding.eEncodingASCII, 255, this);
        }

        /// <summary>
        /// Writes the device's debug text to the trace output, but only for the device that matches
        /// IP_ADDRESS. Like the other device event handlers, it has no catch block. An exception
        /// from GetIP or Trace therefore passes through the finally block to whatever raised the
        /// event.
        /// </summary>
        public void ONDEBUGCHANGE(object sender, TaltaRio.StringEventArgs ARGS)
        {
            // The sender is always the TaltaRioDevice whose events were subscribed in
            // FunctionMain, so this cast holds for every event wired here.
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            // A fresh local string on each call rather than a shared field, so two overlapping
            // calls do not share a buffer.
            CrestronString deviceIp = NewLocalString();
            try
            {
                // The delegate start call runs before any signal is touched. The matching
                // ObjectFinallyHandler in the finally block runs even if a later step throws.
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                // Only a device whose reported IP equals the IP_ADDRESS parameter may drive this
                // module. For any other IP, the event is dropped without a trace.
                if (deviceIp == IP_ADDRESS)
                    Trace("{0}", ARGS.payload);
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the device's communicating flag, unchanged, to IS_COMMUNICATING when the IP
        /// matches.
        /// </summary>
        public void ONCOMMUNICATINGCHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                // On a mismatch IS_COMMUNICATING keeps its last value, which is zero after
                // RESETALLINFO until a matching event arrives.
                if (deviceIp == IP_ADDRESS)
                    IS_COMMUNICATING.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the device's initialized flag to IS_INITIALIZED for the matching device only.
        /// </summary>
        public void ONINITIALIZEDCHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                // Same IP filter as the other handlers. The payload is written as it arrives, with
                // no cache or change check.
                if (deviceIp == IP_ADDRESS)
                    IS_INITIALIZED.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Reports the device's debug setting on DEBUG_ENABLED. The ENABLE_DEBUG handlers only send
        /// SetDebug, so this output changes only when the device raises this event.
        /// </summary>
        public void ONDEBUGENABLECHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                // Written on every matching event, even when the value is unchanged.
                if (deviceIp == IP_ADDRESS)
                    DEBUG_ENABLED.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// PASSBACK_ENABLED follows this device event. The ENABLE_PASSBACK input handlers never
        /// write it directly.
        /// </summary>
        public void ONPASSBACKENABLECHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                    PASSBACK_ENABLED.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Publishes the device's switch address and IP address text, each only when it differs
        /// from its cached copy, and updates the cache after each write. If IPADDRESS already holds
        /// the newly reported IP text, IP_ADDRESS_TEXT is left alone, while SWITCH_ADDRESS_TEXT is
        /// still written if the switch address has changed.
        /// </summary>
        public void ONADDRESSCHANGE(object sender, TaltaRio.AddressStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            CrestronString switchAddress = NewLocalString();
            CrestronString ipAddress = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    // Both values are copied into 255-capacity locals first, so the comparison,
                    // the output and the cache update all use the same text.
                    switchAddress.UpdateValue(ARGS.payload.GetSwitchAddress());
                    ipAddress.UpdateValue(ARGS.payload.GetIpAddress());

                    if (switchAddress != SWITCHADDRESS)
                    {
                        // The output is written before the cache. If MakeString throws, the cache
                        // keeps its old value, and the next identical report is written again.
                        MakeString(SWITCH_ADDRESS_TEXT, "{0}", switchAddress);
                        SWITCHADDRESS.UpdateValue(switchAddress);
                    }

                    if (ipAddress != IPADDRESS)
                    {
                        MakeString(IP_ADDRESS_TEXT, "{0}", ipAddress);
                        IPADDRESS.UpdateValue(ipAddress);
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the arm state returned by the payload's GetState to ARM_C_MIC_IS_UP for the
        /// matching device.
        /// </summary>
        public void ONARMCCHANGE(object sender, TaltaRio.ArmStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                // The state is read from the payload only after the IP check passes.
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                    ARM_C_MIC_IS_UP.Value = ARGS.payload.GetState();
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the phantom state of channels 1 to 4 from the payload to PHANTOM_IS_ON. Channel
        /// 2, for example, drives element 2, which is join 15.
        /// </summary>
        public void ONPHANTOMCHANGE(object sender, TaltaRio.PhantomStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                // All four channels are written on every matching event, without a change check.
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    for (ushort i = 1; i <= 4; i++)
                        PHANTOM_IS_ON[i].Value = ARGS.payload.GetState(i);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Updates the on/off state and brightness of all fifteen LEDs in each color from one
        /// payload. Color codes are 1 for red, 2 for green and 3 for blue, the same codes the LED
        /// command handlers pass to DEVICE. State outputs are written on every matching event,
        /// while brightness outputs are written only when the value differs from the cache.
        /// </summary>
        public void ONLEDCHANGE(object sender, TaltaRio.LedStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            ushort redLevel = 0;
            ushort greenLevel = 0;
            ushort blueLevel = 0;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                // The three level locals are reused for each LED inside the loop.
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    for (ushort i = 1; i <= 15; i++)
                    {
                        // State is written unconditionally; only the brightness levels below go
                        // through the cache.
                        LED_R_IS_ON[i].Value = ARGS.payload.GetState(i, 1);
                        LED_G_IS_ON[i].Value = ARGS.payload.GetState(i, 2);
                        LED_B_IS_ON[i].Value = ARGS.payload.GetState(i, 3);

                        redLevel = ARGS.payload.GetBrightness(i, 1);
                        greenLevel = ARGS.payload.GetBrightness(i, 2);
                        blueLevel = ARGS.payload.GetBrightness(i, 3);

                        // Example: if LEDREDLEVEL[5] holds 40 and the payload reports 40, nothing
                        // is written. A report of 55 writes 55 to LED_R_BRIGHT_LEVEL[5] and then
                        // stores 55 in the cache.
                        if (redLevel != LEDREDLEVEL[i])
                        {
                            LED_R_BRIGHT_LEVEL[i].Value = redLevel;
                            LEDREDLEVEL[i] = redLevel;
                        }

                        // Green uses its own cache, so a change in one color does not cause the
                        // other colors to be rewritten.
                        if (greenLevel != LEDGREENLEVEL[i])
                        {
                            LED_G_BRIGHT_LEVEL[i].Value = greenLevel;
                            LEDGREENLEVEL[i] = greenLevel;
                        }

                        // Blue follows the same compare, write, then cache order.
                        if (blueLevel != LEDBLUELEVEL[i])
                        {
                            LED_B_BRIGHT_LEVEL[i].Value = blueLevel;
                            LEDBLUELEVEL[i] = blueLevel;
                        }
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Maps a switch payload of four channels by three elements onto the four SWITCH_CHn_IS_ON
        /// arrays.
        /// </summary>
        public void ONSWITCHCHANGE(object sender, TaltaRio.SwitchStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    for (ushort i = 1; i <= 3; i++)
                    {
                        // GetState takes the channel first and the element second. For example,
                        // GetState(2, 3) lands on SWITCH_CH2_IS_ON[3], which is join 68.
                        SWITCH_CH1_IS_ON[i].Value = ARGS.payload.GetState(1, i);
                        SWITCH_CH2_IS_ON[i].Value = ARGS.payload.GetState(2, i);
                        SWITCH_CH3_IS_ON[i].Value = ARGS.payload.GetState(3, i);
                        SWITCH_CH4_IS_ON[i].Value = ARGS.payload.GetState(4, i);
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Pulses PRESET_SAVED when the matching device reports preset state 0. Any other value is
        /// ignored. Apart from RESETALLINFO, nothing else in this class writes PRESET_SAVED.
        /// </summary>
        public void ONPRESETCHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            ushort presetState = 0;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                // The payload is read before the IP check but is used only inside the matching
                // branch.
                presetState = ARGS.payload;
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    // Pulse drives the output high for a duration of 10 and then releases it.
                    // PRESET_SAVED therefore gives a short trigger rather than a held state.
                    if (presetState == 0)
                        Functions.Pulse(10, PRESET_SAVED);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Forwards the device's passback text to PASSBACK_TEXT on every matching event. There is
        /// no cache, so an identical string is sent again.
        /// </summary>
        public void ONPASSBACKCHANGE(object sender, TaltaRio.StringEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                    MakeString(PASSBACK_TEXT, "{0}", ARGS.payload);
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the tracking state to TRACKING_IS_ON. The tracking command handlers write no
        /// output, so this event is the only source of that output after reset.
        /// </summary>
        public void ONTRACKINGCHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                    TRACKING_IS_ON.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Turns a single active APT number into one-hot outputs. A state of 2 sets
        /// APT_IS_ACTIVE[2] and clears 1, 3 and 4; a state of 0, or above 4, leaves all four
        /// cleared.
        /// </summary>
        public void ONAPTCHANGE(object sender, TaltaRio.AptStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            ushort aptState = 0;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    // The state is fetched once and compared against each element number in turn.
                    aptState = ARGS.payload.GetState();

                    // BoolToInt turns each comparison into 1 or 0, so exactly one element is set
                    // when the state is between 1 and 4.
                    for (ushort i = 1; i <= 4; i++)
                        APT_IS_ACTIVE[i].Value = Functions.BoolToInt(aptState == i);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Publishes EQ levels for bands 1 to 3, writing an output only when the level differs from
        /// EQLEVEL. If the same three levels are reported twice, nothing is written the second
        /// time.
        /// </summary>
        public void ONEQCHANGE(object sender, TaltaRio.EQStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            ushort level = 0;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    for (ushort i = 1; i <= 3; i++)
                    {
                        level = ARGS.payload.GetLevel(i);

                        // Output first, then cache, as in ONLEDCHANGE. An unchanged band is
                        // skipped even if other bands change.
                        if (level != EQLEVEL[i])
                        {
                            EQ_LEVEL[i].Value = level;
                            EQLEVEL[i] = level;
                        }
                    }
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Copies the noise suppression state to NOISESUP_IS_ON for the matching device.
        /// </summary>
        public void ONNOISESUPCHANGE(object sender, TaltaRio.IntegerEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                    NOISESUP_IS_ON.Value = ARGS.payload;
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Shows the state of a single button on BUTTON_PRESSED, at the index the payload names.
        /// Other buttons' outputs are left as they were.
        /// </summary>
        public void ONBUTTONCHANGE(object sender, TaltaRio.ButtonStateEventArgs ARGS)
        {
            TaltaRio.TaltaRioDevice device = (TaltaRio.TaltaRioDevice)sender;
            ushort buttonIndex = 0;
            CrestronString deviceIp = NewLocalString();
            try
            {
                SplusSimplSharpDelegateThreadStartCode();
                deviceIp.UpdateValue(device.GetIP());

                if (deviceIp == IP_ADDRESS)
                {
                    buttonIndex = ARGS.payload.GetIndex();

                    // BUTTON_PRESSED has only elements 1 to 4. An index of 0, or 5 and above, is
                    // dropped, so a payload cannot address anything outside the array.
                    if (buttonIndex > 0 && buttonIndex <= 4)
                        BUTTON_PRESSED[buttonIndex].Value = ARGS.payload.GetState();
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Pattern shared by every input handler. The inner catch hands any exception to
        /// ObjectCatchHandler so it does not escape the handler, and the outer finally always calls
        /// ObjectFinallyHandler with the same args. The method returns this. Here, a push asks
        /// DEVICE to reinitialize and touches no output.
        /// </summary>
        private object REINITIALIZE_OnPush_0(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    // Thread setup runs inside the try, so a failure there also reaches the catch.
                    SplusThreadStartCode(args);
                    DEVICE.Reinitialize();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Push sends SetDebug(1) and release sends SetDebug(0), so the device's debug setting
        /// follows the level held on ENABLE_DEBUG. DEBUG_ENABLED is set only from the device event.
        /// </summary>
        private object ENABLE_DEBUG_OnPush_1(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetDebug(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Release counterpart: sends SetDebug(0) when ENABLE_DEBUG goes low.
        /// </summary>
        private object ENABLE_DEBUG_OnRelease_2(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetDebug(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Calls DEVICE.Poll and writes no output itself. Any resulting feedback can reach the
        /// outputs only through the device events subscribed in FunctionMain.
        /// </summary>
        private object POLL_OnPush_3(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.Poll();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Push sends SetPassback(1). The release handler below sends 0, so passback follows the
        /// held level of the input.
        /// </summary>
        private object ENABLE_PASSBACK_OnPush_4(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetPassback(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Release counterpart: sends SetPassback(0).
        /// </summary>
        private object ENABLE_PASSBACK_OnRelease_5(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetPassback(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Arm codes are 0 for down and 1 for up, with a separate toggle method. None of these
        /// handlers writes an output, so ARM_C_MIC_IS_UP changes only through ONARMCCHANGE.
        /// </summary>
        private object ARM_C_MIC_DOWN_OnPush_6(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetArmC(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends arm code 1.
        /// </summary>
        private object ARM_C_MIC_UP_OnPush_7(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetArmC(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// The device decides the new arm state; this module does not compute it.
        /// </summary>
        private object ARM_C_MIC_TOGGLE_OnPush_8(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.ToggleArmC();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Requests a preset save. This handler does not pulse PRESET_SAVED; ONPRESETCHANGE does,
        /// when the device reports state 0.
        /// </summary>
        private object PRESET_SAVE_OnPush_9(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SavePreset();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Requests a preset load. No output is touched here.
        /// </summary>
        private object PRESET_LOAD_OnPush_10(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.LoadPreset();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// All-channel phantom control, with 0 for off and 1 for on.
        /// </summary>
        private object PHANTOM_ALL_OFF_OnPush_11(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetPhantomAll(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends 1 to turn phantom on for all channels.
        /// </summary>
        private object PHANTOM_ALL_ON_OnPush_12(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetPhantomAll(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-channel phantom off: the number of the pressed element is the channel. Join 34 is
        /// element 3 of PHANTOM_OFF (base 32), so this calls SetPhantom(3, 0).
        /// </summary>
        private object PHANTOM_OFF_OnPush_13(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    // GetLastModifiedArrayIndex gives the 1-based element that fired, which equals
                    // the join minus the base plus one.
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetPhantom(index, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Same index derivation as PHANTOM_OFF, with state 1. Join 36 gives channel 1 and join 39
        /// gives channel 4.
        /// </summary>
        private object PHANTOM_ON_OnPush_14(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetPhantom(index, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Toggle leaves the new state to DEVICE. PHANTOM_IS_ON follows only from ONPHANTOMCHANGE.
        /// </summary>
        private object PHANTOM_TOGGLE_OnPush_15(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.TogglePhantom(index);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Calls SetLedStateAll(color, state) with color 1 for red. The green and blue handlers
        /// below pass 2 and 3.
        /// </summary>
        private object LED_R_ALL_OFF_OnPush_16(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(1, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Red, state 1, for every LED.
        /// </summary>
        private object LED_R_ALL_ON_OnPush_17(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(1, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED red off. Join 50 is element 7 of LED_R_OFF (base 44), so this calls
        /// SetLedState(7, 1, 0).
        /// </summary>
        private object LED_R_OFF_OnPush_18(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 1, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Red on for the pressed LED. Join 59 is LED 1 and join 73 is LED 15.
        /// </summary>
        private object LED_R_ON_OnPush_19(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 1, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Red toggle for the pressed LED. The device decides the new state, and LED_R_IS_ON
        /// follows from ONLEDCHANGE.
        /// </summary>
        private object LED_R_TOGGLE_OnPush_20(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.ToggleLedState(index, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Green, color code 2, off for every LED.
        /// </summary>
        private object LED_G_ALL_OFF_OnPush_21(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(2, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Green on for every LED.
        /// </summary>
        private object LED_G_ALL_ON_OnPush_22(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(2, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED green off. Join 89 is LED 1 and join 103 is LED 15.
        /// </summary>
        private object LED_G_OFF_OnPush_23(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 2, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Green on for the pressed LED. The base is 104, so join 110 is LED 7.
        /// </summary>
        private object LED_G_ON_OnPush_24(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 2, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Green toggle. The new state comes back through ONLEDCHANGE.
        /// </summary>
        private object LED_G_TOGGLE_OnPush_25(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.ToggleLedState(index, 2);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Blue, color code 3, off for every LED.
        /// </summary>
        private object LED_B_ALL_OFF_OnPush_26(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(3, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Blue on for every LED.
        /// </summary>
        private object LED_B_ALL_ON_OnPush_27(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedStateAll(3, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED blue off. Join 134 is LED 1 and join 148 is LED 15.
        /// </summary>
        private object LED_B_OFF_OnPush_28(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 3, 0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Blue on for the pressed LED, with base 149.
        /// </summary>
        private object LED_B_ON_OnPush_29(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedState(index, 3, 1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Blue toggle for the pressed LED, with base 164. Element 15 is join 178.
        /// </summary>
        private object LED_B_TOGGLE_OnPush_30(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.ToggleLedState(index, 3);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends the new analog value as the brightness for every red LED. UshortValue is passed
        /// as-is, so the full ushort range reaches DEVICE.
        /// </summary>
        private object LED_R_ALL_BRIGHT_SET_OnChange_31(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedBrightAll(1, LED_R_ALL_BRIGHT_SET.UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED red brightness: the number of the changed element selects the LED, and that
        /// element's own value is read back by index. Join 9 is element 3, so this calls
        /// SetLedBright(3, 1, LED_R_BRIGHT_SET[3]).
        /// </summary>
        private object LED_R_BRIGHT_SET_OnChange_32(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedBright(index, 1, LED_R_BRIGHT_SET[index].UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Green brightness for every LED, color code 2.
        /// </summary>
        private object LED_G_ALL_BRIGHT_SET_OnChange_33(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedBrightAll(2, LED_G_ALL_BRIGHT_SET.UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED green brightness. Join 22 is LED 1 and join 36 is LED 15.
        /// </summary>
        private object LED_G_BRIGHT_SET_OnChange_34(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedBright(index, 2, LED_G_BRIGHT_SET[index].UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Blue brightness for every LED, color code 3.
        /// </summary>
        private object LED_B_ALL_BRIGHT_SET_OnChange_35(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetLedBrightAll(3, LED_B_ALL_BRIGHT_SET.UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Per-LED blue brightness. Join 37 is LED 1 and join 51 is LED 15.
        /// </summary>
        private object LED_B_BRIGHT_SET_OnChange_36(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetLedBright(index, 3, LED_B_BRIGHT_SET[index].UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Forwards the whole current contents of PASSTHROUGH_TEXT to DEVICE.Passthrough each time
        /// the serial input changes.
        /// </summary>
        private object PASSTHROUGH_TEXT_OnChange_37(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.Passthrough(PASSTHROUGH_TEXT.ToString());
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Unlike most commands, the identify handlers set IDENTIFY_UNIT_IS_ON themselves, right
        /// after the device call. No device event handler in this class writes that output.
        /// </summary>
        private object IDENTIFY_UNIT_OFF_OnPush_38(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    // If SetIdentify throws, the catch skips the output write, so the output keeps
                    // its old value.
                    DEVICE.SetIdentify(0);
                    IDENTIFY_UNIT_IS_ON.Value = 0;
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends 1, then shows it on the output.
        /// </summary>
        private object IDENTIFY_UNIT_ON_OnPush_39(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetIdentify(1);
                    IDENTIFY_UNIT_IS_ON.Value = 1;
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// The toggle computes the new state from the module's own output, not from the device. The
        /// result is both sent and stored, so the output always matches the last request.
        /// </summary>
        private object IDENTIFY_UNIT_TOGGLE_OnPush_40(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    // An output of 0 gives state 1, and any other value gives 0.
                    ushort state = Functions.BoolToInt(IDENTIFY_UNIT_IS_ON.Value == 0);
                    DEVICE.SetIdentify(state);
                    IDENTIFY_UNIT_IS_ON.Value = state;
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Calls DEVICE.SetFind with no argument. No output reflects it here.
        /// </summary>
        private object FIND_UNIT_OnPush_41(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetFind();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Calls DEVICE.SetDefaults. Outputs change only if the device then raises events.
        /// </summary>
        private object DEFAULTS_OnPush_42(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetDefaults();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Tracking codes are 0 for off and 1 for on. TRACKING_IS_ON comes only from
        /// ONTRACKINGCHANGE.
        /// </summary>
        private object TRACKING_OFF_OnPush_43(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetTracking(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends tracking code 1.
        /// </summary>
        private object TRACKING_ON_OnPush_44(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetTracking(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// The device chooses the toggled tracking state.
        /// </summary>
        private object TRACKING_TOGGLE_OnPush_45(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.ToggleTracking();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Noise suppression codes are 0 for off and 1 for on. NOISESUP_IS_ON comes from
        /// ONNOISESUPCHANGE.
        /// </summary>
        private object NOISESUP_OFF_OnPush_46(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetNoiseSup(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends noise suppression code 1.
        /// </summary>
        private object NOISESUP_ON_OnPush_47(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.SetNoiseSup(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// The device chooses the toggled noise suppression state.
        /// </summary>
        private object NOISESUP_TOGGLE_OnPush_48(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    DEVICE.ToggleNoiseSup();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Selects an APT by element number. Join 30 is element 3 of APT_SET (base 28), so this
        /// calls SetApt(3). Feedback reaches APT_IS_ACTIVE only through ONAPTCHANGE.
        /// </summary>
        private object APT_SET_OnPush_49(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetApt(index);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Sends the value of the changed EQ band. Join 5 is element 2 of EQ_SET (base 4), so this
        /// calls SetEQ(2, EQ_SET[2]).
        /// </summary>
        private object EQ_SET_OnChange_50(object eventInfo)
        {
            SignalEventArgs args = (SignalEventArgs)eventInfo;
            try
            {
                try
                {
                    SplusThreadStartCode(args);
                    ushort index = Functions.GetLastModifiedArrayIndex(args);
                    DEVICE.SetEQ(index, EQ_SET[index].UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(args);
            }
            return this;
        }

        /// <summary>
        /// Start-up sequence: wait for initialization, clear outputs and caches, subscribe to every
        /// device event, pause, then configure the device from the parameters. Because the
        /// subscriptions come before Configure, events raised during or after configuration already
        /// reach the handlers.
        /// </summary>
        public override object FunctionMain(object obj)
        {
            try
            {
                try
                {
                    SplusExecutionContext context = SplusFunctionMainStartCode();

                    // Outputs are cleared only after WaitForInitializationComplete returns.
                    WaitForInitializationComplete();
                    RESETALLINFO(context);

                    try
                    {
                        // The static critical section is shared by every instance of this class,
                        // so only one instance at a time adds its handlers. Leave sits in finally,
                        // so an exception while subscribing cannot leave the section held.
                        g_criticalSection.Enter();
                        DEVICE.OnDebugChange += new TaltaRio.StringCallback(ONDEBUGCHANGE);
                        DEVICE.OnCommunicatingChange += new TaltaRio.IntegerCallback(ONCOMMUNICATINGCHANGE);
                        DEVICE.OnInitializedChange += new TaltaRio.IntegerCallback(ONINITIALIZEDCHANGE);
                        DEVICE.OnDebugEnableChange += new TaltaRio.IntegerCallback(ONDEBUGENABLECHANGE);
                        DEVICE.OnPassbackEnableChange += new TaltaRio.IntegerCallback(ONPASSBACKENABLECHANGE);
                        DEVICE.OnAddressChange += new TaltaRio.AddressStateCallback(ONADDRESSCHANGE);
                        DEVICE.OnArmCChange += new TaltaRio.ArmStateCallback(ONARMCCHANGE);
                        DEVICE.OnPhantomChange += new TaltaRio.PhantomStateCallback(ONPHANTOMCHANGE);
                        DEVICE.OnLedChange += new TaltaRio.LedStateCallback(ONLEDCHANGE);
                        DEVICE.OnSwitchChange += new TaltaRio.SwitchStateCallback(ONSWITCHCHANGE);
                        DEVICE.OnPresetChange += new TaltaRio.IntegerCallback(ONPRESETCHANGE);
                        DEVICE.OnPassbackChange += new TaltaRio.StringCallback(ONPASSBACKCHANGE);
                        DEVICE.OnTrackingChange += new TaltaRio.IntegerCallback(ONTRACKINGCHANGE);
                        DEVICE.OnAptChange += new TaltaRio.AptStateCallback(ONAPTCHANGE);
                        DEVICE.OnEQChange += new TaltaRio.EQStateCallback(ONEQCHANGE);
                        DEVICE.OnNoiseSupChange += new TaltaRio.IntegerCallback(ONNOISESUPCHANGE);
                        DEVICE.OnButtonChange += new TaltaRio.ButtonStateCallback(ONBUTTONCHANGE);
                    }
                    finally
                    {
                        g_criticalSection.Leave();
                    }

                    // Pause of 500 between subscribing and Configure.
                    Functions.Delay(500);

                    // Configure receives, in order: device type, IP address text, port, adapter
                    // type, brightness type and adapter IP override text. An exception here goes
                    // to ObjectCatchHandler.
                    DEVICE.Configure(DEVICE_TYPE.Value, IP_ADDRESS.ToString(), IP_PORT.Value, ADAPTER_TYPE.Value, BRIGHTNESS_TYPE.Value, ADAPTER_IP_OVERRIDE.ToString());
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
            return obj;
        }

        /// <summary>
        /// Creates a digital input on a join and records it under that join in the base class's
        /// list. The other single-signal helpers follow the same create-and-register steps.
        /// </summary>
        private DigitalInput AddDigitalInput(uint join)
        {
            DigitalInput input = new DigitalInput(join, this);
            m_DigitalInputList.Add(join, input);
            return input;
        }

        /// <summary>
        /// Creates count inputs on consecutive joins and stores them at 1-based positions. For base
        /// 28 and count 4, element 1 is join 28 and element 4 is join 31. Each input also receives
        /// the base join, which the output helpers do not pass.
        /// </summary>
        private InOutArray<DigitalInput> AddDigitalInputArray(uint join, uint count)
        {
            InOutArray<DigitalInput> inputs = new InOutArray<DigitalInput>(count, this);
            for (uint i = 0; i < count; i++)
            {
                inputs[i + 1] = new DigitalInput(join + i, join, this);
                m_DigitalInputList.Add(join + i, inputs[i + 1]);
            }
            return inputs;
        }

        private DigitalOutput AddDigitalOutput(uint join)
        {
            DigitalOutput output = new DigitalOutput(join, this);
            m_DigitalOutputList.Add(join, output);
            return output;
        }

        /// <summary>
        /// Output arrays use the same layout, with element i+1 on join base+i, but without the base
        /// join argument.
        /// </summary>
        private InOutArray<DigitalOutput> AddDigitalOutputArray(uint join, uint count)
        {
            InOutArray<DigitalOutput> outputs = new InOutArray<DigitalOutput>(count, this);
            for (uint i = 0; i < count; i++)
            {
                outputs[i + 1] = new DigitalOutput(join + i, this);
                m_DigitalOutputList.Add(join + i, outputs[i + 1]);
            }
            return outputs;
        }

        private AnalogInput AddAnalogInput(uint join)
        {
            AnalogInput input = new AnalogInput(join, this);
            m_AnalogInputList.Add(join, input);
            return input;
        }

        /// <summary>
        /// Analog input arrays mirror the digital input layout, including the base join argument.
        /// </summary>
        private InOutArray<AnalogInput> AddAnalogInputArray(uint join, uint count)
        {
            InOutArray<AnalogInput> inputs = new InOutArray<AnalogInput>(count, this);
            for (uint i = 0; i < count; i++)
            {
                inputs[i + 1] = new AnalogInput(join + i, join, this);
                m_AnalogInputList.Add(join + i, inputs[i + 1]);
            }
            return inputs;
        }

        /// <summary>
        /// Analog output arrays place element 1 on the base join and the last element on base plus
        /// count minus one.
        /// </summary>
        private InOutArray<AnalogOutput> AddAnalogOutputArray(uint join, uint count)
        {
            InOutArray<AnalogOutput> outputs = new InOutArray<AnalogOutput>(count, this);
            for (uint i = 0; i < count; i++)
            {
                outputs[i + 1] = new AnalogOutput(join + i, this);
                m_AnalogOutputList.Add(join + i, outputs[i + 1]);
            }
            return outputs;
        }

        /// <summary>
        /// Creates one serial output and registers it under its join.
        /// </summary>
        private StringOutput AddStringOutput(uint join)
        {
            StringOutput output = new StringOutput(join, this);
            m_StringOutputList.Add(join, output);
            return output;
        }

        /// <summary>
        /// Attaches a push handler to a single input.
        /// </summary>
        private static void OnPush(DigitalInput input, Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler handler)
        {
            input.OnDigitalPush.Add(new InputChangeHandlerWrapper(handler, true));
        }

        /// <summary>
        /// Attaches the same handler to elements 1 to count. Count must not exceed the array size,
        /// and the handler tells the elements apart with GetLastModifiedArrayIndex.
        /// </summary>
        private static void OnPush(InOutArray<DigitalInput> inputs, uint count, Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler handler)
        {
            for (uint i = 0; i < count; i++)
                inputs[i + 1].OnDigitalPush.Add(new InputChangeHandlerWrapper(handler, true));
        }

        /// <summary>
        /// Attaches a change handler to a single analog input.
        /// </summary>
        private static void OnChange(AnalogInput input, Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler handler)
        {
            input.OnAnalogChange.Add(new InputChangeHandlerWrapper(handler, true));
        }

        /// <summary>
        /// Same as the array push overload, for analog change events.
        /// </summary>
        private static void OnChange(InOutArray<AnalogInput> inputs, uint count, Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler handler)
        {
            for (uint i = 0; i < count; i++)
                inputs[i + 1].OnAnalogChange.Add(new InputChangeHandlerWrapper(handler, true));
        }

        /// <summary>
        /// Builds all signals and parameters and binds the handlers. The caches are sized one past
        /// their highest index, so the 1-based numbering used throughout fits directly.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            // Installs this SocketInfo's ResolveHostName as the static resolver delegate on
            // InitialParametersClass.
            SocketInfo socketInfo = new SocketInfo(1, this);
            Crestron.SimplSharp.InitialParametersClass.ResolveHostName = new Crestron.SimplSharp.InitialParametersClass.ResolveHostNameFunctionDelegate(socketInfo.ResolveHostName);
            _SplusNVRAM = new SplusNVRAM(this);

            // EQLEVEL has four slots for bands 1 to 3, and each LED cache has sixteen for LEDs 1
            // to 15.
            EQLEVEL = new ushort[4];
            LEDREDLEVEL = new ushort[16];
            LEDGREENLEVEL = new ushort[16];
            LEDBLUELEVEL = new ushort[16];
            // The address caches come from NewLocalString, so they share the 255 capacity of the
            // locals they are compared with.
            SWITCHADDRESS = NewLocalString();
            IPADDRESS = NewLocalString();

            REINITIALIZE = AddDigitalInput(REINITIALIZE__DigitalInput__);
            ENABLE_DEBUG = AddDigitalInput(ENABLE_DEBUG__DigitalInput__);
            POLL = AddDigitalInput(POLL__DigitalInput__);
            ENABLE_PASSBACK = AddDigitalInput(ENABLE_PASSBACK__DigitalInput__);
            ARM_C_MIC_DOWN = AddDigitalInput(ARM_C_MIC_DOWN__DigitalInput__);
            ARM_C_MIC_UP = AddDigitalInput(ARM_C_MIC_UP__DigitalInput__);
            ARM_C_MIC_TOGGLE = AddDigitalInput(ARM_C_MIC_TOGGLE__DigitalInput__);
            PRESET_SAVE = AddDigitalInput(PRESET_SAVE__DigitalInput__);
            PRESET_LOAD = AddDigitalInput(PRESET_LOAD__DigitalInput__);
            PHANTOM_ALL_OFF = AddDigitalInput(PHANTOM_ALL_OFF__DigitalInput__);
            PHANTOM_ALL_ON = AddDigitalInput(PHANTOM_ALL_ON__DigitalInput__);
            LED_R_ALL_OFF = AddDigitalInput(LED_R_ALL_OFF__DigitalInput__);
            LED_R_ALL_ON = AddDigitalInput(LED_R_ALL_ON__DigitalInput__);
            LED_G_ALL_OFF = AddDigitalInput(LED_G_ALL_OFF__DigitalInput__);
            LED_G_ALL_ON = AddDigitalInput(LED_G_ALL_ON__DigitalInput__);
            LED_B_ALL_OFF = AddDigitalInput(LED_B_ALL_OFF__DigitalInput__);
            LED_B_ALL_ON = AddDigitalInput(LED_B_ALL_ON__DigitalInput__);
            IDENTIFY_UNIT_OFF = AddDigitalInput(IDENTIFY_UNIT_OFF__DigitalInput__);
            IDENTIFY_UNIT_ON = AddDigitalInput(IDENTIFY_UNIT_ON__DigitalInput__);
            IDENTIFY_UNIT_TOGGLE = AddDigitalInput(IDENTIFY_UNIT_TOGGLE__DigitalInput__);
            FIND_UNIT = AddDigitalInput(FIND_UNIT__DigitalInput__);
            DEFAULTS = AddDigitalInput(DEFAULTS__DigitalInput__);
            TRACKING_OFF = AddDigitalInput(TRACKING_OFF__DigitalInput__);
            TRACKING_ON = AddDigitalInput(TRACKING_ON__DigitalInput__);
            TRACKING_TOGGLE = AddDigitalInput(TRACKING_TOGGLE__DigitalInput__);
            NOISESUP_OFF = AddDigitalInput(NOISESUP_OFF__DigitalInput__);
            NOISESUP_ON = AddDigitalInput(NOISESUP_ON__DigitalInput__);
            NOISESUP_TOGGLE = AddDigitalInput(NOISESUP_TOGGLE__DigitalInput__);

            APT_SET = AddDigitalInputArray(APT_SET__DigitalInput__, 4);
            PHANTOM_OFF = AddDigitalInputArray(PHANTOM_OFF__DigitalInput__, 4);
            PHANTOM_ON = AddDigitalInputArray(PHANTOM_ON__DigitalInput__, 4);
            PHANTOM_TOGGLE = AddDigitalInputArray(PHANTOM_TOGGLE__DigitalInput__, 4);
            LED_R_OFF = AddDigitalInputArray(LED_R_OFF__DigitalInput__, 15);
            LED_R_ON = AddDigitalInputArray(LED_R_ON__DigitalInput__, 15);
            LED_R_TOGGLE = AddDigitalInputArray(LED_R_TOGGLE__DigitalInput__, 15);
            LED_G_OFF = AddDigitalInputArray(LED_G_OFF__DigitalInput__, 15);
            LED_G_ON = AddDigitalInputArray(LED_G_ON__DigitalInput__, 15);
            LED_G_TOGGLE = AddDigitalInputArray(LED_G_TOGGLE__DigitalInput__, 15);
            LED_B_OFF = AddDigitalInputArray(LED_B_OFF__DigitalInput__, 15);
            LED_B_ON = AddDigitalInputArray(LED_B_ON__DigitalInput__, 15);
            LED_B_TOGGLE = AddDigitalInputArray(LED_B_TOGGLE__DigitalInput__, 15);

            IS_COMMUNICATING = AddDigitalOutput(IS_COMMUNICATING__DigitalOutput__);
            IS_INITIALIZED = AddDigitalOutput(IS_INITIALIZED__DigitalOutput__);
            DEBUG_ENABLED = AddDigitalOutput(DEBUG_ENABLED__DigitalOutput__);
            UNUSED = AddDigitalOutput(UNUSED__DigitalOutput__);
            PASSBACK_ENABLED = AddDigitalOutput(PASSBACK_ENABLED__DigitalOutput__);
            ARM_C_MIC_IS_UP = AddDigitalOutput(ARM_C_MIC_IS_UP__DigitalOutput__);
            PRESET_SAVED = AddDigitalOutput(PRESET_SAVED__DigitalOutput__);
            IDENTIFY_UNIT_IS_ON = AddDigitalOutput(IDENTIFY_UNIT_IS_ON__DigitalOutput__);
            TRACKING_IS_ON = AddDigitalOutput(TRACKING_IS_ON__DigitalOutput__);
            NOISESUP_IS_ON = AddDigitalOutput(NOISESUP_IS_ON__DigitalOutput__);

            APT_IS_ACTIVE = AddDigitalOutputArray(APT_IS_ACTIVE__DigitalOutput__, 4);
            PHANTOM_IS_ON = AddDigitalOutputArray(PHANTOM_IS_ON__DigitalOutput__, 4);
            LED_R_IS_ON = AddDigitalOutputArray(LED_R_IS_ON__DigitalOutput__, 15);
            LED_G_IS_ON = AddDigitalOutputArray(LED_G_IS_ON__DigitalOutput__, 15);
            LED_B_IS_ON = AddDigitalOutputArray(LED_B_IS_ON__DigitalOutput__, 15);
            SWITCH_CH1_IS_ON = AddDigitalOutputArray(SWITCH_CH1_IS_ON__DigitalOutput__, 3);
            SWITCH_CH2_IS_ON = AddDigitalOutputArray(SWITCH_CH2_IS_ON__DigitalOutput__, 3);
            SWITCH_CH3_IS_ON = AddDigitalOutputArray(SWITCH_CH3_IS_ON__DigitalOutput__, 3);
            SWITCH_CH4_IS_ON = AddDigitalOutputArray(SWITCH_CH4_IS_ON__DigitalOutput__, 3);
            BUTTON_PRESSED = AddDigitalOutputArray(BUTTON_PRESSED__DigitalOutput__, 4);

            LED_R_ALL_BRIGHT_SET = AddAnalogInput(LED_R_ALL_BRIGHT_SET__AnalogSerialInput__);
            LED_G_ALL_BRIGHT_SET = AddAnalogInput(LED_G_ALL_BRIGHT_SET__AnalogSerialInput__);
            LED_B_ALL_BRIGHT_SET = AddAnalogInput(LED_B_ALL_BRIGHT_SET__AnalogSerialInput__);

            EQ_SET = AddAnalogInputArray(EQ_SET__AnalogSerialInput__, 3);
            LED_R_BRIGHT_SET = AddAnalogInputArray(LED_R_BRIGHT_SET__AnalogSerialInput__, 15);
            LED_G_BRIGHT_SET = AddAnalogInputArray(LED_G_BRIGHT_SET__AnalogSerialInput__, 15);
            LED_B_BRIGHT_SET = AddAnalogInputArray(LED_B_BRIGHT_SET__AnalogSerialInput__, 15);

            EQ_LEVEL = AddAnalogOutputArray(EQ_LEVEL__AnalogSerialOutput__, 3);
            LED_R_BRIGHT_LEVEL = AddAnalogOutputArray(LED_R_BRIGHT_LEVEL__AnalogSerialOutput__, 15);
            LED_G_BRIGHT_LEVEL = AddAnalogOutputArray(LED_G_BRIGHT_LEVEL__AnalogSerialOutput__, 15);
            LED_B_BRIGHT_LEVEL = AddAnalogOutputArray(LED_B_BRIGHT_LEVEL__AnalogSerialOutput__, 15);

            // The passthrough string input is created directly with capacity 1024 and registered
            // under join 0.
            PASSTHROUGH_TEXT = new StringInput(PASSTHROUGH_TEXT__AnalogSerialInput__, 1024, this);
            m_StringInputList.Add(PASSTHROUGH_TEXT__AnalogSerialInput__, PASSTHROUGH_TEXT);

            SWITCH_ADDRESS_TEXT = AddStringOutput(SWITCH_ADDRESS_TEXT__AnalogSerialOutput__);
            IP_ADDRESS_TEXT = AddStringOutput(IP_ADDRESS_TEXT__AnalogSerialOutput__);
            PASSBACK_TEXT = AddStringOutput(PASSBACK_TEXT__AnalogSerialOutput__);

            // Each parameter is created and then registered under its own join number.
            DEVICE_TYPE = new UShortParameter(DEVICE_TYPE__Parameter__, this);
            m_ParameterList.Add(DEVICE_TYPE__Parameter__, DEVICE_TYPE);
            IP_PORT = new UShortParameter(IP_PORT__Parameter__, this);
            m_ParameterList.Add(IP_PORT__Parameter__, IP_PORT);
            ADAPTER_TYPE = new UShortParameter(ADAPTER_TYPE__Parameter__, this);
            m_ParameterList.Add(ADAPTER_TYPE__Parameter__, ADAPTER_TYPE);
            BRIGHTNESS_TYPE = new UShortParameter(BRIGHTNESS_TYPE__Parameter__, this);
            m_ParameterList.Add(BRIGHTNESS_TYPE__Parameter__, BRIGHTNESS_TYPE);
            IP_ADDRESS = new StringParameter(IP_ADDRESS__Parameter__, this);
            m_ParameterList.Add(IP_ADDRESS__Parameter__, IP_ADDRESS);
            ADAPTER_IP_OVERRIDE = new StringParameter(ADAPTER_IP_OVERRIDE__Parameter__, this);
            m_ParameterList.Add(ADAPTER_IP_OVERRIDE__Parameter__, ADAPTER_IP_OVERRIDE);

            // Each numbered handler is bound to the input of the same name. The array overloads
            // receive the same counts used when the arrays were built; a smaller count would leave
            // the later elements without a handler.
            OnPush(REINITIALIZE, REINITIALIZE_OnPush_0);
            OnPush(ENABLE_DEBUG, ENABLE_DEBUG_OnPush_1);
            // ENABLE_DEBUG also gets a release handler, so both edges reach DEVICE.
            ENABLE_DEBUG.OnDigitalRelease.Add(new InputChangeHandlerWrapper(ENABLE_DEBUG_OnRelease_2, true));
            OnPush(POLL, POLL_OnPush_3);
            OnPush(ENABLE_PASSBACK, ENABLE_PASSBACK_OnPush_4);
            // ENABLE_PASSBACK gets the same push and release pair.
            ENABLE_PASSBACK.OnDigitalRelease.Add(new InputChangeHandlerWrapper(ENABLE_PASSBACK_OnRelease_5, true));
            OnPush(ARM_C_MIC_DOWN, ARM_C_MIC_DOWN_OnPush_6);
            OnPush(ARM_C_MIC_UP, ARM_C_MIC_UP_OnPush_7);
            OnPush(ARM_C_MIC_TOGGLE, ARM_C_MIC_TOGGLE_OnPush_8);
            OnPush(PRESET_SAVE, PRESET_SAVE_OnPush_9);
            OnPush(PRESET_LOAD, PRESET_LOAD_OnPush_10);
            OnPush(PHANTOM_ALL_OFF, PHANTOM_ALL_OFF_OnPush_11);
            OnPush(PHANTOM_ALL_ON, PHANTOM_ALL_ON_OnPush_12);
            OnPush(PHANTOM_OFF, 4, PHANTOM_OFF_OnPush_13);
            OnPush(PHANTOM_ON, 4, PHANTOM_ON_OnPush_14);
            OnPush(PHANTOM_TOGGLE, 4, PHANTOM_TOGGLE_OnPush_15);
            OnPush(LED_R_ALL_OFF, LED_R_ALL_OFF_OnPush_16);
            OnPush(LED_R_ALL_ON, LED_R_ALL_ON_OnPush_17);
            OnPush(LED_R_OFF, 15, LED_R_OFF_OnPush_18);
            OnPush(LED_R_ON, 15, LED_R_ON_OnPush_19);
            OnPush(LED_R_TOGGLE, 15, LED_R_TOGGLE_OnPush_20);
            OnPush(LED_G_ALL_OFF, LED_G_ALL_OFF_OnPush_21);
            OnPush(LED_G_ALL_ON, LED_G_ALL_ON_OnPush_22);
            OnPush(LED_G_OFF, 15, LED_G_OFF_OnPush_23);
            OnPush(LED_G_ON, 15, LED_G_ON_OnPush_24);
            OnPush(LED_G_TOGGLE, 15, LED_G_TOGGLE_OnPush_25);
            OnPush(LED_B_ALL_OFF, LED_B_ALL_OFF_OnPush_26);
            OnPush(LED_B_ALL_ON, LED_B_ALL_ON_OnPush_27);
            OnPush(LED_B_OFF, 15, LED_B_OFF_OnPush_28);
            OnPush(LED_B_ON, 15, LED_B_ON_OnPush_29);
            OnPush(LED_B_TOGGLE, 15, LED_B_TOGGLE_OnPush_30);
            OnChange(LED_R_ALL_BRIGHT_SET, LED_R_ALL_BRIGHT_SET_OnChange_31);
            OnChange(LED_R_BRIGHT_SET, 15, LED_R_BRIGHT_SET_OnChange_32);
            OnChange(LED_G_ALL_BRIGHT_SET, LED_G_ALL_BRIGHT_SET_OnChange_33);
            OnChange(LED_G_BRIGHT_SET, 15, LED_G_BRIGHT_SET_OnChange_34);
            OnChange(LED_B_ALL_BRIGHT_SET, LED_B_ALL_BRIGHT_SET_OnChange_35);
            OnChange(LED_B_BRIGHT_SET, 15, LED_B_BRIGHT_SET_OnChange_36);
            // Serial change handler for PASSTHROUGH_TEXT, attached directly because no OnChange
            // overload takes a StringInput.
            PASSTHROUGH_TEXT.OnSerialChange.Add(new InputChangeHandlerWrapper(PASSTHROUGH_TEXT_OnChange_37, true));
            OnPush(IDENTIFY_UNIT_OFF, IDENTIFY_UNIT_OFF_OnPush_38);
            OnPush(IDENTIFY_UNIT_ON, IDENTIFY_UNIT_ON_OnPush_39);
            OnPush(IDENTIFY_UNIT_TOGGLE, IDENTIFY_UNIT_TOGGLE_OnPush_40);
            OnPush(FIND_UNIT, FIND_UNIT_OnPush_41);
            OnPush(DEFAULTS, DEFAULTS_OnPush_42);
            OnPush(TRACKING_OFF, TRACKING_OFF_OnPush_43);
            OnPush(TRACKING_ON, TRACKING_ON_OnPush_44);
            OnPush(TRACKING_TOGGLE, TRACKING_TOGGLE_OnPush_45);
            OnPush(NOISESUP_OFF, NOISESUP_OFF_OnPush_46);
            OnPush(NOISESUP_ON, NOISESUP_ON_OnPush_47);
            OnPush(NOISESUP_TOGGLE, NOISESUP_TOGGLE_OnPush_48);
            OnPush(APT_SET, 4, APT_SET_OnPush_49);
            OnChange(EQ_SET, 3, EQ_SET_OnChange_50);

            // NVRAM setup runs last, after every signal exists.
            _SplusNVRAM.PopulateCustomAttributeList(true);
            NVRAM = _SplusNVRAM;
        }

        /// <summary>
        /// Creates the device object that every handler and FunctionMain use.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            DEVICE = new TaltaRio.TaltaRioDevice();
        }

        public UserModuleClass_TALTARIO_DEVICE_V3_3_1(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
            : base(InstanceName, ReferenceID, nEncodingType)
        {
        }

        /// <summary>
        /// Null test that returns 1 or 0 instead of a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            return obj == null ? 1 : 0;
        }

        /// <summary>
        /// Static, so one lock serves all instances. In this class it guards only the event
        /// subscriptions in FunctionMain.
        /// </summary>
        private static Crestron.SimplSharp.CCriticalSection g_criticalSection = new Crestron.SimplSharp.CCriticalSection();

        /// <summary>
        /// NVRAM structure with no fields, so nothing is stored through it.
        /// </summary>
        [SplusStruct(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject caller) : base(caller)
            {
            }
        }

        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of a bool. Close passes
        /// straight through to the base.
        /// </summary>
        public class __CEvent__ : Crestron.SimplSharp.CEvent
        {
            public __CEvent__()
            {
            }

            public void Close()
            {
                base.Close();
            }

            public int Reset()
            {
                return base.Reset() ? 1 : 0;
            }

            public int Set()
            {
                return base.Set() ? 1 : 0;
            }

            public int Wait(int timeOutInMs)
            {
                return base.Wait(timeOutInMs) ? 1 : 0;
            }
        }

        /// <summary>
        /// Wraps CMutex the same way: WaitForMutex returns 1 when the base call returns true, and 0
        /// otherwise.
        /// </summary>
        public class __CMutex__ : Crestron.SimplSharp.CMutex
        {
            public __CMutex__()
            {
            }

            public void Close()
            {
                base.Close();
            }

            public void ReleaseMutex()
            {
                base.ReleaseMutex();
            }

            public int WaitForMutex()
            {
                return base.WaitForMutex() ? 1 : 0;
            }
        }
    }
}
