// Stand-in for PLVCTerminal.exe, the PLVC terminal, a program of its own that the VisualTool's
// title bar (Terminal) starts from the program's folder and that is not part of this code. It
// opens a console of its own, says what it is and closes on Enter.
using System;

Console.Title = "PLVCTerminal (stand-in)";
Console.WriteLine("PLVCTerminal stand-in: the PLVC terminal program is not part of LANRITRO.");
Console.WriteLine("Press Enter to close.");
Console.ReadLine();
