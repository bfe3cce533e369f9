/*
 * Builds TeeChart charts from one DataTable in four layouts. One layout has three fast lines on
 * three stacked vertical axes. Two layouts have two or four bars on the left axis. One layout has
 * five lines or fast lines spread over three stacked axes. Each method sets the header and, where
 * it uses extra axes, splits the vertical space. It then creates and styles the series, adds them
 * to the chart, and binds every series to the same table by column name. The series and axes a
 * call creates are kept in instance fields, and each call overwrites the fields for the series it
 * builds.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Mitavel.Chart;
using Steema.TeeChart.Tools;
using Steema.TeeChart.Styles;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;


namespace Mitavel.Zenderel.PMR
{
    public class Axis_MultiScroll
    {
        /// <summary>
        /// Fast lines filled by tChart (the first three) and tChartByLine (all five). Each call
        /// assigns new objects, and the earlier ones stay in whatever chart they were added to.
        /// </summary>
        private Steema.TeeChart.Styles.FastLine fastLineSeries1;
        private Steema.TeeChart.Styles.FastLine fastLineSeries2;
        private Steema.TeeChart.Styles.FastLine fastLineSeries3;
        private Steema.TeeChart.Styles.FastLine fastLineSeries4;
        private Steema.TeeChart.Styles.FastLine fastLineSeries5;

        /// <summary>
        /// Line series built only by tChartBy5Line.
        /// </summary>
        private Steema.TeeChart.Styles.Line line1;
        private Steema.TeeChart.Styles.Line line2;
        private Steema.TeeChart.Styles.Line line3;
        private Steema.TeeChart.Styles.Line line4;
        private Steema.TeeChart.Styles.Line line5;
        /// <summary>
        /// Bars filled by tChartBy2Bar (bar1, bar2) and tChartBy4Bar (all four). Because both
        /// methods write bar1 and bar2, those fields hold the bars of whichever method ran last.
        /// </summary>
        private Steema.TeeChart.Styles.Bar bar1;
        private Steema.TeeChart.Styles.Bar bar2;
        private Steema.TeeChart.Styles.Bar bar3;
        private Steema.TeeChart.Styles.Bar bar4;
        /// <summary>
        /// Custom vertical axes that each of the three multi-axis methods recreates and adds to the
        /// chart's Axes.Custom. Repeated calls on one chart therefore add further custom axes
        /// rather than reusing these.
        /// </summary>
        private Steema.TeeChart.Axis Green;
        private Steema.TeeChart.Axis Blue;

        /// <summary>
        /// Does no setup, because each chart method builds everything it needs; the methods can be
        /// called in any order.
        /// </summary>
        public Axis_MultiScroll()
        {

        }

        /// <summary>
        /// Draws three fast lines in separate vertical bands: red on the left axis, green on Green
        /// and blue on Blue. dt must contain the column named by x and the value columns named by
        /// y1, y2 and y3. The chart is reached through the TChart property of the given WellChart.
        /// </summary>
        public void tChart(WellChart tChart, string headerName, string bottomName, string title1, string title2, string title3, DataTable dt,
            string x, string y1, string y2, string y3)
        {

            // Replaces every header line with a single one, so any earlier header text is dropped.
            tChart.TChart.Header.Lines = new string[] { headerName };
            Steema.TeeChart.Axis leftAxis = tChart.TChart.Axes.Left;
            leftAxis.AxisPen.Color = Color.Red;
            // StartPosition and EndPosition are percentages of the plot's vertical length. On a
            // 400-pixel plot the left axis gets 0–30% = 120 px, Green 34–65% = 124 px and Blue
            // 70–100% = 120 px. This leaves gaps of 16 and 20 px, so the three scales do not
            // overlap.
            leftAxis.StartPosition = 0;
            leftAxis.EndPosition = 30;

            // A custom axis is only drawn and laid out once it is in the chart's Axes.Custom
            // collection, so it is added before being styled and assigned to series.
            Green = new Steema.TeeChart.Axis();
            tChart.TChart.Axes.Custom.Add(Green);
            Green.AxisPen.Color = Color.Green;
            Green.StartPosition = 34;
            Green.EndPosition = 65;

            Blue = new Steema.TeeChart.Axis();
            tChart.TChart.Axes.Custom.Add(Blue);
            Blue.AxisPen.Color = Color.Blue;
            Blue.StartPosition = 70;
            Blue.EndPosition = 100;

            fastLineSeries1 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries1.Cursor = Cursors.Cross;
            fastLineSeries1.LinePen.Color = System.Drawing.Color.Red;
            fastLineSeries1.Title = title1;
            // Ascending order keeps the series' points sorted by X value as they are loaded.
            fastLineSeries1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            // Only the first series stays on the built-in left axis. The others use
            // CustomVertAxis, which binds each to one custom band, so every band scales to its own
            // series alone.
            fastLineSeries1.VertAxis = VerticalAxis.Left;


            fastLineSeries2 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries2.Cursor = Cursors.Cross;
            fastLineSeries2.LinePen.Color = System.Drawing.Color.Green;
            fastLineSeries2.Title = title2;
            fastLineSeries2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries2.CustomVertAxis = Green;


            fastLineSeries3 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries3.Cursor = Cursors.Cross;
            fastLineSeries3.LinePen.Color = System.Drawing.Color.Blue;
            fastLineSeries3.Title = title3;
            fastLineSeries3.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries3.CustomVertAxis = Blue;

            // All series are in the chart before any data is bound, and all three then read the
            // same DataTable.
            tChart.TChart.Series.Add(fastLineSeries1);

            tChart.TChart.Series.Add(fastLineSeries2);

            tChart.TChart.Series.Add(fastLineSeries3);


            fastLineSeries1.DataSource = dt;

            // Column x supplies each point's label text. No X value column is bound, so only the Y
            // values come from y1.
            fastLineSeries1.LabelMember = x;
            fastLineSeries1.YValues.DataMember = y1;

            fastLineSeries2.DataSource = dt;
            fastLineSeries2.LabelMember = x;
            fastLineSeries2.YValues.DataMember = y2;

            fastLineSeries3.DataSource = dt;
            fastLineSeries3.LabelMember = x;
            fastLineSeries3.YValues.DataMember = y3;
        }

        /// <summary>
        /// Draws two bar series against the left axis. The method does not touch axis positions or
        /// custom axes, so any band split set earlier on the same chart stays in force. Needs
        /// columns x, y1 and y2 in dt.
        /// </summary>
        public void tChartBy2Bar(WellChart tChart, string headerName, string bottomName, string title1, string title2, DataTable dt,
         string x, string y1, string y2)
        {

            tChart.TChart.Header.Lines = new string[] { headerName };
            bar1 = new Steema.TeeChart.Styles.Bar();
            bar1.Title = title1;
            bar1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar1.VertAxis = VerticalAxis.Left;

            bar2 = new Steema.TeeChart.Styles.Bar();
            bar2.Title = title2;
            bar2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar2.VertAxis = VerticalAxis.Left;

            tChart.TChart.Series.Add(bar1);

            tChart.TChart.Series.Add(bar2);

            bar1.DataSource = dt;

            bar1.LabelMember = x;
            bar1.YValues.DataMember = y1;

            bar2.DataSource = dt;
            bar2.LabelMember = x;
            bar2.YValues.DataMember = y2;
        }

        /// <summary>
        /// Draws four bar series against the left axis of a TChart passed directly rather than
        /// through a WellChart. Each bar series gets the same SideAll arrangement and hides its
        /// marks, so all four are laid out alike. dt must hold columns x and y1 to y4.
        /// </summary>
        public void tChartBy4Bar(TChart tChart, string headerName, string bottomName, string title1, string title2, string title3, string title4, DataTable dt,
         string x, string y1, string y2, string y3, string y4)
        {

            tChart.Header.Lines = new string[] { headerName };
            bar1 = new Steema.TeeChart.Styles.Bar();
            bar1.Title = title1;
            bar1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar1.VertAxis = VerticalAxis.Left;
            bar1.MultiBar = MultiBars.SideAll;
            // Turns off the series marks, so no value labels are drawn beside the bars.
            bar1.Marks.Visible = false;

            bar2 = new Steema.TeeChart.Styles.Bar();
            bar2.Title = title2;
            bar2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar2.VertAxis = VerticalAxis.Left;
            bar2.MultiBar = MultiBars.SideAll;
            bar2.Marks.Visible = false;

            bar3 = new Steema.TeeChart.Styles.Bar();
            bar3.Title = title3;
            bar3.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar3.VertAxis = VerticalAxis.Left;
            bar3.MultiBar = MultiBars.SideAll;
            bar3.Marks.Visible = false;

            bar4 = new Steema.TeeChart.Styles.Bar();
            bar4.Title = title4;
            bar4.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            bar4.VertAxis = VerticalAxis.Left;
            bar4.MultiBar = MultiBars.SideAll;
            bar4.Marks.Visible = false;

            tChart.Series.Add(bar1);

            tChart.Series.Add(bar2);
            tChart.Series.Add(bar3);
            tChart.Series.Add(bar4);

            // Each bar series binds to the same table, with x as the label column and its own Y
            // column.
            bar1.DataSource = dt;

            bar1.LabelMember = x;
            bar1.YValues.DataMember = y1;

            bar2.DataSource = dt;
            bar2.LabelMember = x;
            bar2.YValues.DataMember = y2;

            bar3.DataSource = dt;
            bar3.LabelMember = x;
            bar3.YValues.DataMember = y3;
           
            bar4.DataSource = dt;
            bar4.LabelMember = x;
            bar4.YValues.DataMember = y4;
        }

        /// <summary>
        /// Draws five Line series over the same three bands as tChart. line1 and line2 share the
        /// left band, line3 and line4 share Green, and line5 sits alone on Blue. dt must contain
        /// column x and columns y1 to y5.
        /// </summary>
        public void tChartBy5Line(TChart tChart, string headerName, string bottomName, string title1, string title2, string title3,string title4,string title5, DataTable dt,
         string x, string y1, string y2, string y3, string y4, string y5)
        {

            tChart.Header.Lines = new string[] { headerName };
            Steema.TeeChart.Axis leftAxis = tChart.Axes.Left;
            leftAxis.AxisPen.Color = Color.Red;
            leftAxis.StartPosition = 0;
            leftAxis.EndPosition = 30;

            Green = new Steema.TeeChart.Axis();
            tChart.Axes.Custom.Add(Green);
            Green.AxisPen.Color = Color.Green;
            Green.StartPosition = 34;
            Green.EndPosition = 65;

            Blue = new Steema.TeeChart.Axis();
            tChart.Axes.Custom.Add(Blue);
            Blue.AxisPen.Color = Color.Blue;
            Blue.StartPosition = 70;
            Blue.EndPosition = 100;

            line1  = new Steema.TeeChart.Styles.Line();
            line1.Cursor = Cursors.Cross;
            line1.LinePen.Color = System.Drawing.Color.Red;
            line1.Title = title1;
            line1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            line1.VertAxis = VerticalAxis.Left;


            line2 = new Steema.TeeChart.Styles.Line();
            line2.Cursor = Cursors.Cross;
            line2.Color = System.Drawing.Color.Green;
            line2.Title = title2;
            line2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            line2.VertAxis = VerticalAxis.Left;


            line3 = new Steema.TeeChart.Styles.Line();
            line3.Cursor = Cursors.Cross;
            line3.LinePen.Color = System.Drawing.Color.Blue;
            line3.Color = System.Drawing.Color.RoyalBlue;
            line3.Title = title3;
            line3.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            // line3 and line4 both attach to Green, so that band's automatic scale spans the
            // values of both series.
            line3.CustomVertAxis = Green;

            line4 = new Steema.TeeChart.Styles.Line();
            line4.Cursor = Cursors.Cross;
            line4.LinePen.Color = System.Drawing.Color.Brown;
            line4.Color = System.Drawing.Color.Goldenrod;
            line4.Title = title4;
            line4.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            line4.CustomVertAxis = Green;

            line5 = new Steema.TeeChart.Styles.Line();
            line5.Cursor = Cursors.Cross;
            line5.LinePen.Color = System.Drawing.Color.Black;
            line5.Color = System.Drawing.Color.MediumOrchid;
            line5.Title = title5;
            line5.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            line5.CustomVertAxis = Blue;

            // Series are added before their data is bound, matching the other methods.
            tChart.Series.Add(line1);

            tChart.Series.Add(line2);

            tChart.Series.Add(line3);

            tChart.Series.Add(line4);

            tChart.Series.Add(line5);


            // All five lines read dt, each taking its labels from column x and its values from its
            // own Y column.
            line1.DataSource = dt;

            line1.LabelMember = x;
            line1.YValues.DataMember = y1;

            line2.DataSource = dt;
            line2.LabelMember = x;
            line2.YValues.DataMember = y2;

            line3.DataSource = dt;
            line3.LabelMember = x;
            line3.YValues.DataMember = y3;

            line4.DataSource = dt;
            line4.LabelMember = x;
            line4.YValues.DataMember = y4;

            line5.DataSource = dt;
            line5.LabelMember = x;
            line5.YValues.DataMember = y5;
        }

        /// <summary>
        /// Gives the same bands and colors as tChartBy5Line, but with FastLine series. It fills the
        /// fastLineSeries fields that tChart also writes, so after both run on one instance,
        /// fastLineSeries1 to fastLineSeries3 point at the later call's series.
        /// </summary>
        public void tChartByLine(TChart tChart, string headerName, string bottomName, string title1, string title2, string title3, string title4, string title5, DataTable dt,
         string x, string y1, string y2, string y3, string y4, string y5)
        {

            tChart.Header.Lines = new string[] { headerName };
            Steema.TeeChart.Axis leftAxis = tChart.Axes.Left;
            leftAxis.AxisPen.Color = Color.Red;
            leftAxis.StartPosition = 0;
            leftAxis.EndPosition = 30;

            Green = new Steema.TeeChart.Axis();
            tChart.Axes.Custom.Add(Green);
            Green.AxisPen.Color = Color.Green;
            Green.StartPosition = 34;
            Green.EndPosition = 65;

            Blue = new Steema.TeeChart.Axis();
            tChart.Axes.Custom.Add(Blue);
            Blue.AxisPen.Color = Color.Blue;
            Blue.StartPosition = 70;
            Blue.EndPosition = 100;

            fastLineSeries1 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries1.Cursor = Cursors.Cross;
            fastLineSeries1.LinePen.Color = System.Drawing.Color.Red;
            fastLineSeries1.Title = title1;
            fastLineSeries1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries1.VertAxis = VerticalAxis.Left;


            fastLineSeries2 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries2.Cursor = Cursors.Cross;
            fastLineSeries2.Color = System.Drawing.Color.Green;
            fastLineSeries2.Title = title2;
            fastLineSeries2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries2.VertAxis = VerticalAxis.Left;


            fastLineSeries3 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries3.Cursor = Cursors.Cross;
            fastLineSeries3.LinePen.Color = System.Drawing.Color.Blue;
            fastLineSeries3.Color = System.Drawing.Color.RoyalBlue;
            fastLineSeries3.Title = title3;
            fastLineSeries3.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            // fastLineSeries3 and fastLineSeries4 share Green, so that band scales to both;
            // fastLineSeries5 alone sets Blue's range.
            fastLineSeries3.CustomVertAxis = Green;

            fastLineSeries4 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries4.Cursor = Cursors.Cross;
            fastLineSeries4.LinePen.Color = System.Drawing.Color.Brown;
            fastLineSeries4.Color = System.Drawing.Color.Goldenrod;
            fastLineSeries4.Title = title4;
            fastLineSeries4.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries4.CustomVertAxis = Green;

            fastLineSeries5 = new Steema.TeeChart.Styles.FastLine();
            fastLineSeries5.Cursor = Cursors.Cross;
            fastLineSeries5.LinePen.Color = System.Drawing.Color.Black;
            fastLineSeries5.Color = System.Drawing.Color.MediumOrchid;
            fastLineSeries5.Title = title5;
            fastLineSeries5.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            fastLineSeries5.CustomVertAxis = Blue;

            tChart.Series.Add(fastLineSeries1);

            tChart.Series.Add(fastLineSeries2);

            tChart.Series.Add(fastLineSeries3);

            tChart.Series.Add(fastLineSeries4);

            tChart.Series.Add(fastLineSeries5);


            // Every series is bound to the same table after all five are in the chart, with x as
            // the label column.
            fastLineSeries1.DataSource = dt;

            fastLineSeries1.LabelMember = x;
            fastLineSeries1.YValues.DataMember = y1;

            fastLineSeries2.DataSource = dt;
            fastLineSeries2.LabelMember = x;
            fastLineSeries2.YValues.DataMember = y2;

            fastLineSeries3.DataSource = dt;
            fastLineSeries3.LabelMember = x;
            fastLineSeries3.YValues.DataMember = y3;

            fastLineSeries4.DataSource = dt;
            fastLineSeries4.LabelMember = x;
            fastLineSeries4.YValues.DataMember = y4;

            fastLineSeries5.DataSource = dt;
            fastLineSeries5.LabelMember = x;
            fastLineSeries5.YValues.DataMember = y5;
        }
    }
}
