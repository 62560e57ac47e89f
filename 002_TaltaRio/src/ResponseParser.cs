/*
 * Turns one received device reply into a typed Response subclass. Parse reads the reply as text
 * and takes the keyword after the first "ACK ". That keyword selects a command-specific regular
 * expression, whose named captures are parsed into numbers or map entries. These go to a response
 * constructor or static factory, and echoed brightness values are rescaled through LevelConverter.
 * Text containing no "ACK " is checked for a BSTATUS button report. Unknown keywords, failed
 * patterns and any exception thrown while parsing all end in a plain Response built with no data.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;
using System;
using System.Text.RegularExpressions;

namespace TaltaRio
{
    /// <summary>
    /// Provides logic to parse device response messages
    /// </summary>
    public class ResponseParser
    {
        /// <summary>
        /// The device type is not used to choose a pattern. It is only handed on to the channel-0
        /// list responses of SCH32, STS, SCH32B, STSB and SRGB.
        /// </summary>
        public static Response Parse (DeviceMap type, Response response)
        { 
            try
            {
                ByteBuffer buffer = response.GetData ();
                // All matching runs on this string. The patterns are unanchored, so each can match
                // anywhere in the text, not only at the start.
                string check = buffer.ToString ();

                // These locals are declared once and reused by several cases. Each case assigns
                // them before use, so no value carries over between cases.
                StateMap state = null;
                ColorMap color = null;

                ushort channel = 0, value = 0, red = 0, green = 0, blue = 0;
  
                Match match = null;

                // Only the first "ACK " occurrence decides the case. Its next run of non-space
                // characters must equal one of the case labels exactly.
                match = Regex.Match (check, "ACK (?<type>\\S+)");
                if (match.Success)
                {
                    switch (match.Groups["type"].Value)
                    {
                        case "VERSION":
                            match = Regex.Match (check, "ACK VERSION .*");
                            if (match.Success)  
                                return new ResponseHeartbeat (buffer);
                            break;

                        case "GAS":
                            // This captures one character after "GAS" and passes it on as a
                            // string, without numeric parsing.
                            match = Regex.Match (check, "ACK GAS (?<state>[\\w|\\d])");
                            if (match.Success)
                                return new ResponseAddress(buffer, match.Groups["state"].Value);
                            break;

                        case "GARMC":
                        case "SARMC":
                            // One pattern serves both the get and set echoes, since the [SG] class
                            // accepts either prefix.
                            match = Regex.Match (check, "ACK [SG]ARMC (?<state>\\d)");
                            if (match.Success)
                                return new ResponseArm (buffer, ushort.Parse (match.Groups["state"].Value));
                            break;
                            
                        case "PP":
                            // Channel and state are single digits each. For example, "ACK PP 3 1"
                            // gives channel 3, and "ACK PP 0 1" is treated as applying to all
                            // channels.
                            match = Regex.Match (check, "ACK PP (?<channel>\\d) (?<state>\\d)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                state = StateMap.Find (ushort.Parse (match.Groups["state"].Value));

                                if (channel == 0) 
                                    return new ResponsePhantomList (buffer, state);
                                else return new ResponsePhantom (buffer, channel, state);
                            }
                            break;

                        case "QUERY":
                            // The states are captured as words and looked up through the string
                            // overload of StateMap.Find. The ID field must be present for a match,
                            // but is not captured.
                            match = Regex.Match (check, "ACK QUERY PP1=(?<state1>\\w+) PP2=(?<state2>\\w+) PP3=(?<state3>\\w+) PP4=(?<state4>\\w+) ID=\\w+");
                            if (match.Success)
                                return new ResponsePhantomList (buffer,
                                    StateMap.Find (match.Groups["state1"].Value),
                                    StateMap.Find (match.Groups["state2"].Value),
                                    StateMap.Find (match.Groups["state3"].Value),
                                    StateMap.Find (match.Groups["state4"].Value));
                            break;


                        case "GTS":
                            // The 15-channel list, with one SC field per channel, is tried first.
                            // Otherwise the single-channel pattern below would also match it, as
                            // channel 0, and read only CH1.
                            match = Regex.Match (check, "ACK GTS 0 CH1R=(?<red1>\\d*) CH1G=(?<green1>\\d*) CH1B=(?<blue1>\\d*) CH1SC=(?<channel1>\\d*) CH2R=(?<red2>\\d*) CH2G=(?<green2>\\d*) CH2B=(?<blue2>\\d*) CH2SC=(?<channel2>\\d*) CH3R=(?<red3>\\d*) CH3G=(?<green3>\\d*) CH3B=(?<blue3>\\d*) CH3SC=(?<channel3>\\d*) CH4R=(?<red4>\\d*) CH4G=(?<green4>\\d*) CH4B=(?<blue4>\\d*) CH4SC=(?<channel4>\\d*) CH5R=(?<red5>\\d*) CH5G=(?<green5>\\d*) CH5B=(?<blue5>\\d*) CH5SC=(?<channel5>\\d*) CH6R=(?<red6>\\d*) CH6G=(?<green6>\\d*) CH6B=(?<blue6>\\d*) CH6SC=(?<channel6>\\d*) CH7R=(?<red7>\\d*) CH7G=(?<green7>\\d*) CH7B=(?<blue7>\\d*) CH7SC=(?<channel7>\\d*) CH8R=(?<red8>\\d*) CH8G=(?<green8>\\d*) CH8B=(?<blue8>\\d*) CH8SC=(?<channel8>\\d*) CH9R=(?<red9>\\d*) CH9G=(?<green9>\\d*) CH9B=(?<blue9>\\d*) CH9SC=(?<channel9>\\d*) CH10R=(?<red10>\\d*) CH10G=(?<green10>\\d*) CH10B=(?<blue10>\\d*) CH10SC=(?<channel10>\\d*) CH11R=(?<red11>\\d*) CH11G=(?<green11>\\d*) CH11B=(?<blue11>\\d*) CH11SC=(?<channel11>\\d*) CH12R=(?<red12>\\d*) CH12G=(?<green12>\\d*) CH12B=(?<blue12>\\d*) CH12SC=(?<channel12>\\d*) CH13R=(?<red13>\\d*) CH13G=(?<green13>\\d*) CH13B=(?<blue13>\\d*) CH13SC=(?<channel13>\\d*) CH14R=(?<red14>\\d*) CH14G=(?<green14>\\d*) CH14B=(?<blue14>\\d*) CH14SC=(?<channel14>\\d*) CH15R=(?<red15>\\d*) CH15G=(?<green15>\\d*) CH15B=(?<blue15>\\d*) CH15SC=(?<channel15>\\d*)");
                            if (match.Success) 
                                return ResponseLedAndSwitchStateList.ParseGTSExtendedResponse (buffer, match, 15);

                            // The 4-channel list carries three SC fields per channel. The
                            // single-channel pattern cannot match it, because "CH1SC1=" is not
                            // "CH1SC=".
                            match = Regex.Match (check, "ACK GTS 0 CH1R=(?<red1>\\d*) CH1G=(?<green1>\\d*) CH1B=(?<blue1>\\d*) CH1SC1=(?<channel1sw1>\\d*) CH1SC2=(?<channel1sw2>\\d*) CH1SC3=(?<channel1sw3>\\d*) CH2R=(?<red2>\\d*) CH2G=(?<green2>\\d*) CH2B=(?<blue2>\\d*) CH2SC1=(?<channel2sw1>\\d*) CH2SC2=(?<channel2sw2>\\d*) CH2SC3=(?<channel2sw3>\\d*) CH3R=(?<red3>\\d*) CH3G=(?<green3>\\d*) CH3B=(?<blue3>\\d*) CH3SC1=(?<channel3sw1>\\d*) CH3SC2=(?<channel3sw2>\\d*) CH3SC3=(?<channel3sw3>\\d*) CH4R=(?<red4>\\d*) CH4G=(?<green4>\\d*) CH4B=(?<blue4>\\d*) CH4SC1=(?<channel4sw1>\\d*) CH4SC2=(?<channel4sw2>\\d*) CH4SC3=(?<channel4sw3>\\d*)");
                            if (match.Success)
                                return ResponseLedAndSwitchStateList.ParseGTSResponse (buffer, match, 4);

                            // In this last fallback, an empty channel capture makes ushort.Parse
                            // throw. The catch below then turns it into a plain Response.
                            match = Regex.Match (check, "ACK GTS (?<channel>\\d*) CH1R=(?<red>\\d*) CH1G=(?<green>\\d*) CH1B=(?<blue>\\d*) CH1SC=\\d*");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                return ResponseLedState.ParseGTSResponse (buffer, channel, match);
                            }
                            break;

                        case "GCH32":
                            // GCH32 has only the 4-channel form, with red and green levels and one
                            // SC field per channel. A reply not in that form breaks out to the
                            // plain Response.
                            match = Regex.Match (check, "ACK GCH32 0 CH1R=(?<red1>\\d*) CH1G=(?<green1>\\d*) CH1SC=(?<channel1>\\d*) CH2R=(?<red2>\\d*) CH2G=(?<green2>\\d*) CH2SC=(?<channel2>\\d*) CH3R=(?<red3>\\d*) CH3G=(?<green3>\\d*) CH3SC=(?<channel3>\\d*) CH4R=(?<red4>\\d*) CH4G=(?<green4>\\d*) CH4SC=(?<channel4>\\d*)");
                            if (match.Success) 
                                return ResponseLedAndSwitchStateList.ParseGCH32Response (buffer, match, 4);
                            break;

                        case "SCH32":
                            // The color is found by its letter, and the state is a single digit.
                            // Channel 0 builds a list response that also receives the device type.
                            match = Regex.Match (check, "ACK SCH32 (?<channel>\\d*) (?<type>[RG])=(?<state>\\d)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                color = ColorMap.FindByValue (match.Groups["type"].Value);
                                state = StateMap.Find (ushort.Parse (match.Groups["state"].Value));

                                if (channel == 0)
                                    return new ResponseLedColorStateList (buffer, color, state, type);
                                else return new ResponseLedColorState (buffer, channel, color, state);
                            }
                            break;

                        case "STS":
                            // This is the same as SCH32, except that STS also accepts B as a color
                            // letter.
                            match = Regex.Match (check, "ACK STS (?<channel>\\d*) (?<type>[RGB])=(?<state>\\d)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                color = ColorMap.FindByValue (match.Groups["type"].Value);
                                state = StateMap.Find (ushort.Parse (match.Groups["state"].Value));

                                if (channel == 0)
                                    return new ResponseLedColorStateList (buffer, color, state, type);
                                else return new ResponseLedColorState (buffer, channel, color, state);
                            }
                            break;

                        case "GTSB":
                            // As with GTS, the 15-channel form is checked before the
                            // single-channel form.
                            match = Regex.Match (check, "ACK GTSB 0 CH1R=(?<red1>\\d*) CH1G=(?<green1>\\d*) CH1B=(?<blue1>\\d*) CH1SC=(?<channel1>\\d*) CH2R=(?<red2>\\d*) CH2G=(?<green2>\\d*) CH2B=(?<blue2>\\d*) CH2SC=(?<channel2>\\d*) CH3R=(?<red3>\\d*) CH3G=(?<green3>\\d*) CH3B=(?<blue3>\\d*) CH3SC=(?<channel3>\\d*) CH4R=(?<red4>\\d*) CH4G=(?<green4>\\d*) CH4B=(?<blue4>\\d*) CH4SC=(?<channel4>\\d*) CH5R=(?<red5>\\d*) CH5G=(?<green5>\\d*) CH5B=(?<blue5>\\d*) CH5SC=(?<channel5>\\d*) CH6R=(?<red6>\\d*) CH6G=(?<green6>\\d*) CH6B=(?<blue6>\\d*) CH6SC=(?<channel6>\\d*) CH7R=(?<red7>\\d*) CH7G=(?<green7>\\d*) CH7B=(?<blue7>\\d*) CH7SC=(?<channel7>\\d*) CH8R=(?<red8>\\d*) CH8G=(?<green8>\\d*) CH8B=(?<blue8>\\d*) CH8SC=(?<channel8>\\d*) CH9R=(?<red9>\\d*) CH9G=(?<green9>\\d*) CH9B=(?<blue9>\\d*) CH9SC=(?<channel9>\\d*) CH10R=(?<red10>\\d*) CH10G=(?<green10>\\d*) CH10B=(?<blue10>\\d*) CH10SC=(?<channel10>\\d*) CH11R=(?<red11>\\d*) CH11G=(?<green11>\\d*) CH11B=(?<blue11>\\d*) CH11SC=(?<channel11>\\d*) CH12R=(?<red12>\\d*) CH12G=(?<green12>\\d*) CH12B=(?<blue12>\\d*) CH12SC=(?<channel12>\\d*) CH13R=(?<red13>\\d*) CH13G=(?<green13>\\d*) CH13B=(?<blue13>\\d*) CH13SC=(?<channel13>\\d*) CH14R=(?<red14>\\d*) CH14G=(?<green14>\\d*) CH14B=(?<blue14>\\d*) CH14SC=(?<channel14>\\d*) CH15R=(?<red15>\\d*) CH15G=(?<green15>\\d*) CH15B=(?<blue15>\\d*) CH15SC=(?<channel15>\\d*)");
                            if (match.Success) 
                                return ResponseLedBrightnessList.ParseGTSBResponse (buffer, match, 15);

                            // Only channel 1 is matched here, and the factory is given a count of
                            // 1. A GTSB echo for any other channel ends in the plain Response.
                            match = Regex.Match (check, "ACK GTSB 1 CH1R=(?<red>\\d*) CH1G=(?<green>\\d*) CH1B=(?<blue>\\d*)");
                            if (match.Success)
                                return ResponseLedBrightness.ParseGTSBResponse (buffer, match, 1);
                            break;

                        case "GRGB":
                            // The 15-channel form must be tried before the 4-channel one. The
                            // shorter unanchored pattern would also match the start of a
                            // 15-channel reply and drop channels 5 to 15.
                            match = Regex.Match (check, "ACK GRGB 0 CH1 (?<red1>\\d*) (?<green1>\\d*) (?<blue1>\\d*) CH2 (?<red2>\\d*) (?<green2>\\d*) (?<blue2>\\d*) CH3 (?<red3>\\d*) (?<green3>\\d*) (?<blue3>\\d*) CH4 (?<red4>\\d*) (?<green4>\\d*) (?<blue4>\\d*) CH5 (?<red5>\\d*) (?<green5>\\d*) (?<blue5>\\d*) CH6 (?<red6>\\d*) (?<green6>\\d*) (?<blue6>\\d*) CH7 (?<red7>\\d*) (?<green7>\\d*) (?<blue7>\\d*) CH8 (?<red8>\\d*) (?<green8>\\d*) (?<blue8>\\d*) CH9 (?<red9>\\d*) (?<green9>\\d*) (?<blue9>\\d*) CH10 (?<red10>\\d*) (?<green10>\\d*) (?<blue10>\\d*) CH11 (?<red11>\\d*) (?<green11>\\d*) (?<blue11>\\d*) CH12 (?<red12>\\d*) (?<green12>\\d*) (?<blue12>\\d*) CH13 (?<red13>\\d*) (?<green13>\\d*) (?<blue13>\\d*) CH14 (?<red14>\\d*) (?<green14>\\d*) (?<blue14>\\d*) CH15 (?<red15>\\d*) (?<green15>\\d*) (?<blue15>\\d*)");
                            if (match.Success) 
                                return ResponseLedBrightnessList.ParseGRGBResponse (buffer, match, 15);

                            match = Regex.Match (check, "ACK GRGB 0 CH1 (?<red1>\\d*) (?<green1>\\d*) (?<blue1>\\d*) CH2 (?<red2>\\d*) (?<green2>\\d*) (?<blue2>\\d*) CH3 (?<red3>\\d*) (?<green3>\\d*) (?<blue3>\\d*) CH4 (?<red4>\\d*) (?<green4>\\d*) (?<blue4>\\d*)");
                            if (match.Success)
                                return ResponseLedBrightnessList.ParseGRGBResponse (buffer, match, 4);
                            break;

                        case "GCH32B":
                            // GCH32B has only the 4-channel form, with red and green per channel.
                            match = Regex.Match (check, "ACK GCH32B 0 CH1R=(?<red1>\\d*) CH1G=(?<green1>\\d*) CH2R=(?<red2>\\d*) CH2G=(?<green2>\\d*) CH3R=(?<red3>\\d*) CH3G=(?<green3>\\d*) CH4R=(?<red4>\\d*) CH4G=(?<green4>\\d*)");
                            if (match.Success) 
                                return ResponseLedBrightnessList.ParseGCH32BResponse (buffer, match, 4);
                            break;

                        case "SCH32B":
                            // An echo of channel 0 is treated as applying to all channels, giving
                            // ResponseLedColorBrightnessList. Any other channel gives a single
                            // ResponseLedColorBrightness.
                            match = Regex.Match (check, "ACK SCH32B (?<channel>\\d*) (?<type>[RG])=(?<value>\\d*)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                // The device level is rescaled before it is stored, so the
                                // response holds the converted value rather than the raw number.
                                value = LevelConverter.ScaleToCrestronCH32 (ushort.Parse (match.Groups["value"].Value));
                                color = ColorMap.FindByValue (match.Groups["type"].Value);

                                if (channel == 0)
                                    return new ResponseLedColorBrightnessList (buffer, color, value, type);
                                else return new ResponseLedColorBrightness (buffer, channel, color, value);
                            }
                            break;

                        case "SRGB":
                            // The three levels are separated by spaces. An empty capture makes
                            // ushort.Parse throw, which ends in the plain Response.
                            match = Regex.Match (check, "ACK SRGB (?<channel>\\d*) (?<red>\\d*) (?<green>\\d*) (?<blue>\\d*)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                // Each color component is rescaled separately with the RGB scale,
                                // not the CH32 scale used for SCH32B.
                                red = LevelConverter.ScaleToCrestronRGB (ushort.Parse (match.Groups["red"].Value));
                                green = LevelConverter.ScaleToCrestronRGB (ushort.Parse (match.Groups["green"].Value));
                                blue = LevelConverter.ScaleToCrestronRGB (ushort.Parse (match.Groups["blue"].Value));

                                if (channel == 0) 
                                    return new ResponseLedColorBrightnessGroupList (buffer, red, green, blue, type);
                                else return new ResponseLedColorBrightnessGroup (buffer, channel, red, green, blue);
                            }
                            break;
                            
                        case "STSB":
                            // This mirrors SCH32B, including the CH32 scale, but also accepts B as
                            // a color letter.
                            match = Regex.Match (check, "ACK STSB (?<channel>\\d*) (?<type>[RGB])=(?<value>\\d*)");
                            if (match.Success)
                            {
                                channel = ushort.Parse (match.Groups["channel"].Value);
                                value = LevelConverter.ScaleToCrestronCH32 (ushort.Parse (match.Groups["value"].Value));
                                color = ColorMap.FindByValue (match.Groups["type"].Value);

                                if (channel == 0)
                                    return new ResponseLedColorBrightnessList (buffer, color, value, type);
                                else return new ResponseLedColorBrightness (buffer, channel, color, value);
                            }
                            break;

                        case "LOAD":
                            // The preset is a single digit. PresetLoad and PresetSave always send
                            // 0.
                            match = Regex.Match (check, "ACK LOAD (?<preset>\\d)");
                            if (match.Success)
                                return new ResponsePresetLoad (buffer, ushort.Parse (match.Groups["preset"].Value));
                            break;

                        case "SAVE":
                            match = Regex.Match (check, "ACK SAVE (?<preset>\\d)");
                            if (match.Success)
                                return new ResponsePresetSave (buffer, ushort.Parse (match.Groups["preset"].Value));
                            break;

                        case "APT":
                            // APT and TRACKING echoes carry a single-digit state, which is passed
                            // on as a number.
                            match = Regex.Match(check, "ACK APT (?<state>\\d)");
                            if (match.Success)
                                return new ResponseApt(buffer, ushort.Parse(match.Groups["state"].Value));
                            break;

                        case "TRACKING":
                            match = Regex.Match(check, "ACK TRACKING (?<state>\\d)");
                            if (match.Success)
                                return new ResponseTracking(buffer, ushort.Parse(match.Groups["state"].Value));
                            break;

                        case "EQ":
                            // The band is one digit looked up by index. The value may be negative.
                            // A lone "-", an empty value, or a number outside the short range
                            // makes short.Parse throw, ending in the plain Response.
                            match = Regex.Match(check, "ACK EQ (?<type>\\d) (?<value>-?\\d*)");
                            if (match.Success)
                                return new ResponseEQ(
                                    buffer,
                                    EQMap.FindByIndex(
                                        ushort.Parse(match.Groups["type"].Value)),
                                        short.Parse(match.Groups["value"].Value));
                            break;

                        case "DEFAULTS":
                            // DEFAULTS carries no payload, so matching the keyword alone is
                            // enough.
                            match = Regex.Match(check, "ACK DEFAULTS");
                            if (match.Success)
                                return new ResponseDefaults(buffer);
                            break;

                        case "NOISESUP":
                            match = Regex.Match(check, "ACK NOISESUP (?<state>\\d)");
                            if (match.Success)
                                return new ResponseNoiseSup(buffer, ushort.Parse(match.Groups["state"].Value));
                            break;

                    }
                }
                
                else 
                {
                    // This branch is reached only when no "ACK " appears anywhere in the text. For
                    // example, "BSTATUS B3=1" gives button 3 with the state found for 1.
                    match = Regex.Match (check, "BSTATUS B(?<button>\\d*)=(?<state>\\d)");
                    if (match.Success) 
                        return new ResponseButtonState (buffer, ushort.Parse (match.Groups["button"].Value), 
                                                       StateMap.Find (ushort.Parse (match.Groups["state"].Value)));
                }
                
            }
            catch (Exception) 
            {
                // Any parse or lookup exception is swallowed and returned as a plain Response.
                return new Response ();
            }
            
            // This is reached when the keyword is unknown, a case's pattern fails, or non-ACK text
            // is not a BSTATUS report.
            return new Response ();
        }
    }
}
