// The start: does the chart host's part and no more. It reads the bars (time,open,high,low,close) of the CSV file
// named on the command line, runs FenbeBex over them on the stand-in host in stubs/, and prints what it drew and
// its two plots. The stand-in licence server refuses the licence, so this prints the refusal and exits with 1.
using System;
using System.IO;
using System.Linq;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;

FenbeBex indicator = new FenbeBex();
try
{
	indicator.Run(File.ReadLines(args[0]).Skip(1).Select(line => line.Split(','))
		.Select(f => new Bar(DateTime.Parse(f[0]), double.Parse(f[1]), double.Parse(f[2]), double.Parse(f[3]), double.Parse(f[4]))));
}
catch (InvalidOperationException e)
{
	// The host stops a script that throws and reports why.
	Console.Error.WriteLine(e.Message);
	return 1;
}
foreach (var drawn in indicator.DrawObjects.Values)
	Console.WriteLine(drawn);
for (int plot = 0; plot < indicator.Plots.Count; plot++)
	Console.WriteLine(indicator.Plots[plot].Name + ": " + string.Join(" ", Enumerable.Range(0, indicator.Values[plot].Count).Select(indicator.Values[plot].GetValueAt)));
return 0;
