// Stand-in for Steema TeeChart (Steema.TeeChart): the parts a TChart is made of — axes, header,
// legend, walls, the series and tools collections. Values read back as set; TChart paints from
// them.
using System.Collections;
using System.Collections.Generic;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
	/// <summary>
	/// The chart behind a TChart, handed to the tools that are built for it.
	/// </summary>
	public sealed class Chart
	{
		internal Chart()
		{
		}
	}

	/// <summary>
	/// The chart's standard axes and its custom axes.
	/// </summary>
	public class Axes
	{
		internal Axes()
		{
		}

		public Axis Bottom { get; } = new Axis();

		public Axis Left { get; } = new Axis();

		public Axis Right { get; } = new Axis();

		public Axis Top { get; } = new Axis();

		public Axis Depth { get; } = new Axis();

		public CustomAxes Custom { get; } = new CustomAxes();
	}

	/// <summary>
	/// Extra vertical axes; each is painted in its StartPosition..EndPosition band.
	/// </summary>
	public class CustomAxes
	{
		internal readonly List<Axis> items = new List<Axis>();

		internal System.Windows.Forms.Control owner;

		internal CustomAxes()
		{
		}

		public void Add(Axis axis)
		{
			items.Add(axis);
			axis.owner = owner;
		}
	}

	/// <summary>
	/// An axis. Automatic axes span the data; otherwise Minimum..Maximum, which are not checked
	/// against each other. Start and end positions are percentages of the plot height, from
	/// the top.
	/// </summary>
	public class Axis
	{
		public Axis()
		{
		}

		public ChartPen AxisPen { get; } = new ChartPen();

		public double StartPosition { get; set; }

		public double EndPosition { get; set; } = 100;

		public AxisTitle Title { get; } = new AxisTitle();

		public bool Automatic { get; set; } = true;

		public double Maximum { get; set; }

		public double Minimum { get; set; }

		public void SetMinMax(double min, double max)
		{
			Automatic = false;
			Minimum = min;
			Maximum = max;
		}

		internal System.Windows.Forms.Control owner;

		private bool visible = true;

		public bool Visible
		{
			get { return visible; }
			set { visible = value; if (owner != null) owner.Invalidate(); }
		}

		public ChartPen Grid { get; } = new ChartPen();

		public ChartPen MinorTicks { get; } = new ChartPen();

		public TicksPen Ticks { get; } = new TicksPen();

		public ChartPen TicksInner { get; } = new ChartPen();
	}

	public class AxisTitle
	{
		internal AxisTitle()
		{
		}

		public string Text { get; set; }

		public int Angle { get; set; }
	}

	/// <summary>
	/// The header text above the plot.
	/// </summary>
	public class Title
	{
		internal Title()
		{
		}

		public string[] Lines { get; set; } = new string[0];

		public bool Visible { get; set; } = true;
	}

	/// <summary>
	/// The legend box at the right of the chart, listing the series (or the slices of a pie).
	/// </summary>
	public class Legend
	{
		internal Legend()
		{
		}

		public bool CheckBoxes { get; set; }

		public Shadow Shadow { get; } = new Shadow();

		public LegendSymbol Symbol { get; } = new LegendSymbol();

		public LegendTextStyles TextStyle { get; set; }

		internal System.Windows.Forms.Control owner;

		private bool visible = true;

		public bool Visible
		{
			get { return visible; }
			set { visible = value; if (owner != null) owner.Invalidate(); }
		}
	}

	public class LegendSymbol
	{
		internal LegendSymbol()
		{
		}

		public ChartPen Pen { get; } = new ChartPen();
	}

	public enum LegendTextStyles
	{
		Plain
	}

	/// <summary>
	/// The background panel; kept only.
	/// </summary>
	public class ChartPanel
	{
		internal ChartPanel()
		{
		}

		public ChartBrush Brush { get; } = new ChartBrush();

		public Gradient Gradient { get; } = new Gradient();

		public Shadow Shadow { get; } = new Shadow();
	}

	public class Walls
	{
		internal Walls()
		{
		}

		public Wall Back { get; } = new Wall();

		public Wall Right { get; } = new Wall();
	}

	public class Wall
	{
		internal Wall()
		{
		}

		public ChartBrush Brush { get; } = new ChartBrush();

		public bool Transparent { get; set; }
	}

	public class Zoom
	{
		internal Zoom()
		{
		}

		public bool Allow { get; set; }
	}

	/// <summary>
	/// The chart's series in the order they were added. A series already on the chart is not
	/// added again.
	/// </summary>
	public class SeriesCollection : IEnumerable<Series>
	{
		internal readonly List<Series> items = new List<Series>();
		private readonly TChart chart;

		internal SeriesCollection(TChart chart)
		{
			this.chart = chart;
		}

		public Series this[int index]
		{
			get { return items[index]; }
		}

		public void Add(Series series)
		{
			if (items.Contains(series))
				return;
			items.Add(series);
			series.chart = chart;
			chart.Invalidate();
		}

		public void Clear()
		{
			foreach (Series series in items)
				series.chart = null;
			items.Clear();
			chart.Invalidate();
		}

		public IEnumerator<Series> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The chart's tools. A tool already on the chart is not added again.
	/// </summary>
	public class ToolsCollection : IEnumerable<Tool>
	{
		internal readonly List<Tool> items = new List<Tool>();
		private readonly TChart chart;

		internal ToolsCollection(TChart chart)
		{
			this.chart = chart;
		}

		public void Add(Tool tool)
		{
			if (items.Contains(tool))
				return;
			items.Add(tool);
			chart.Invalidate();
		}

		public void Remove(Tool tool)
		{
			items.Remove(tool);
			chart.Invalidate();
		}

		public void Clear()
		{
			items.Clear();
			chart.Invalidate();
		}

		public IEnumerator<Tool> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
