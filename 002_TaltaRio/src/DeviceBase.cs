/*
 * Abstract base for device drivers. It stores a debugger, a listener that subclasses forward
 * outgoing messages to, the device's channel, LED color, switch pin and EQ counts, and one cached
 * state object per feature. Both constructors store the counts first and then call Reset, which
 * builds every state object sized from those counts. Reset passes the device itself as each
 * object's debugger, so their messages go through Debug here to the injected debugger. Subclasses
 * implement the abstract command and poll methods. The getters hand out the live state objects, so
 * other code can fill and read them.
 */
using System;

using Crestron.SimplSharp;

namespace TaltaRio
{
	public abstract class DeviceBase : IDevice, IInitialized, IDebugger {
		//Variables
		protected IDebugger debugger;
		protected IDeviceListener listener;
		protected AddressState addressState;
		protected ArmState armState;
		protected SwitchesState switchesState;
		protected LedsState ledsState;
		protected PhantomsState phantomsState;
		protected TrackingState trackingState;
		protected AptState aptState;
		protected EQState eqState;
		protected NoiseSupState noiseSupState;
		protected ushort channelCount;
		protected ushort ledColorCount;
		protected ushort switchPinCount;
		protected ushort eqCount;
		protected BrightnessMap brightnessType;
		//Methods
		public abstract void GetInitialized();
		public abstract bool IsInitialized();
		public abstract void PollSwitch();
		public abstract void PollLedState();
		public abstract void PollLedBright();
		public abstract void PollFull();
		public abstract void StartAsync(string localIP, int localPort);
		public abstract ushort MapChannel(ushort index);
		public abstract ushort MapSwitch(ushort index);
		public abstract void SetArmC(ushort state);
		public abstract void ToggleArmC();
		public abstract void SetPhantomAll(ushort state);
		public abstract void SetPhantom(ushort index, ushort state);
		public abstract void TogglePhantom(ushort index);
		public abstract void SetLedStateAll(ushort color, ushort state);
		public abstract void SetLedState(ushort index, ushort color, ushort state);
		public abstract void ToggleLedState(ushort index, ushort color);
		public abstract void SetLedBrightAll(ushort color, ushort value);
		public abstract void SetLedBright(ushort index, ushort color, ushort value);
		public abstract void SavePreset();
		public abstract void LoadPreset();
		public abstract void SetIdentify(ushort state);
		public abstract void SetFind();
		public abstract void SetDefaults();
		public abstract void SetTracking(ushort state);
		public abstract void ToggleTracking();
		public abstract void SetNoiseSup(ushort state);
		public abstract void ToggleNoiseSup();
		public abstract void SetApt(ushort state);
		public abstract void SetEQ(ushort index, ushort value);
		/// <summary>
		/// The six-argument form sets eqCount; devices without EQ use the five-argument form below.
		/// </summary>
		public DeviceBase(IDebugger debugger, IDeviceListener listener, ushort channelCount, ushort ledColorCount, ushort switchPinCount, ushort eqCount) {
			try {
				this.debugger = debugger;
				this.listener = listener;
				this.channelCount = channelCount;
				this.ledColorCount = ledColorCount;
				this.switchPinCount = switchPinCount;
				this.eqCount = eqCount;
				// The brightness mode stays UNKNOWN until SetBrightnessType is called.
				this.brightnessType = BrightnessMap.UNKNOWN;
				// Reset must come after the counts are assigned, because it sizes the switch, LED,
				// phantom and EQ states from them.
				Reset();
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("DeviceBase.Constructor.Exception.{0}", e.Message));
			}
		}
		public DeviceBase(IDebugger debugger, IDeviceListener listener, ushort channelCount, ushort ledColorCount, ushort switchPinCount) {
			try {
				this.debugger = debugger;
				this.listener = listener;
				this.channelCount = channelCount;
				this.ledColorCount = ledColorCount;
				this.switchPinCount = switchPinCount;
				// With eqCount 0 the EQ state gets an empty list, and its IsInitialized then
				// returns true.
				this.eqCount = 0;
				this.brightnessType = BrightnessMap.UNKNOWN;
				Reset();
			}
			catch(Exception e) {
				CrestronConsole.PrintLine(string.Format("DeviceBase.Constructor.Exception.{0}", e.Message));
			}
		}
		/// <summary>
		/// Replaces every state object with a fresh one, which drops all cached values, so earlier
		/// results from the getters no longer refer to the device's current state.
		/// </summary>
		public void Reset() {
			try {
				// Passing this works because DeviceBase implements IDebugger. State objects then
				// log through Debug below, which drops messages when no debugger was supplied.
				addressState = new AddressState(this);
				armState = new ArmState(this);
				// Sizes the switches as channelCount switches of switchPinCount pins each; C303D
				// gives one switch with one pin.
				switchesState = new SwitchesState(this, channelCount, switchPinCount);
				ledsState = new LedsState(this, channelCount, ledColorCount);
				phantomsState = new PhantomsState(this, channelCount);
				trackingState = new TrackingState(this);
				aptState = new AptState(this);
				eqState = new EQState(this, eqCount);
				noiseSupState = new NoiseSupState(this);
			}
			catch(Exception e) {
				// If one constructor throws partway, the objects assigned before it are new and
				// the rest keep their previous references, which are null during construction.
				Debug(string.Format("DeviceBase.Reset.Exception.{0}", e.Message));
			}
		}
		public void SetBrightnessType(BrightnessMap type) {
			brightnessType = type;
		}
		/// <summary>
		/// The getters return the stored references themselves, so changes made through them update
		/// this device's cached state.
		/// </summary>
		public AddressState GetAddressState() {
			return addressState;
		}
		public ArmState GetArmState() {
			return armState;
		}
		public SwitchesState GetSwitchState() {
			return switchesState;
		}
		public LedsState GetLedState() {
			return ledsState;
		}
		public PhantomsState GetPhantomState() {
			return phantomsState;
		}
		public TrackingState GetTrackingState() {
			return trackingState;
		}
		public AptState GetAptState() {
			return aptState;
		}
		public EQState GetEQState() {
			return eqState;
		}
		public NoiseSupState GetNoiseSupState() {
			return noiseSupState;
		}
		/// <summary>
		/// Public because it is the IDebugger member that every state object built in Reset calls.
		/// </summary>
		public void Debug(string message) {
			if (debugger != null)
				debugger.Debug(message);
		}
	}
}
