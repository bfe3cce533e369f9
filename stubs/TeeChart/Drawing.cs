// Stand-in for Steema TeeChart (Steema.TeeChart.Drawing): the pens, brushes and shapes the
// plug-in sets on its charts. They only keep their values; TChart reads the pen colours and
// widths when it paints.
using System.Drawing;

namespace Steema.TeeChart.Drawing
{
	/// <summary>
	/// A line style: colour, width, transparency and whether it is drawn.
	/// </summary>
	public class ChartPen
	{
		internal ChartPen()
		{
		}

		public Color Color { get; set; }

		public int Width { get; set; } = 1;

		public int Transparency { get; set; }

		public bool Visible { get; set; } = true;
	}

	/// <summary>
	/// The pen of an axis' ticks, with their length.
	/// </summary>
	public class TicksPen : ChartPen
	{
		internal TicksPen()
		{
		}

		public int Length { get; set; }
	}

	/// <summary>
	/// A fill colour with its gradient.
	/// </summary>
	public class ChartBrush
	{
		internal ChartBrush()
		{
		}

		public Color Color { get; set; }

		public Gradient Gradient { get; } = new Gradient();
	}

	/// <summary>
	/// Gradient colours; kept only.
	/// </summary>
	public class Gradient
	{
		internal Gradient()
		{
		}

		public Color StartColor { get; set; }

		public Color MiddleColor { get; set; }

		public Color EndColor { get; set; }
	}

	/// <summary>
	/// A drop shadow; kept only.
	/// </summary>
	public class Shadow
	{
		internal Shadow()
		{
		}

		public ChartBrush Brush { get; } = new ChartBrush();

		public int Height { get; set; }

		public int Width { get; set; }

		public bool Visible { get; set; }
	}

	/// <summary>
	/// Palette and 3D settings of a chart; kept only.
	/// </summary>
	public class Aspect
	{
		internal Aspect()
		{
		}

		public int ColorPaletteIndex { get; set; }

		public bool View3D { get; set; }
	}

	/// <summary>
	/// A framed text box; kept only.
	/// </summary>
	public class TextShape
	{
		internal TextShape()
		{
		}

		public string[] Lines { get; set; } = new string[0];

		public Shadow Shadow { get; } = new Shadow();
	}
}
