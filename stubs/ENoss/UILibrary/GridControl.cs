// Stand-in for the ENoss host: the host's data grid control that add-in forms place on their pages.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PELNOTEC.ENoss.UILibrary
{
	/// <summary>
	/// 当前行改变时的事件处理。
	/// </summary>
	public delegate void RowChangedEventHandler(object sender, EventArgs e);

	/// <summary>
	/// 当前行内选中的单元格改变时的事件处理。
	/// </summary>
	public delegate void CellSelectedChangedEventHandler(object sender, EventArgs e);

	/// <summary>
	/// 双击行时的事件处理。
	/// </summary>
	public delegate void DoubleClickedEventHandler(object sender, EventArgs e);

	/// <summary>
	/// 只读、整行选择的数据表格。列及其标题取自列定义 XML 文件：
	/// &lt;Grid&gt;&lt;Column Name="数据列名" Caption="标题"/&gt;...&lt;/Grid&gt;。
	/// </summary>
	public class GridControl : UserControl
	{
		private InnerGrid grid;

		/// <summary>
		/// 最近一次报告过的当前行。
		/// </summary>
		private DataGridViewRow currentRow;

		/// <summary>
		/// 为 true 时正在装载数据，不触发事件。
		/// </summary>
		private bool loading;

		private bool displayGroupBox;
		private bool showCheckBox;

		/// <summary>
		/// 用户选中另一行时触发。
		/// </summary>
		public event RowChangedEventHandler RowChanged;

		/// <summary>
		/// 用户在当前行内选中另一单元格时触发。
		/// </summary>
		public event CellSelectedChangedEventHandler CellSelectedChanged;

		/// <summary>
		/// 双击数据行时触发。
		/// </summary>
		public event DoubleClickedEventHandler DoubleClicked;

		public GridControl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.grid = new InnerGrid();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grid.CurrentCellChanged += new System.EventHandler(this.grid_CurrentCellChanged);
			this.grid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellDoubleClick);
			this.grid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grid_CellMouseDown);
			// 
			// GridControl
			// 
			this.Controls.Add(this.grid);
			this.Name = "GridControl";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 是否显示分组框（仅保存设置）。
		/// </summary>
		public bool DisplayGroupBox
		{
			get { return displayGroupBox; }
			set { displayGroupBox = value; }
		}

		/// <summary>
		/// 是否显示复选框（仅保存设置）。
		/// </summary>
		public bool ShowCheckBox
		{
			get { return showCheckBox; }
			set { showCheckBox = value; }
		}

		/// <summary>
		/// 右键菜单，在表格上右击时弹出。
		/// </summary>
		public override ContextMenu ContextMenu
		{
			get { return grid.ContextMenu; }
			set { grid.ContextMenu = value; }
		}

		/// <summary>
		/// 选中的数据行（DataRow）；没有选中行时为空。
		/// </summary>
		public ArrayList SelectedRow
		{
			get
			{
				ArrayList rows = new ArrayList();
				if (grid.CurrentRow != null)
					rows.Add(grid.CurrentRow.Tag);
				return rows;
			}
		}

		/// <summary>
		/// 按列定义文件 xmlPath 所列的列和标题显示 dt，替换原有的列和行。
		/// </summary>
		public void InitControl(string xmlPath, DataTable dt)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlPath.Replace('\\', Path.DirectorySeparatorChar));
			ArrayList names = new ArrayList();
			ArrayList captions = new ArrayList();
			foreach (XmlElement column in doc.SelectNodes("/Grid/Column"))
			{
				names.Add(column.GetAttribute("Name"));
				captions.Add(column.GetAttribute("Caption"));
			}
			Bind(dt, names, captions);
		}

		/// <summary>
		/// 以列名为标题显示 dt 的全部列，替换原有的列和行。
		/// </summary>
		public void InitControl(DataTable dt)
		{
			ArrayList names = new ArrayList();
			foreach (DataColumn column in dt.Columns)
				names.Add(column.ColumnName);
			Bind(dt, names, names);
		}

		/// <summary>
		/// 清空表格的列和行。
		/// </summary>
		public void ClearControl()
		{
			loading = true;
			grid.Rows.Clear();
			grid.Columns.Clear();
			currentRow = null;
			loading = false;
		}

		/// <summary>
		/// 选中行中某列的值；name 为列标题或数据列名，不区分大小写。值为空或没有选中行时返回空串。
		/// </summary>
		public string GetSelectedRowCellValue(string name)
		{
			if (grid.CurrentRow == null)
				return string.Empty;
			string columnName = null;
			foreach (DataGridViewColumn column in grid.Columns)
			{
				if (column.HeaderText == name)
					columnName = column.DataPropertyName;
			}
			if (columnName == null)
			{
				foreach (DataGridViewColumn column in grid.Columns)
				{
					if (string.Compare(column.HeaderText, name, true) == 0)
						columnName = column.DataPropertyName;
				}
			}
			if (columnName == null)
				columnName = name;
			return ((DataRow)grid.CurrentRow.Tag)[columnName].ToString();
		}

		/// <summary>
		/// 按给定的数据列及标题重建列并装入 dt 的行，装载后没有选中行。数据表中没有的列被略去。
		/// </summary>
		private void Bind(DataTable dt, ArrayList names, ArrayList captions)
		{
			ClearControl();
			loading = true;
			ArrayList columns = new ArrayList();
			for (int i = 0; i < names.Count; i++)
			{
				DataColumn dataColumn = dt.Columns[(string)names[i]];
				if (dataColumn == null)
					continue;
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = dataColumn.ColumnName;
				column.DataPropertyName = dataColumn.ColumnName;
				column.HeaderText = (string)captions[i];
				grid.Columns.Add(column);
				columns.Add(dataColumn);
			}
			// 一次加入全部行：Mono 的 DataGridView 逐行加入时每行都重排，数千行要数分钟。
			DataGridViewRow[] rows = new DataGridViewRow[dt.Rows.Count];
			for (int r = 0; r < rows.Length; r++)
			{
				object[] values = new object[columns.Count];
				for (int i = 0; i < columns.Count; i++)
					values[i] = dt.Rows[r][(DataColumn)columns[i]];
				rows[r] = new DataGridViewRow();
				rows[r].CreateCells(grid, values);
				rows[r].Tag = dt.Rows[r];
			}
			grid.Rows.AddRange(rows);
			grid.CurrentCell = null;
			grid.ClearSelection();
			currentRow = null;
			loading = false;
		}

		private void grid_CurrentCellChanged(object sender, EventArgs e)
		{
			if (loading || grid.Rebinding)
				return;
			DataGridViewRow row = grid.CurrentRow;
			if (row != currentRow)
			{
				currentRow = row;
				if (row != null && RowChanged != null)
					RowChanged(this, EventArgs.Empty);
			}
			else if (row != null && CellSelectedChanged != null)
				CellSelectedChanged(this, EventArgs.Empty);
		}

		private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && DoubleClicked != null)
				DoubleClicked(this, EventArgs.Empty);
		}

		/// <summary>
		/// 右击数据行时先选中该行，再由表格弹出右键菜单。
		/// </summary>
		private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
				grid.CurrentCell = grid.Rows[e.RowIndex].Cells[Math.Max(e.ColumnIndex, 0)];
		}
	
		/// <summary>
		/// 表格本身。句柄创建或 BindingContext 改变时，Mono 的 DataGridView 会自行把第一个单元格设为当前单元格；
		/// 这里随后把当前单元格清掉，使其不算作用户的选择。
		/// </summary>
		private class InnerGrid : DataGridView
		{
			private bool rebinding;

			/// <summary>
			/// 是否正在随句柄创建或 BindingContext 改变而重新装载。
			/// </summary>
			public bool Rebinding
			{
				get { return rebinding; }
			}

			protected override void OnHandleCreated(EventArgs e)
			{
				rebinding = true;
				base.OnHandleCreated(e);
				CurrentCell = null;
				rebinding = false;
			}

			protected override void OnBindingContextChanged(EventArgs e)
			{
				rebinding = true;
				base.OnBindingContextChanged(e);
				CurrentCell = null;
				rebinding = false;
			}
		}
	}
}
