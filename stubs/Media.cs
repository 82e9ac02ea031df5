// Stand-in for WPF's colour types (System.Windows.Media), which the chart host hands its scripts.
// WPF does not run here: a brush is just its colour, kept as ARGB.
namespace System.Windows.Media
{
	public readonly record struct Color(uint Argb)
	{
		public override string ToString() => "#" + Argb.ToString("X8");
	}

	public record Brush(Color Color)
	{
		public override string ToString() => Color.ToString();
	}

	public static class Brushes
	{
		public static readonly Brush Green			= new Brush(new Color(0xFF008000));
		public static readonly Brush Red			= new Brush(new Color(0xFFFF0000));
		public static readonly Brush Transparent	= new Brush(new Color(0x00FFFFFF));
		public static readonly Brush LimeGreen		= new Brush(new Color(0xFF32CD32));
		public static readonly Brush Tomato			= new Brush(new Color(0xFFFF6347));
		public static readonly Brush Blue			= new Brush(new Color(0xFF0000FF));
		public static readonly Brush Lavender		= new Brush(new Color(0xFFE6E6FA));
	}
}
