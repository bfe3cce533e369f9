// Stand-in for the ENoss host: the splitter that hides and shows the control beside it.
using System.Drawing;
using System.Windows.Forms;

namespace Dalvonor2.eNoss.Views
{
	/// <summary>
	/// 分隔条的外观。
	/// </summary>
	public enum VisualStyles
	{
		Default,
		Mozilla
	}

	/// <summary>
	/// 可折叠的分隔条：单击时隐藏或显示 ControlToHide。
	/// </summary>
	public class CollapsibleSplitter : Splitter
	{
		private Control controlToHide;
		private bool collapsed;
		private VisualStyles visualStyle;
		private Border3DStyle borderStyle3D = Border3DStyle.Flat;
		private int animationDelay;
		private int animationStep;
		private bool useAnimations;
		private bool expandParentForm;

		/// <summary>
		/// 鼠标按下的位置，用来区分单击与拖动。
		/// </summary>
		private Point mouseDownPoint;

		/// <summary>
		/// 折叠时隐藏的控件。
		/// </summary>
		public Control ControlToHide
		{
			get { return controlToHide; }
			set { controlToHide = value; }
		}

		/// <summary>
		/// ControlToHide 是否已隐藏。
		/// </summary>
		public bool IsCollapsed
		{
			get { return collapsed; }
		}

		/// <summary>
		/// 外观。
		/// </summary>
		public VisualStyles VisualStyle
		{
			get { return visualStyle; }
			set { visualStyle = value; Invalidate(); }
		}

		/// <summary>
		/// 边框样式。
		/// </summary>
		public Border3DStyle BorderStyle3D
		{
			get { return borderStyle3D; }
			set { borderStyle3D = value; Invalidate(); }
		}

		/// <summary>
		/// 动画每步的间隔毫秒数（仅保存设置）。
		/// </summary>
		public int AnimationDelay
		{
			get { return animationDelay; }
			set { animationDelay = value; }
		}

		/// <summary>
		/// 动画每步的像素数（仅保存设置）。
		/// </summary>
		public int AnimationStep
		{
			get { return animationStep; }
			set { animationStep = value; }
		}

		/// <summary>
		/// 是否使用动画（仅保存设置）。
		/// </summary>
		public bool UseAnimations
		{
			get { return useAnimations; }
			set { useAnimations = value; }
		}

		/// <summary>
		/// 展开时是否扩大父窗体（仅保存设置）。
		/// </summary>
		public bool ExpandParentForm
		{
			get { return expandParentForm; }
			set { expandParentForm = value; }
		}

		/// <summary>
		/// 隐藏或重新显示 ControlToHide。
		/// </summary>
		public void ToggleState()
		{
			collapsed = !collapsed;
			controlToHide.Visible = !collapsed;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			mouseDownPoint = e.Location;
			base.OnMouseDown(e);
		}

		/// <summary>
		/// 未拖动的左键单击切换折叠状态。
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Mono's Splitter sizes the hidden control to 0 on a click; its size is kept across it.
			Size size = controlToHide == null ? Size.Empty : controlToHide.Size;
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && e.Location == mouseDownPoint)
			{
				ToggleState();
				controlToHide.Size = size;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, borderStyle3D);
		}
	}
}
