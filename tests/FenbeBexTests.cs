using System;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

public class FenbeBexTests
{
	/// <summary>
	/// Every bar time is derived from this base, so expected times can be written as Time(bar).
	/// </summary>
	private static readonly DateTime Start = new DateTime(2026, 1, 5, 9, 30, 0);

	// With SwingSize 2: a swing low of 14 at bar 5 and a swing high of 17 at bar 7, in a falling market.
	private static readonly double[] Falling = { 20, 19, 18, 17, 16, 15, 16, 17, 16, 15, 14, 13 };
	// Swing highs of 13 (bar 3), 14 (bar 9) and 13 (bar 14); swing lows of 9 (bar 6) and 10 (bar 12).
	private static readonly double[] ZigZag = { 10, 11, 12, 13, 12, 11, 10, 11, 12, 14, 13, 12, 11, 12, 13, 12, 11, 10 };

	/// <summary>
	/// Bars are one minute apart; for example, Time(7) is seven minutes after Start.
	/// </summary>
	private static DateTime Time(int bar) => Start.AddMinutes(bar);

	// The host's steps behind the refused licence: SetDefaults (refused), Configure, DataLoaded, then a bar for
	// each high, its low a point under it and its close half a point under it.
	private static FenbeBex Run(FenbeBex indicator, params double[] highs)
	{
		// Dropping the refusal here lets the later states and the bars still run, as the host
		// would not.
		Record.Exception(() => indicator.SetState(State.SetDefaults));
		indicator.SetState(State.Configure);
		indicator.SetState(State.DataLoaded);
		Add(indicator, highs);
		return indicator;
	}

	private static void Add(FenbeBex indicator, params double[] highs)
	{
		foreach (double high in highs)
			indicator.AddBar(new Bar(Time(indicator.CurrentBar + 1), high - 0.5, high, high - 1, high - 0.5));
	}

	/// <summary>
	/// A missing tag throws KeyNotFoundException, which fails the calling test.
	/// </summary>
	private static DrawingTool Drawn(FenbeBex indicator, string tag) => indicator.DrawObjects[tag];

	/// <summary>
	/// The prefix "Liquid" matches the LiquidLine, LiquidDot and LiquidText tags together.
	/// </summary>
	private static string[] Tags(FenbeBex indicator, string prefix) => indicator.DrawObjects.Keys.Where(tag => tag.StartsWith(prefix)).ToArray();

	/// <summary>
	/// The plots already exist when SetDefaults throws. Configure then copies the chosen colours
	/// and widths into them.
	/// </summary>
	[Fact]
	public void LoadOnAChartRefusesTheLicenceThenConfiguresThePlots()
	{
		FenbeBex indicator = new FenbeBex { SwingHighColor = Brushes.Blue, SwingHighLineWidth = 3, SwingLowColor = Brushes.Tomato, SwingLowLineWidth = 4 };

		Exception refusal = Assert.Throws<InvalidOperationException>(() => indicator.SetState(State.SetDefaults));
		Assert.Contains("refused", refusal.Message);
		Assert.Equal(new[] { "SwingHigh", "SwingLow" }, indicator.Plots.Select(plot => plot.Name));

		indicator.SetState(State.Configure);
		Assert.Equal("", indicator.Name);
		Assert.Equal((Brushes.Blue, 3), (indicator.Plots[0].Brush, indicator.Plots[0].Width));
		Assert.Equal((Brushes.Tomato, 4), (indicator.Plots[1].Brush, indicator.Plots[1].Width));
	}

	[Fact]
	public void SwingHighBelowTheAverageBecomesAStopLevel()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, DisplayStopCount = true }, Falling);

		Assert.Equal(new[] { "LiquidLine10" }, Tags(indicator, "LiquidLine"));
		Assert.Equal(new DrawingTool("Line", "LiquidLine10", Time(11), 17, Time(7), 17, null, Brushes.Red), Drawn(indicator, "LiquidLine10"));
		Assert.Equal((Time(7), 17.0), (Drawn(indicator, "LiquidDot10").StartTime, Drawn(indicator, "LiquidDot10").StartY));
		Assert.Equal("1", Drawn(indicator, "LiquidText10").Text);
	}

	/// <summary>
	/// With a period of 1, the average is just the latest close.
	/// </summary>
	[Fact]
	public void SwingHighAtTheAverageMakesNoStopLevel()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, TrendPeriod = 1 }, Falling);

		Assert.Empty(Tags(indicator, "Liquid"));
	}

	[Fact]
	public void SwingLowAboveTheAverageBecomesAStopLevelAndTheCountsRestartEachOther()
	{
		// Three swing highs with no swing low between them, then a swing low, a swing high and a swing low, all
		// past the average of the last four closes.
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, TrendPeriod = 4, DisplayStopCount = true },
			20, 19, 18, 16, 15, 17, 14, 14, 14, 15, 13, 13, 13, 14, 12, 12, 12, 11, 10, 11, 12, 13, 12, 11, 9.5, 11, 12, 13);

		Assert.Equal(new[] { "1", "2", "3", "1", "1", "1" }, new[] { 8, 12, 16, 21, 24, 27 }.Select(bar => Drawn(indicator, "LiquidText" + bar).Text));
		Assert.Equal((9.0, Time(18), Brushes.Green), (Drawn(indicator, "LiquidLine21").StartY, Drawn(indicator, "LiquidLine21").EndTime, Drawn(indicator, "LiquidLine21").Brush));
	}

	/// <summary>
	/// A high of exactly 17 at bar 12 only extends the level to Time(12). Then 17.25 at bar 13
	/// trades above it, so the level stops at Time(13), and the high of 16 at bar 14 leaves it
	/// there.
	/// </summary>
	[Fact]
	public void StopLevelExtendsUntilAHighTradesAboveIt()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2 }, Falling);

		Add(indicator, 17);
		Assert.Equal(Time(12), Drawn(indicator, "LiquidLine10").StartTime);
		Add(indicator, 17.25, 16);
		Assert.Equal(Time(13), Drawn(indicator, "LiquidLine10").StartTime);
	}

	/// <summary>
	/// Those highs give lows of 11, 10.75 and 13 at bars 11 to 13. The low equal to 11 does not end
	/// the level; 10.75 does, at Time(12).
	/// </summary>
	[Fact]
	public void LowStopLevelIsHitOnlyByALowBelowIt()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, TrendPeriod = 4 }, 13, 12, 11, 12, 13, 14, 13, 12, 13, 14, 15);

		// The level of the swing low at bar 7 (11), made at bar 10.
		Add(indicator, 12, 11.75, 14);
		Assert.Equal(Time(12), Drawn(indicator, "LiquidLine10").StartTime);
	}

	/// <summary>
	/// SwingHigh is NaN at bar 6, then 17 from the pivot at bar 7 to the last bar. SwingLow is NaN
	/// at bar 4, then 14 from bar 5 on.
	/// </summary>
	[Fact]
	public void PlotsAreBackFilledFromThePivotThenHeld()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2 }, Falling);

		Assert.Equal(new[] { double.NaN, 17, 17, 17, 17, 17 }, Enumerable.Range(6, 6).Select(indicator.SwingHigh.GetValueAt));
		Assert.Equal(new[] { double.NaN, 14, 14, 14, 14 }, Enumerable.Range(4, 5).Select(indicator.SwingLow.GetValueAt));
	}

	/// <summary>
	/// Two ticks of the host's 0.25 tick size is 0.5, so the 17 high is labelled at 17.5 and the 14
	/// low at 13.5.
	/// </summary>
	[Fact]
	public void PricesAreLabelledAtThePivotOffsetByTicksBack()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, TicksBack = 2 }, Falling);

		Assert.Equal(("17", Time(7), 17.5), (Drawn(indicator, "10").Text, Drawn(indicator, "10").StartTime, Drawn(indicator, "10").StartY));
		Assert.Equal(("14", Time(5), 13.5), (Drawn(indicator, "8").Text, Drawn(indicator, "8").StartTime, Drawn(indicator, "8").StartY));
	}

	[Fact]
	public void SwingLinesJoinSwingsInTheColourOfTheirDirection()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, ShowLightning2 = true }, ZigZag);

		Assert.Equal(new DrawingTool("Line", "Line2", Time(12), 14, Time(9), 9, null, Brushes.Green), Drawn(indicator, "Line2"));
		Assert.Equal(new DrawingTool("Line", "Line4", Time(17), 13, Time(15), 10, null, Brushes.Red), Drawn(indicator, "Line4"));
	}

	[Fact]
	public void AFurtherHigherHighStretchesTheSameSwingLine()
	{
		// Swing highs of 14 (bar 3) and 15 (bar 7) with no swing low between them.
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, ShowLightning2 = true }, 10, 11, 12, 14, 12, 12, 12, 15, 12, 12, 12);

		Assert.Equal(new[] { "Line0" }, Tags(indicator, "Line"));
		Assert.Equal((Time(10), 15.0), (Drawn(indicator, "Line0").StartTime, Drawn(indicator, "Line0").StartY));
	}

	/// <summary>
	/// With a maximum of 1, only Line0 and Line1 exist, and Line0 has been redrawn to end at
	/// Time(17).
	/// </summary>
	[Fact]
	public void SwingLineTagsWrapPastTheMaximum()
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, ShowLightning2 = true, MaxZigZagLines = 1 }, ZigZag);

		Assert.Equal(new[] { "Line0", "Line1" }, Tags(indicator, "Line"));
		Assert.Equal(Time(17), Drawn(indicator, "Line0").StartTime);
	}

	[Theory]
	[InlineData(true, "sell buy sell buy sell")]
	[InlineData(false, "sell sell sell")]
	public void SwingsPlayTheirAlertSounds(bool showSwingLines, string sounds)
	{
		FenbeBex indicator = Run(new FenbeBex { SwingSize = 2, ShowLightning2 = showSwingLines, PlaySound = true, SellSoundFile = "sell", BuySoundFile = "buy" }, ZigZag);

		Assert.Equal(sounds, string.Join(" ", indicator.SoundsPlayed));
	}

	/// <summary>
	/// The saved string parses to ARGB 0xFF0000FF. Brushes are records, so it compares equal to
	/// Brushes.Blue by value.
	/// </summary>
	[Fact]
	public void ColourRestoredFromItsSavedStringDrawsTheLevels()
	{
		FenbeBex indicator = new FenbeBex { SwingSize = 2, pUpTrendLightningColorSerialize = "#FF0000FF" };

		Assert.Equal(Brushes.Blue, Drawn(Run(indicator, Falling), "LiquidLine10").Brush);
	}
}
