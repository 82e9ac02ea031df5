// Stand-in for the chart host's drawing tools (NinjaTrader.NinjaScript.DrawingTools). Nothing is rendered: each
// object is kept on its owner under its tag, and a later call with the same tag replaces it.
using System;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public record DrawingTool(string Kind, string Tag, DateTime StartTime, double StartY, DateTime EndTime, double EndY, string Text, Brush Brush);

	public static class Draw
	{
		public static void Line(Indicator owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, DashStyleHelper dashStyle, int width)
			=> Add(owner, new DrawingTool("Line", tag, startTime, startY, endTime, endY, null, brush));

		public static void Text(Indicator owner, string tag, string text, int barsAgo, double y, Brush brush = null)
			=> Add(owner, new DrawingTool("Text", tag, owner.Time[barsAgo], y, owner.Time[barsAgo], y, text, brush));

		public static void Dot(Indicator owner, string tag, bool isAutoScale, DateTime time, double y, Brush brush)
			=> Add(owner, new DrawingTool("Dot", tag, time, y, time, y, null, brush));

		private static void Add(Indicator owner, DrawingTool drawn) => owner.DrawObjects[drawn.Tag] = drawn;
	}
}
