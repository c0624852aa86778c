namespace Briderix.Emulation
{
	/// <summary>
	/// Values are the single-byte Telnet command codes, so each fits in one byte on the wire.
	/// </summary>
	public enum Command
	{
		SubnegotiationEnd = 240,    //End of SubNegotiation Parameters
		Nop = 241,                  //No Operation
		DataMark = 242,             //Data Mark
		Break = 243,                //Break
		InterruptProcess = 244,     //Interrupt Process
		AbortOutput = 245,          //Abort Output
		AreYouThere = 246,          //Are you there
		EraseCharacter = 247,       //Erase Character
		EraseLine = 248,            //Erase Line
		GoAhead = 249,              //Go Ahead
		SubnegotiationBegin = 250,  //SubNegotiation Parameters Follow
		Will = 251,                 //Will Option Code
		Wont = 252,                 //Won't Option Code
		Do = 253,                   //Do Option Code
		Dont = 254,                 //Don't Option Code
		/// <summary>
		/// 255 marks the start of a command, so a data byte of 255 must be sent twice to pass as
		/// data.
		/// </summary>
		InterpretAsCommand = 255    //Interpret as Command
	}
}
