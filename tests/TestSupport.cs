using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Steema.TeeChart;
using Steema.TeeChart.Tools;

namespace Mitavel.Zenderel.PMR.Tests
{
	/// <summary>
	/// Database and UI helpers shared by the tests: rows go in through the SQL Server stand-in,
	/// and the forms are driven through the host window as a user would.
	/// </summary>
	public static class TestSupport
	{
		/// <summary>Texts of the message boxes closed by CloseMessageBoxes, in order.</summary>
		public static readonly List<string> Messages = new List<string>();

		private static System.Windows.Forms.Timer boxTimer;

		public static SqlConnection Open()
		{
			SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["Mitavel.DBProvider.root"]);
			conn.Open();
			return conn;
		}

		/// <summary>Runs a statement; args are name/value pairs: "@id", 1, "@name", "x".</summary>
		public static int Exec(string sql, params object[] args)
		{
			using (SqlConnection conn = Open())
			using (SqlCommand cmd = Command(conn, sql, args))
				return cmd.ExecuteNonQuery();
		}

		public static DataTable Query(string sql, params object[] args)
		{
			DataTable table = new DataTable();
			using (SqlConnection conn = Open())
			using (SqlCommand cmd = Command(conn, sql, args))
				new SqlDataAdapter(cmd).Fill(table);
			return table;
		}

		private static SqlCommand Command(SqlConnection conn, string sql, object[] args)
		{
			SqlCommand cmd = new SqlCommand(sql, conn);
			for (int i = 0; i + 1 < args.Length; i += 2)
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
			return cmd;
		}

		/// <summary>Deletes the rows of every table that imports and tests fill; reference data stays.</summary>
		public static void ClearData()
		{
			foreach (string table in new string[] { "PMR_FILE", "MTR_FILE_TRANS", "MTR_DATA", "CTR_ADM_DATA",
				"CTR_TRANS_DATA", "CTR_CELL_TRANS", "CTR_MEA_DATA", "CTR_EVENT_DATA", "CER_ADMINISTRATIVE",
				"CER_CHANNEL_ADMINISTRATION_EVENT", "cdd_RLCFP", "cdd_RLDEP", "cdd_RLNRP", "cdd_RLDEP_EXT" })
				Exec("delete from " + table);
		}

		/// <summary>Pumps the message loop until cond holds; fails the test after ms milliseconds.</summary>
		public static void PumpUntil(Func<bool> cond, int ms = 20000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (!cond())
			{
				if (DateTime.Now > end)
					Assert.Fail("timed out waiting for the UI");
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			PumpUntil(() => DateTime.Now > end, ms + 5000);
		}

		/// <summary>The host window, shown, with its LayoutService registered.</summary>
		public static ENossHost.MainForm NewHost()
		{
			ENossHost.MainForm host = new ENossHost.MainForm();
			host.Show();
			Pump(50);
			return host;
		}

		/// <summary>Closes every open window; for a fixture's TearDown.</summary>
		public static void CloseAll()
		{
			if (boxTimer != null)
				boxTimer.Stop();
			List<Form> forms = new List<Form>();
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
				forms.Add(form);
			foreach (Form form in forms)
				form.Dispose();
			System.Windows.Forms.Application.DoEvents();
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			Control[] found = root.Controls.Find(name, true);
			Assert.IsTrue(found.Length > 0 && found[0] is T, "no control " + name);
			return (T)found[0];
		}

		/// <summary>The open form of type T; fails when none is open.</summary>
		public static T OpenForm<T>() where T : Form
		{
			T result = null;
			PumpUntil(delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
					if (form is T)
						result = (T)form;
				return result != null;
			});
			return result;
		}

		/// <summary>
		/// Opens PMR数据查询 in the host, picks the category (0 MTR, 1 CTR, 2 CER), lets filter set the
		/// other fields, clicks 查  询 and returns the result form's grid once rows arrived.
		/// </summary>
		public static Control QueryRecordings(ENossHost.MainForm host, int category, Action<frmPMRQuery> filter = null)
		{
			host.btnQuery.PerformClick();
			frmPMRQuery query = Find<frmPMRQuery>(host, "frmPMRQuery");
			Dalvonor2.eNoss.Views.CollapsibleSplitter splitter = Find<Dalvonor2.eNoss.Views.CollapsibleSplitter>(query, "collapsibleSplitter1");
			if (splitter.IsCollapsed)
				splitter.ToggleState();
			Find<ComboBox>(query, "cbCategory").SelectedIndex = category;
			if (filter != null)
				filter(query);
			Find<Button>(query, "btnQuery").PerformClick();
			Control grid = null;
			PumpUntil(delegate
			{
				Control[] found = query.Controls.Find("gridInit", true);
				grid = found.Length > 0 ? found[0] : null;
				return grid != null && RowCount(grid) > 0 && frmPMRQuery.statusControl.Panels[1].Text != Application.StatusTextBegin;
			});
			return grid;
		}

		public static int RowCount(Control grid)
		{
			foreach (Control c in grid.Controls)
				if (c is DataGridView)
					return ((DataGridView)c).Rows.Count;
			return 0;
		}

		/// <summary>
		/// A player's chart holds exactly two colour lines: the black handover line after measurement
		/// handoverAt, then the red drop line after measurement dropAt.
		/// </summary>
		public static void AssertHandoverAndDropLines(TChart chart, int handoverAt, int dropAt)
		{
			List<ColorLine> lines = new List<ColorLine>();
			foreach (Tool tool in chart.Tools)
				if (tool is ColorLine)
					lines.Add((ColorLine)tool);
			Assert.AreEqual(2, lines.Count, "colour lines");
			Assert.AreEqual(System.Drawing.Color.Black, lines[0].Pen.Color, "handover line");
			Assert.AreEqual(handoverAt, lines[0].Value, "handover line position");
			Assert.AreEqual(System.Drawing.Color.Red, lines[1].Pen.Color, "drop line");
			Assert.AreEqual(dropAt, lines[1].Value, "drop line position");
		}

		/// <summary>
		/// The hopping label and the ARFCN slot's caption and value, as MTR回放 and CTR call playback show them.
		/// </summary>
		public static void AssertHopping(Form form, string hopping, string caption, string value)
		{
			Assert.AreEqual(hopping, Find<Label>(form, "lbHopVal").Text, "跳频");
			Assert.AreEqual(caption, Find<Label>(form, "lblARFCN").Text, "ARFCN slot caption");
			Assert.AreEqual(value, Find<Label>(form, "lblARFCNVal").Text, "ARFCN slot");
		}

		/// <summary>Makes row the current row of a GridControl's inner grid, as a click would.</summary>
		public static void Select(Control grid, int row)
		{
			DataGridView view = null;
			foreach (Control c in grid.Controls)
				if (c is DataGridView)
					view = (DataGridView)c;
			Assert.IsNotNull(view, "grid has no rows view");
			Assert.Greater(view.Rows.Count, row, "grid has too few rows");
			foreach (DataGridViewCell cell in view.Rows[row].Cells)
				if (cell.Visible)
				{
					view.CurrentCell = cell;
					break;
				}
			Pump(20);
		}

		/// <summary>Clicks the item of a control's context menu whose text is given.</summary>
		public static void Menu(Control owner, string text)
		{
			Assert.IsNotNull(owner.ContextMenu, "no context menu");
			foreach (MenuItem item in owner.ContextMenu.MenuItems)
				if (item.Text == text)
				{
					item.PerformClick();
					return;
				}
			Assert.Fail("no menu item " + text);
		}

		/// <summary>
		/// From now on every message box that opens is answered with the button of the given result
		/// and its text is added to Messages.
		/// </summary>
		public static void CloseMessageBoxes(DialogResult answer = DialogResult.OK)
		{
			Messages.Clear();
			if (boxTimer == null)
				boxTimer = new System.Windows.Forms.Timer();
			boxTimer.Interval = 100;
			boxTimer.Tag = answer;
			boxTimer.Tick -= CloseBox;
			boxTimer.Tick += CloseBox;
			boxTimer.Start();
		}

		private static void CloseBox(object sender, EventArgs e)
		{
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (form.GetType().Name != "MessageBoxForm")
					continue;
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
				form.DialogResult = (DialogResult)boxTimer.Tag;
				return;
			}
		}
	}
}
