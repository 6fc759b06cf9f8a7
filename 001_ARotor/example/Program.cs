using System;
using ARotor;

// Plays the native caller: one input line (the argument, else standard input) in, the return
// value and the output line out.
string input = args.Length > 0 ? args[0] : Console.ReadLine() ?? "";
string output = "";
int result = ExportInterface.CalcRotor(input, ref output);
Console.WriteLine(result);
Console.WriteLine(output);
