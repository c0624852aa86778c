namespace Briderix.Emulation
{
	/// <summary>
	/// Terminal events
	/// </summary>
	internal enum SysEvent
	{
		/// <summary>
		/// Columns132
		/// </summary>
		Columns132,

		/// <summary>
		/// Columns80
		/// </summary>
		Columns80,

		/// <summary>
		/// InvertOn
		/// </summary>
		InvertOn,

		/// <summary>
		/// InvertOff
		/// </summary>
		InvertOff,

		/// <summary>
		/// SmoothScroll
		/// </summary>
		SmoothScroll,

		/// <summary>
		/// JumpScroll
		/// </summary>
		JumpScroll,

		/// <summary>
		/// AutoWrapOn
		/// </summary>
		AutoWrapOn,

		/// <summary>
		/// AutoWrapOff
		/// </summary>
		AutoWrapOff,

		/// <summary>
		/// AutoRepeatOn
		/// </summary>
		AutoRepeatOn,

		/// <summary>
		/// AutoRepeatOff
		/// </summary>
		AutoRepeatOff,

		/// <summary>
		/// OriginScreen
		/// </summary>
		OriginScreen,

		/// <summary>
		/// OriginScrolling
		/// </summary>
		OriginScrolling,

		/// <summary>
		/// LocalEchoOn
		/// </summary>
		LocalEchoOn,

		/// <summary>
		/// LocalEchoOff
		/// </summary>
		LocalEchoOff,

		/// <summary>
		/// CrOnly
		/// </summary>
		CrOnly,

		/// <summary>
		/// CrLf
		/// </summary>
		CrLf,

		/// <summary>
		/// TabClearCurrent
		/// </summary>
		TabClearCurrent,

		/// <summary>
		/// TabClearAll
		/// </summary>
		TabClearAll,

		/// <summary>
		/// TabSetCurrent
		/// </summary>
		TabSetCurrent,

		/// <summary>
		/// SoftReset
		/// </summary>
		SoftReset,

		/// <summary>
		/// InsertMode
		/// </summary>
		InsertMode,

		/// <summary>
		/// ReplaceMode
		/// </summary>
		ReplaceMode,

		/// <summary>
		/// CursorKeysApplication
		/// </summary>
		CursorKeysApplication,

		/// <summary>
		/// CursorKeysNormal
		/// </summary>
		CursorKeysNormal,

		/// <summary>
		/// LineChange
		/// </summary>
		LineChange,

		/// <summary>
		/// KeypadNumeric
		/// </summary>
		KeypadNumeric,

		/// <summary>
		/// KeypadApplication
		/// </summary>
		KeypadApplication,

		/// <summary>
		/// StatusBarOn
		/// </summary>
		StatusBarOn,

		/// <summary>
		/// StatusBarOff
		/// </summary>
		StatusBarOff,

		/// <summary>
		/// StatusActive
		/// </summary>
		StatusActive,

		/// <summary>
		/// DisplayActive
		/// </summary>
		DisplayActive,

		/// <summary>
		/// PrintScreen
		/// </summary>
		PrintScreen,

		/// <summary>
		/// PrintCursorLine
		/// </summary>
		PrintCursorLine,

		/// <summary>
		/// AutoPrintOn
		/// </summary>
		AutoPrintOn,

		/// <summary>
		/// AutoPrintOff
		/// </summary>
		AutoPrintOff,

		/// <summary>
		/// PrintControllerOn
		/// </summary>
		PrintControllerOn,

		/// <summary>
		/// PrintControllerOff
		/// </summary>
		PrintControllerOff,

		/// <summary>
		/// CursorOn
		/// </summary>
		CursorOn,

		/// <summary>
		/// CursorOff
		/// </summary>
		CursorOff,

		/// <summary>
		/// HardReset
		/// </summary>
		HardReset,
	}
}
