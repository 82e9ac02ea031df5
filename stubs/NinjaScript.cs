// Stand-in for the chart host's script types (NinjaTrader.NinjaScript): the script states, the calculate mode,
// the series that scripts index by bars ago, the property attribute, and the bar that the host adds.
using System;
using System.Collections.Generic;

namespace NinjaTrader.NinjaScript
{
	public enum State { SetDefaults, Configure, DataLoaded }

	public enum Calculate { OnBarClose }

	/// <summary>
	/// One value a bar. The indexer counts bars ago from the latest bar.
	/// </summary>
	public class Series<T>
	{
		private readonly List<T> values = new List<T>();

		public T this[int barsAgo]
		{
			get { return values[values.Count - 1 - barsAgo]; }
			set { values[values.Count - 1 - barsAgo] = value; }
		}
		public int Count => values.Count;
		public T GetValueAt(int barIndex) => values[barIndex];
		public void Add(T value) => values.Add(value);
	}

	public class NinjaScriptPropertyAttribute : Attribute { }

	public record Bar(DateTime Time, double Open, double High, double Low, double Close);
}
