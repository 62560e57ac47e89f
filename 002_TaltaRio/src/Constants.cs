/*
 * Shared numeric limits, priorities and the command and response keywords sent to the device and
 * matched from it. Each SCALE constant times its suffix gives about 65535, the top of the ushort
 * range. For example, 6553.5 × 10 = 65535 and 257 × 255 = 65535, so dividing a full-range level by
 * the constant maps it onto 0..suffix. PRIORITY_COMMAND and PRIORITY_QUERY fall inside
 * 0..PRIORITY_LEVELS−1. C303D sends its setters at priority 0 and its initialization queries at
 * priority 1.
 */
using System;

namespace TaltaRio
{
	public class Constants {
		//Numeric constants
		public const double SCALE_9 = 7281.67;
		public const double SCALE_10 = 6553.5;
		public const double SCALE_100 = 655.35;
		public const double SCALE_255 = 257.00;
		public const int HEARTBEAT_TIME = 30000;
		public const int RESPONSE_TIME = 5000;
		public const int POLL_TIME = 15000;
		public const int REFRESH_TIME = 1000;
		public const int REINIT_TIME = 3000;
		public const int MAX_BUFFER = 2056;
		public const ushort PRIORITY_LEVELS = 2;
		public const ushort PRIORITY_COMMAND = 0;
		public const ushort PRIORITY_QUERY = 1;
		public const ushort MAX_FAILED_RESPONSES = 3;
		public static byte[] DEV_RSP_DELIM = { 13, 0 };
		//String constants
		public const string DEV_CMD_DELIM = "\r";
		public const string DEV_CMD_VERSION = "VERSION";
		public const string DEV_CMD_SET_MODE = "SMKMD";
		public const string DEV_CMD_GET_MODE = "GMKMD";
		public const string DEV_CMD_ASYNC = "SASIP";
		public const string DEV_CMD_ADDRESS = "GAS";
		public const string DEV_CMD_GET_ARM_C = "GARMC";
		public const string DEV_CMD_SET_ARM_C = "SARMC";
		public const string DEV_CMD_GET_PHANTOM = "QUERY";
		public const string DEV_CMD_SET_PHANTOM = "PP";
		public const string DEV_CMD_GET_CH32 = "GCH32";
		public const string DEV_CMD_GET_TS = "GTS";
		public const string DEV_CMD_SET_CH32 = "SCH32";
		public const string DEV_CMD_SET_TS = "STS";
		public const string DEV_CMD_GET_CH32_B = "GCH32B";
		public const string DEV_CMD_GET_RGB = "GRGB";
		public const string DEV_CMD_SET_CH32_B = "SCH32B";
		public const string DEV_CMD_SET_TSB = "STSB";
		public const string DEV_CMD_SET_RGB = "SRGB";
		/// <summary>
		/// Unlike the other keywords, this one ends with a space and a letter, so anything appended
		/// to it follows that suffix directly.
		/// </summary>
		public const string DEV_CMD_BUTTON_STATUS = "BSTATUS B";
		public const string DEV_CMD_PRESET_SAVE = "SAVE";
		public const string DEV_CMD_PRESET_LOAD = "LOAD";
		public const string DEV_CMD_IDENTIFY = "ID";
		public const string DEV_CMD_FIND = "FU";
		public const string DEV_CMD_DEFAULTS = "DEFAULTS";
		public const string DEV_CMD_APT = "APT";
		public const string DEV_CMD_TRACKING = "TRACKING";
		public const string DEV_CMD_EQ = "EQ";
		public const string DEV_CMD_NOISESUP = "NOISESUP";
		/// <summary>
		/// Shares its leading letters with DEV_CMD_IDENTIFY, so a prefix match on "ID" cannot tell
		/// the two apart.
		/// </summary>
		public const string DEV_CMD_ID = "ID=";
		public const string DEV_CMD_GET_TSB = "GTSB";
		public const string DEV_RSP_ACK = "ACK";
		public const string DEV_RSP_NACK = "NACK";
	}
}
