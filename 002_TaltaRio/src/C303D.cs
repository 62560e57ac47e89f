/*
 * Drives a device with one channel, three LED colors and one switch pin, and with no EQ levels.
 * GetInitialized sends LED state and brightness queries through the listener at query priority.
 * Setters send commands at command priority. Toggling reads the cached LED state held by the base
 * class and sends the inverted value as a new command; this class never writes that cache itself.
 * The poll methods and the remaining operations are empty overrides, so those calls send nothing.
 */
using System;

using Crestron.SimplSharp;

using CCI.SimplSharp.Library.IO.Utilities;

namespace TaltaRio
{
	public class C303D : DeviceBase {
		/// <summary>
		/// Calls the five-argument base constructor, so eqCount is 0 and the EQ state holds no
		/// levels.
		/// </summary>
		public C303D(IDebugger debugger, IDeviceListener listener) : base(debugger, listener, 1, 3, 1) { }
		public override void GetInitialized() {
			try {
				Debug("GetInitialized");
				if (listener != null) {
					// Both queries take channelCount, here 1, not a single channel index.
					listener.ForwardMessage(CommandBuilder.GetLedTSState(channelCount), Constants.PRIORITY_QUERY);
					listener.ForwardMessage(CommandBuilder.GetLedTSBrightness(channelCount), Constants.PRIORITY_QUERY);
				}
			}
			catch(Exception e) {
				Debug(string.Format("C303D.GetInitialized.Exception.{0}", e.Message));
			}
		}
		public override bool IsInitialized() {
			// Only LED state gates readiness here, so unset switch, arm or other states do not
			// keep this device uninitialized.
			return ledsState.IsInitialized();
		}
		public override ushort MapChannel(ushort index) {
			return ChannelMapper.MapChannel(DeviceMap.C303D, index);
		}
		public override ushort MapSwitch(ushort index) {
			return ChannelMapper.MapSwitch(DeviceMap.C303D, index);
		}
		public override void SetLedState(ushort index, ushort color, ushort state) {
			if (listener != null)
				listener.ForwardMessage(CommandBuilder.SetLedTSState(index, ColorMap.Find(color), StateMap.Find(state)), Constants.PRIORITY_COMMAND);
		}
		public override void ToggleLedState(ushort index, ushort color) {
			if (ledsState != null) {
				// The cached ushort is turned into a bool and inverted. For example, a cached 1
				// becomes true, then false, and the command is sent with 0.
				bool state = !CrestronSimplPlusHelper.FromCrestronBool(ledsState.GetState(index, color));
				SetLedState(index, color, CrestronSimplPlusHelper.ToCrestronBool(state));
			}
		}
		public override void SetLedBright(ushort index, ushort color, ushort value) {
			// The incoming level is rescaled by LevelConverter.ScaleFromCrestronCH32 before the
			// brightness command is built.
			if (listener != null)
				listener.ForwardMessage(CommandBuilder.SetLedTSBright(index, ColorMap.Find(color), LevelConverter.ScaleFromCrestronCH32(value)), Constants.PRIORITY_COMMAND);
		}
		public override void PollSwitch() { }
		public override void PollLedState() { }
		public override void PollLedBright() { }
		public override void PollFull() { }
		//Unsupported methods
		public override void StartAsync(string localIP, int localPort) { }
		public override void SetArmC(ushort state) { }
		public override void ToggleArmC() { }
		public override void SetPhantomAll(ushort state) { }
		public override void SetPhantom(ushort index, ushort state) { }
		public override void TogglePhantom(ushort index) { }
		public override void SetLedStateAll(ushort color, ushort state) { }
		public override void SetLedBrightAll(ushort color, ushort value) { }
		public override void SavePreset() { }
		public override void LoadPreset() { }
		public override void SetIdentify(ushort state) { }
		public override void SetFind() { }
		public override void SetDefaults() { }
		public override void SetTracking(ushort state) { }
		public override void ToggleTracking() { }
		public override void SetNoiseSup(ushort state) { }
		public override void ToggleNoiseSup() { }
		public override void SetApt(ushort state) { }
		public override void SetEQ(ushort index, ushort value) { }
	}
}
