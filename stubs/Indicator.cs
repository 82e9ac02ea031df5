// Stand-in for the chart host (NinjaTrader.NinjaScript.Indicators): the indicator base class, the two built-in
// indicators FenbeBex reads (SMA and Swing) and the host's own steps. The host can't be had here; this does its
// part on the bars it is given: it moves a script through its states, adds bars one at a time, keeps what was
// drawn by tag and records the sound files played (there is no sound device). The vendor licence server always
// refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	public class Indicator
	{
		public State State { get; private set; }
		public string Description { get; set; }
		public string Name { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public bool ArePlotsConfigurable { get; set; }
		public bool IsAutoScale { get; set; }
		public double TickSize { get; set; } = 0.25;

		public List<Plot> Plots { get; } = new List<Plot>();
		public List<Series<double>> Values { get; } = new List<Series<double>>();
		public Series<DateTime> Time { get; } = new Series<DateTime>();
		public Series<double> High { get; } = new Series<double>();
		public Series<double> Low { get; } = new Series<double>();
		public Series<double> Close { get; } = new Series<double>();
		public int CurrentBar => Close.Count - 1;
		// Each bar is one update at its close, so every update is the first tick of a bar of the only series.
		public bool IsFirstTickOfBar => true;
		public int BarsInProgress => 0;

		public Dictionary<string, DrawingTool> DrawObjects { get; } = new Dictionary<string, DrawingTool>();
		public List<string> SoundsPlayed { get; } = new List<string>();

		protected virtual void OnStateChange() { }
		protected virtual void OnBarUpdate() { }

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot(stroke, name));
			Values.Add(new Series<double>());
		}

		/// <summary>
		/// The vendor licence server refuses every licence, and the host stops the script there.
		/// </summary>
		protected void VendorLicense(string owner, string license, string webSite, string email, object reserved)
		{
			throw new InvalidOperationException("The vendor licence " + license + " was refused.");
		}

		protected SMA SMA(int period) => new SMA(Close, period);
		protected Swing Swing(int strength) => new Swing(this, strength);
		protected void PlaySound(string file) => SoundsPlayed.Add(file);

		#region The host's steps
		public void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		public void AddBar(Bar bar)
		{
			Time.Add(bar.Time);
			High.Add(bar.High);
			Low.Add(bar.Low);
			Close.Add(bar.Close);
			foreach (Series<double> value in Values)
				value.Add(double.NaN);
			OnBarUpdate();
		}

		public void Run(IEnumerable<Bar> bars)
		{
			SetState(State.SetDefaults);
			SetState(State.Configure);
			SetState(State.DataLoaded);
			foreach (Bar bar in bars)
				AddBar(bar);
		}
		#endregion
	}

	/// <summary>
	/// The simple moving average of the closes over the period, or over the bars there are while fewer exist.
	/// </summary>
	public class SMA
	{
		private readonly Series<double> closes;
		private readonly int period;

		public SMA(Series<double> closes, int period)
		{
			this.closes = closes;
			this.period = period;
		}
		public double this[int barsAgo] => Enumerable.Range(barsAgo, Math.Min(period, closes.Count - barsAgo)).Average(i => closes[i]);
	}

	public class Swing
	{
		public Swing(Indicator owner, int strength)
		{
			SwingHigh = new SwingSeries(owner.High, strength, 1);
			SwingLow = new SwingSeries(owner.Low, strength, -1);
		}
		public SwingSeries SwingHigh { get; }
		public SwingSeries SwingLow { get; }
	}

	/// <summary>
	/// The price of the latest swing: a bar whose price is above (side 1) or below (side -1) the prices of the
	/// strength bars on each side. It is known only strength bars after that bar and held until the next one.
	/// Before the first swing it is NaN, which never equals itself.
	/// </summary>
	public class SwingSeries
	{
		private readonly Series<double> prices;
		private readonly int strength;
		private readonly int side;

		public SwingSeries(Series<double> prices, int strength, int side)
		{
			this.prices = prices;
			this.strength = strength;
			this.side = side;
		}
		public double this[int barsAgo]
		{
			get
			{
				for (int pivot = barsAgo + strength; pivot + strength < prices.Count; pivot++)
					if (Enumerable.Range(1, strength).All(i => side * (prices[pivot] - prices[pivot - i]) > 0 && side * (prices[pivot] - prices[pivot + i]) > 0))
						return prices[pivot];
				return double.NaN;
			}
		}
	}
}
