// Stand-in for Steema TeeChart (Steema.TeeChart.Styles): the series kinds the plug-in draws.
// A series keeps its points (x, y and an optional label); bound to a DataTable through
// DataSource, LabelMember and YValues.DataMember it takes its points from the table's rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
	/// <summary>
	/// Base of every series. Points are appended in the order they are added.
	/// </summary>
	public abstract class Series
	{
		internal TChart chart;
		internal readonly List<string> labels = new List<string>();
		private object dataSource;
		private string labelMember;

		internal Series()
		{
			XValues = new ValueList(this);
			YValues = new ValueList(this);
		}

		public ValueList XValues { get; }

		public ValueList YValues { get; }

		public int Count
		{
			get { return XValues.items.Count; }
		}

		public string Title { get; set; }

		public Color Color { get; set; }

		public Cursor Cursor { get; set; }

		public VerticalAxis VertAxis { get; set; }

		/// <summary>
		/// The vertical axis the series is plotted on; without one it is the chart's left axis.
		/// </summary>
		public Axis CustomVertAxis { get; set; }

		public SeriesMarks Marks { get; } = new SeriesMarks();

		public ChartBrush Brush { get; } = new ChartBrush();

		public ChartPen LinePen { get; } = new ChartPen();

		public SeriesPointer Pointer { get; } = new SeriesPointer();

		/// <summary>
		/// A DataTable whose rows become the points once YValues.DataMember names one of its
		/// columns: x is the row number, y the column value, the label the LabelMember column.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set { dataSource = value; Bind(); }
		}

		public string LabelMember
		{
			get { return labelMember; }
			set { labelMember = value; Bind(); }
		}

		public void Add(double x, double y)
		{
			Add(x, y, null);
		}

		/// <summary>
		/// Adds a labelled value at the next x position.
		/// </summary>
		public void Add(double value, string text)
		{
			Add(Count, value, text);
		}

		public void Clear()
		{
			XValues.items.Clear();
			YValues.items.Clear();
			labels.Clear();
			chart?.Invalidate();
		}

		private void Add(double x, double y, string text)
		{
			XValues.items.Add(x);
			YValues.items.Add(y);
			labels.Add(text);
			chart?.Invalidate();
		}

		internal void Bind()
		{
			DataTable table = dataSource as DataTable;
			string member = YValues.DataMember;
			if (table == null || member == null || !table.Columns.Contains(member))
				return;
			bool labelled = labelMember != null && table.Columns.Contains(labelMember);
			Clear();
			for (int i = 0; i < table.Rows.Count; i++)
			{
				DataRow row = table.Rows[i];
				if (row[member] == DBNull.Value)
					continue;
				Add(i, Convert.ToDouble(row[member]), labelled ? row[labelMember].ToString() : null);
			}
		}

		/// <summary>
		/// The colour the series is painted in: its line colour, else its colour, else its brush,
		/// else a palette colour.
		/// </summary>
		internal virtual Color PaintColor(int index)
		{
			return Pick(index, LinePen.Color, Color, Brush.Color);
		}

		internal static readonly Color[] Palette =
		{
			Color.Red, Color.Green, Color.Blue, Color.Orange, Color.Purple,
			Color.Teal, Color.Brown, Color.Magenta, Color.Olive, Color.Navy
		};

		internal static Color Pick(int index, params Color[] colors)
		{
			foreach (Color c in colors)
			{
				if (!c.IsEmpty)
					return c;
			}
			return Palette[index % Palette.Length];
		}
	}

	public class Line : Series
	{
		public Line()
		{
		}
	}

	public class FastLine : Series
	{
		public FastLine()
		{
		}
	}

	/// <summary>
	/// A line whose area down to the bottom of its axis band is filled.
	/// </summary>
	public class Area : Series
	{
		public Area()
		{
		}

		public ChartBrush AreaBrush { get; } = new ChartBrush();

		public ChartPen AreaLines { get; } = new ChartPen();

		internal override Color PaintColor(int index)
		{
			return Pick(index, AreaBrush.Color, Brush.Color, LinePen.Color, Color);
		}
	}

	/// <summary>
	/// Bars from zero to each value; several bar series stand side by side.
	/// </summary>
	public class Bar : Series
	{
		public Bar()
		{
		}

		public MultiBars MultiBar { get; set; }

		internal override Color PaintColor(int index)
		{
			return Pick(index, Brush.Color, Color);
		}
	}

	/// <summary>
	/// A pie of the values, one slice per point in palette colours, named by the point labels.
	/// </summary>
	public class Pie : Series
	{
		public Pie()
		{
		}
	}

	/// <summary>
	/// The x or y values of a series, read by index.
	/// </summary>
	public class ValueList
	{
		internal readonly List<double> items = new List<double>();
		private readonly Series series;
		private string dataMember;

		internal ValueList(Series series)
		{
			this.series = series;
		}

		public double this[int index]
		{
			get { return items[index]; }
		}

		/// <summary>
		/// The column the values come from when the series has a DataSource.
		/// </summary>
		public string DataMember
		{
			get { return dataMember; }
			set
			{
				dataMember = value;
				if (this == series.YValues)
					series.Bind();
			}
		}

		public ValueListOrder Order { get; set; }
	}

	public class SeriesMarks
	{
		internal SeriesMarks()
		{
		}

		public ChartBrush Brush { get; } = new ChartBrush();

		public Gradient Gradient { get; } = new Gradient();

		public bool Visible { get; set; }
	}

	public class SeriesPointer
	{
		internal SeriesPointer()
		{
		}

		public ChartBrush Brush { get; } = new ChartBrush();

		public PointerStyles Style { get; set; }
	}

	public enum ValueListOrder
	{
		Ascending
	}

	public enum PointerStyles
	{
		Rectangle
	}

	public enum VerticalAxis
	{
		Left
	}

	public enum MultiBars
	{
		SideAll
	}
}
