/*
 * Event-argument types for the keyboard path: one carries the bytes a key produced, the other adds
 * an extended flag to a Windows Forms KeyEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Briderix.Emulation
{
	public class KeyPressEventArgs : EventArgs
	{
		private byte [] _bytes;

		public KeyPressEventArgs(byte[] b)
		{
			_bytes = b;
		}

		public byte[] Bytes 
		{
			get	{ return _bytes;}
		}
	}

	public class VtKeyEventArgs : KeyEventArgs
	{
		private bool _extendedMode;

		public VtKeyEventArgs(bool ex, Keys keyData)
			: base(keyData)
		{
			_extendedMode = ex;
		}

		public bool Extended { get { return _extendedMode; } }
	}
}
