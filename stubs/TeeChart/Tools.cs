// Stand-in for Steema TeeChart (Steema.TeeChart.Tools): the cursor, colour-line and page-number
// tools. TChart paints the active cursor and colour lines as vertical lines in their pen colour.
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Tools
{
	/// <summary>
	/// Base of the tools a chart holds in its Tools collection.
	/// </summary>
	public abstract class Tool
	{
		internal Tool()
		{
		}

		public bool Active { get; set; } = true;
	}

	/// <summary>
	/// A cursor line at XValue on the bottom axis. XValue keeps its value whether or not the
	/// tool is on a chart.
	/// </summary>
	public class CursorTool : Tool
	{
		public CursorTool()
		{
		}

		public ChartPen Pen { get; } = new ChartPen();

		public CursorToolStyles Style { get; set; }

		public bool UseChartRect { get; set; }

		public double XValue { get; set; }
	}

	/// <summary>
	/// A line across the plot at Value on Axis.
	/// </summary>
	public class ColorLine : Tool
	{
		/// <summary>
		/// The chart is given by the caller, which then adds the line to the chart's Tools itself.
		/// </summary>
		public ColorLine(Chart chart)
		{
		}

		public bool AllowDrag { get; set; }

		public bool NoLimitDrag { get; set; }

		public bool DrawBehind { get; set; }

		public Axis Axis { get; set; }

		public ChartPen Pen { get; } = new ChartPen();

		public double Value { get; set; }

		public bool DragRepaint { get; set; }
	}

	/// <summary>
	/// A page-number caption; kept only, never painted.
	/// </summary>
	public class PageNumber : Tool
	{
		public PageNumber()
		{
		}

		public Cursor Cursor { get; set; }

		public string Format { get; set; }

		public TextShape Shape { get; } = new TextShape();

		public string Text { get; set; }
	}

	public enum CursorToolStyles
	{
		Vertical
	}
}
