/*
 * Names the telnet option codes that follow a Will, Wont, Do or Dont byte during negotiation and
 * that name the option inside a subnegotiation. None is -1, which lies outside the byte range 0 to
 * 255, so it can never match an option code read from the stream.
 */
using System;

namespace Briderix.Emulation
{
	/// <summary>
	/// Telnet option codes
	/// </summary>
	public enum OptionCode
	{
	    // No option
	    None = -1,

		TransmitBinary					= 0, //8 bit data path
		Echo							= 1, //echo
		SuppressGoAheads				= 3, //suppress go aheads
		ApproxMessageSize				= 4,
		Status							= 5, //give status
		TimingMark						= 6,
		RemoteControlledTransAndEcho	= 7,
		OutputLineWidth					= 8,
		OutputPageSize					= 9,
		OutputCarriageReturnDisp		= 10,
		OutputHorizontalTabstops		= 11,
		OutputHorizontalTabDisp			= 12,
		OutputFormfeedDisp				= 13,
		OutputVerticalTabstops			= 14,
		OutputVerticalTabDisp			= 15,
		OutputLinefeedDisp				= 16,
		ExtendedAscii					= 17,
		Logout							= 18,
		ByteMacro						= 19,
		DataEntryTerminal				= 20,
		SupDup							= 21,
		SupDupOutput					= 22,
		SendLocation					= 23,
		TerminalType					= 24,
		EndOfRecord						= 25,
		TacacsUserIdentification		= 26,
		OutputMarking					= 27,
		TerminalLocation				= 28,
		Regime3270						= 29,
		X3Pad							= 30,
		WindowSize						= 31,
		TerminalSpeed					= 32,
		ToggleFlowControl				= 33,
		LineMode						= 34,
		XDisplayLocation				= 35,
		Environment						= 36,
		Authentication					= 37,
		EncryptionOption				= 38,
		NewEnvironment					= 39,
		TN3270E							= 40,
		Xauth							= 41,
		CharacterSet					= 42,
		RemoteSerialPort				= 43,
		ComPort							= 44,
		SuppressLocalEcho				= 45,
		StartTls						= 46,
		Kermit							= 47,
		SendUrl							= 48,
		ForwardX						= 49,
		PragmaLogon						= 138,
		SspiLogon						= 139,
		PragmaHeartbeat					= 140,
		/// <summary>
		/// Its value 255 equals Command.InterpretAsCommand, so the two can only be told apart by
		/// where the byte sits in the stream.
		/// </summary>
		ExtendedOptionsList				= 255,
	}
}
