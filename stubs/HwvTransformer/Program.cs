// Stand-in for the .hwv transformer, the outside program that LANRITRO.HwvImporter runs on a .hwv
// file and whose XML output it reads. The real program and its .hwv format are outside this code;
// this stand-in reads a plain text .hwv of its own:
//   [Element]      starts an element under the root (Project, UserParameter, Module, ...)
//   Name=Value     adds <Name>Value</Name> to the current element
// Blank lines and lines starting with ';' are skipped. It prints the XML on standard
// output; on a missing file or a line it cannot read it prints the reason on standard error and
// ends with 1.
using System;
using System.IO;
using System.Xml.Linq;

if (args.Length != 1 || !File.Exists(args[0]))
{
    Console.Error.WriteLine("usage: HwvTransformer <file.hwv>");
    return 1;
}

var root = new XElement("Hwv");
XElement current = null;
int number = 0;
foreach (string raw in File.ReadLines(args[0]))
{
    number++;
    string line = raw.Trim();
    if (line.Length == 0 || line.StartsWith(';'))
        continue;

    int equals = line.IndexOf('=');
    if (line.StartsWith('[') && line.EndsWith(']'))
        root.Add(current = new XElement(line[1..^1].Trim()));
    else if (current != null && equals > 0)
        current.Add(new XElement(line[..equals].Trim(), line[(equals + 1)..].Trim()));
    else
    {
        Console.Error.WriteLine($"{args[0]}({number}): cannot read '{raw}'");
        return 1;
    }
}

Console.WriteLine(root);
return 0;
