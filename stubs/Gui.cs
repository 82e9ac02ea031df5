// Stand-in for the chart host's GUI types that the indicator names: plots and strokes, saved brushes,
// property editors, fonts, the price scale side and the resource class of its settings dialog.
// Nothing is shown on a screen; the values are only kept.
using System;
using System.Windows.Media;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper { Solid }

	public enum PlotStyle { Line }

	public class Stroke
	{
		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, int width)
		{
			Brush			= brush;
			DashStyleHelper	= dashStyleHelper;
			Width			= width;
		}
		public Brush Brush { get; set; }
		public DashStyleHelper DashStyleHelper { get; set; }
		public int Width { get; set; }
	}

	public class Plot : Stroke
	{
		public Plot(Stroke stroke, string name) : base(stroke.Brush, stroke.DashStyleHelper, stroke.Width)
		{
			Name = name;
		}
		public string Name { get; }
	}

	/// <summary>
	/// A brush is saved in a chart's settings as a string and restored from it.
	/// </summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush) => brush.ToString();
		public static Brush StringToBrush(string value) => new Brush(new Color(Convert.ToUInt32(value.Substring(1), 16)));
	}

	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editor) { }
		public string Filter { get; set; }
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification { Right }
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string family, int size)
		{
			Size = size;
		}
		public float Size { get; set; }
		public bool Bold { get; set; }
	}
}

namespace NinjaTrader.Gui.NinjaScript { }

namespace NinjaTrader.Cbi { }

namespace NinjaTrader.Custom
{
	public class Resource { }
}
