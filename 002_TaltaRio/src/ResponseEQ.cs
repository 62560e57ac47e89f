/*
 * Holds an EQ reply: the band kind as passed in, and the signed device level converted once by
 * LevelConverter.ScaleToCrestronEQ.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.CrestronIO;
using CCI.SimplSharp.Library.IO.Common;


namespace TaltaRio
{
	public class ResponseEQ : Response
	{
		private EQMap type;
		private ushort value;

		public ResponseEQ(ByteBuffer data, EQMap type, short value) : base (data)
		{
			this.type = type;
            this.value = LevelConverter.ScaleToCrestronEQ(value);
		}

		public EQMap GetKind()
		{
			return type;
		}

		public ushort GetValue()
		{
			return value;
		}
	}
}
