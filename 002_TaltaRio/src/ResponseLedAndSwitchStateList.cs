/*
 * Holds a parsed reply as per-channel LED colour states and switch states, built by three static
 * parsers from a regex Match whose named groups carry a channel number. Each parser walks channels
 * 1 to channelCount, parses each group with ushort.Parse and maps it with StateMap.Find. It wraps
 * the results in a ResponseLedState and a ResponseSwitchState that share the reply's data. The
 * parsers differ in the groups they read: three colours and three switch groups, three colours and
 * one, or two colours and one. Accessors take 1-based channel numbers and return 0 or false when
 * out of range.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using CCI.SimplSharp.Library.IO.Common;

namespace TaltaRio
{
    public class ResponseLedAndSwitchStateList : Response
    {
        /// <summary>
        /// ledList and switchList are filled in step, so slot i of each list belongs to channel i +
        /// 1.
        /// </summary>
        List<ResponseLedState> ledList;
        List<ResponseSwitchState> switchList;

        public ResponseLedAndSwitchStateList(ByteBuffer data,
                                             List<ResponseLedState> ledList,
                                             List<ResponseSwitchState> switchList)
            : base(data)
        {
            this.ledList = ledList;
            this.switchList = switchList;
        }

        public ushort GetLedCount()
        {
            return (ushort)ledList.Count;
        }

        public ushort GetSwitchCount()
        {
            return (ushort)switchList.Count;
        }

        public ushort GetSwitchPinCount(ushort sw)
        {
            // A switch number of 0, or one past the list, returns 0 without reaching any
            // ResponseSwitchState.
            if (sw > 0 && sw <= switchList.Count)
                return switchList[sw - 1].GetCount();

            return 0;
        }

        public bool GetLedState(ushort index,
                                ColorMap color)
        {
            // Only the channel number is checked here; the colour goes straight to
            // ResponseLedState.GetState.
            if (index > 0 && index <= ledList.Count)
                return ledList[index - 1].GetState(color);

            return false;
        }

        public bool GetSwitchPinState(ushort sw,
                                      ushort pin)
        {
            if (sw > 0 && sw <= switchList.Count)
                return switchList[sw - 1].GetState(pin);

            return false;
        }

        #region TSS
        // parse gtss response
        public static ResponseLedAndSwitchStateList ParseGTSResponse(ByteBuffer data,
                                                                     Match match,
                                                                     ushort channelCount)
        {
            List<ResponseLedState> ledList = new List<ResponseLedState>();
            List<ResponseSwitchState> switchList = new List<ResponseSwitchState>();

            // For channelCount 2, this reads red1, green1, blue1 and channel1sw1 to channel1sw3,
            // then the same six groups numbered 2.
            for (ushort i = 1; i <= channelCount; i++)
            {
                // A group that is missing or not numeric makes ushort.Parse throw, so the whole
                // method fails with no partial result. A number other than 0 or 1 parses, but
                // StateMap.Find returns null for it, and that null is stored.
                List<StateMap> ledState = new List<StateMap>();
                List<StateMap> switchState = new List<StateMap>();

                // led fields
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("red{0}", i)].Value)));
                // The order red, green, blue fixes each colour's position in the list given to
                // ResponseLedState.
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("green{0}", i)].Value)));
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("blue{0}", i)].Value)));

                // switch fields
                switchState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("channel{0}sw1", i)].Value)));
                switchState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("channel{0}sw2", i)].Value)));
                switchState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("channel{0}sw3", i)].Value)));

                // Every entry gets the same data buffer as the returned list.
                ledList.Add(new ResponseLedState(data, ledState));
                switchList.Add(new ResponseSwitchState(data, switchState));
            }

            return new ResponseLedAndSwitchStateList(data, ledList, switchList);
        }

        // parse gtss extended response
        public static ResponseLedAndSwitchStateList ParseGTSExtendedResponse(ByteBuffer data,
                                                                             Match match,
                                                                             ushort channelCount)
        {
            List<ResponseLedState> ledList = new List<ResponseLedState>();
            List<ResponseSwitchState> switchList = new List<ResponseSwitchState>();

            // This works like ParseGTSResponse, except each channel has one switch group, named
            // channel1, channel2 and so on, so each ResponseSwitchState holds one entry.
            for (ushort i = 1; i <= channelCount; i++)
            {
                List<StateMap> ledState = new List<StateMap>();
                List<StateMap> switchState = new List<StateMap>();

                // led fields
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("red{0}", i)].Value)));
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("green{0}", i)].Value)));
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("blue{0}", i)].Value)));

                // switch fields
                switchState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("channel{0}", i)].Value)));

                ledList.Add(new ResponseLedState(data, ledState));
                switchList.Add(new ResponseSwitchState(data, switchState));
            }

            return new ResponseLedAndSwitchStateList(data, ledList, switchList);
        }
        #endregion

        #region CH32
        // parse gch32 response
        public static ResponseLedAndSwitchStateList ParseGCH32Response(ByteBuffer data,
                                                                       Match match,
                                                                       ushort channelCount)
        {
            List<ResponseLedState> ledList = new List<ResponseLedState>();
            List<ResponseSwitchState> switchList = new List<ResponseSwitchState>();

            // Only red and green are read here, so each ResponseLedState gets a two-entry list
            // with no blue.
            for (ushort i = 1; i <= channelCount; i++)
            {
                List<StateMap> ledState = new List<StateMap>();
                List<StateMap> switchState = new List<StateMap>();

                // led fields
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("red{0}", i)].Value)));
                ledState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("green{0}", i)].Value)));

                // switch fields
                switchState.Add(StateMap.Find(ushort.Parse(match.Groups[string.Format("channel{0}", i)].Value)));

                ledList.Add(new ResponseLedState(data, ledState));
                switchList.Add(new ResponseSwitchState(data, switchState));
            }

            return new ResponseLedAndSwitchStateList(data, ledList, switchList);
        }
        #endregion
    }
}
