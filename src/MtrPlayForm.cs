/*
 * Declares the fields of a Windows Forms form and runs its setup and teardown; its layout is built
 * by InitializeComponent in another part of this partial class. The fields cover play, pause and
 * stop buttons, a timer, speed and progress scroll bars, paired caption and value labels, six
 * progress bars, and a TeeChart chart with several line and area series. Next to the controls are
 * counters, flags, an ArrayList and two DataTables that hold state between events. The constructor
 * gives the data table its four columns before the controls are built. Dispose releases the
 * component container before the base form cleans up.
 */
using System.Data;
using System.Windows.Forms;
using PELNOTEC.ENoss.Framework.Services;
using log4net;
using System.Collections;
using System.Threading;
using Mitavel.Utils;

using System.Data.SqlClient;





using Steema.TeeChart.Tools;

using System.Data.OleDb;


namespace Mitavel.Zenderel.PMR
{
	/// <summary>
	/// Summary description for MtrPlayForm.
	/// </summary>
	public partial class MtrPlayForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private Steema.TeeChart.Axis customaxis1;
        private Steema.TeeChart.Axis customaxis2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Label lblDateVal;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblTimeVal;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblSCellVal;
        private System.Windows.Forms.Label lblARFCNVal;
        private System.Windows.Forms.Label lblARFCN;
        private System.Windows.Forms.Label lblTN;
        private System.Windows.Forms.Label lblRxLevFDLVal;
        private System.Windows.Forms.Label lblRxLevFDL;
        private System.Windows.Forms.Label lblRxLevFULVal;
        private System.Windows.Forms.Label lblRxLevFUL;
        private System.Windows.Forms.Label lblBsPwrLevVal;
        private System.Windows.Forms.Label lblBsPwrLev;
        private System.Windows.Forms.Label lblMSPwrLevVal;
        private System.Windows.Forms.Label lblMSPwrLev;
        private System.Windows.Forms.Label lblRxQualFDLVal;
        private System.Windows.Forms.Label lblRxQualFULVal;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblNCell1;
        private System.Windows.Forms.Label lblNCell1Val;
        private System.Windows.Forms.Label lblNCell2Val;
        private System.Windows.Forms.Label lblNCell2;
        private System.Windows.Forms.Label lblNCell4Val;
        private System.Windows.Forms.Label lblNCell4;
        private System.Windows.Forms.Label lblNCell3;
        private System.Windows.Forms.Label lblNCell6Val;
        private System.Windows.Forms.Label lblNCell6;
        private System.Windows.Forms.Label lblNCell5Val;
        private System.Windows.Forms.Label lblNCell5;
        private System.Windows.Forms.Label lblNCell3Val;
        private System.Windows.Forms.Label lblTNVal;
        /// <summary>
        /// A Windows Forms Timer raises its Tick event on the UI thread, so a tick handler can
        /// update the labels and the chart directly without marshalling calls across threads.
        /// </summary>
        private System.Windows.Forms.Timer tmrPlay;
        /// <summary>
        /// When the user drags a scroll bar, its Value runs from Minimum up to Maximum minus
        /// LargeChange plus one, not up to Maximum itself. Code that reads speed or progress from
        /// these bars has to allow for that ceiling.
        /// </summary>
        private System.Windows.Forms.HScrollBar hsbSpeed;
        private System.Windows.Forms.HScrollBar hsbProgress;
        private System.Windows.Forms.Label lblMSISDN;
        private System.Windows.Forms.Label lblBTime;
        private System.Windows.Forms.ToolTip tooltipPlay;
        private System.Windows.Forms.ListBox lstboxReason;
        /// <summary>
        /// A TeeChart CursorTool draws a movable cursor line over the chart it belongs to.
        /// </summary>
        private Steema.TeeChart.Tools.CursorTool cursortoolPlaying;
        private Steema.TeeChart.TChart tchartMTRPlaying;
        private System.Windows.Forms.Label lbControl;
        /// <summary>
        /// areaRxLevDL and lineRxQualDL are both Area series, whatever their names say. The other
        /// series fields here are Line series.
        /// </summary>
        private Steema.TeeChart.Styles.Area areaRxLevDL;
        private Steema.TeeChart.Styles.Line lineRxLevUL;
        private Steema.TeeChart.Styles.Line lineN1RxLevUL;

        private Steema.TeeChart.Styles.Line lineRxQualUL;
        private Steema.TeeChart.Styles.Line lineATA;
        private Steema.TeeChart.Styles.Line lineMSPwr;
        private Steema.TeeChart.Styles.Line lineBSPwr;
        private System.Windows.Forms.Label lbHopVal;
        private System.Windows.Forms.Label lbHop;
        private Steema.TeeChart.Styles.Area lineRxQualDL;

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblBSICValue;
        private System.Windows.Forms.Label txtCGI;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label lblTA;
        private System.Windows.Forms.Label lblTAVal;
        private System.Windows.Forms.Label lblDTXUpval;
        private System.Windows.Forms.Label lblDTXUp;
        private System.Windows.Forms.Label lblDTXDownval;
        private System.Windows.Forms.Label lblDTXDown;
        private System.Windows.Forms.Label lblPathLossRxLFullval;
        private System.Windows.Forms.Label lblPathLossRxLFull;
        private System.Windows.Forms.Label lblPathLossRxLSUBval;
        private System.Windows.Forms.Label lblPathLossRxLSUB;
        private System.Windows.Forms.Label lblSQIval;
        private System.Windows.Forms.Label lblSQI;
        private System.Windows.Forms.Label lblSubChannelNoServing;
        private System.Windows.Forms.Label SubChannelNoServingval;
        private System.Windows.Forms.Label lblTSCServing;
        private System.Windows.Forms.Label lblTSCServingval;
        private System.Windows.Forms.Label lblARFCNServing;
        private System.Windows.Forms.Label lblARFCNServingval;
        private System.Windows.Forms.Label lblMultislotAllocationServing;
        private System.Windows.Forms.Label lblMultislotAllocationServingval;
        private System.Windows.Forms.Label lblMSrevisionlevel;
        private System.Windows.Forms.Label lblMSrevisionlevelval;
        private System.Windows.Forms.Label lblMScapability;
        private System.Windows.Forms.Label lblMScapabilityval;
        private System.Windows.Forms.Label lblMAIOServing;
        private System.Windows.Forms.Label lblMAIOServingval;
        private System.Windows.Forms.ImageList imglstPlay;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblRxLevSubUL;
        private System.Windows.Forms.Label lblRxLevSubDL;
        private System.Windows.Forms.Label RxQualSubDL;
        private System.Windows.Forms.Label lblRxQualSubDL;
        private System.Windows.Forms.Label RxQualSubUL;
        private System.Windows.Forms.Label lblRxQualSubUL;
        /// <summary>
        /// Setting a ProgressBar Value outside its Minimum to Maximum range throws
        /// ArgumentOutOfRangeException, so any reading shown on these six bars must be clamped
        /// first.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.ProgressBar progressBar3;
        private System.Windows.Forms.ProgressBar progressBar4;
        private System.Windows.Forms.ProgressBar progressBar5;
        private System.Windows.Forms.ProgressBar progressBar6;
        private System.Windows.Forms.CheckBox ckChartVisible;
        private System.Windows.Forms.CheckBox ckLegendVisible;
        private System.Windows.Forms.Label lbRedToolLegend;
        private System.Windows.Forms.Label lbBlackToolLegend;
        private System.Windows.Forms.Label lblMultitwo;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panelLeftBotom;
        private System.Windows.Forms.Panel panelLeftTop;
        private System.Windows.Forms.Panel panelPlayControl;
        private System.Windows.Forms.Panel panelPlay;
        private System.Windows.Forms.CheckBox cbMaxPlay;
        private Steema.TeeChart.Tools.PageNumber pageNumber1;

        private int i = 0;
	    /// <summary>
	    /// Starts at zero, the same as i above.
	    /// </summary>
	    private int eventindex = 0;	

		/// <summary>
		/// Together with isplaying, this flag starts false, so a newly built form is neither paused
		/// nor playing.
		/// </summary>
		private bool isPaused = false;
		/// <summary>
		/// Both tables start empty when the form is created. dt gets no columns here, while data
		/// gets its columns in the constructor.
		/// </summary>
		private System.Data.DataTable dt = new System.Data.DataTable();
        private System.Data.DataTable data = new System.Data.DataTable();
        /// <summary>
        /// This is an instance field, but log4net hands back the same logger for the same type
        /// name, so every form instance writes through one logger.
        /// </summary>
        private log4net.ILog logger = log4net.LogManager.GetLogger(typeof(MtrPlayForm));
     
        private string ltime = "";
        
        /// <summary>
        /// SequenceID and alSNo start at -1, while alSNo2 and the counters below start at 0.
        /// Comparisons between them must not assume a common starting value.
        /// </summary>
        private int SequenceID = -1;
        /// <summary>
        /// ArrayList stores items as object, so anything read back from alSequence must be cast to
        /// its real type.
        /// </summary>
        private ArrayList alSequence = new ArrayList();
        private int alSNo = -1;
        private int alSNo2 = 0;
        private int tempdc = 0;
        private int lMesurement = 0;

        /// <summary>
        /// dropCallFound starts false but blHandover starts true, so the two flags do not share a
        /// default.
        /// </summary>
        private bool dropCallFound = false;
        private bool blHandover = true;
        private int inHandover = 0;
        /// <summary>
        /// intHandover and chageValue are left null here. Indexing either one before an array is
        /// assigned throws NullReferenceException.
        /// </summary>
        private int[] intHandover;
        private int[] chageValue;
        /// <summary>
        /// Each form instance builds its own MTRParser at construction, and instances do not share
        /// it.
        /// </summary>
        private MTRParser mtrParser = new MTRParser();
        
        private bool isplaying = false;
        private Label lblTestTask;

        public MtrPlayForm()
		{
			
             // All four columns hold strings, so values stored in data must be turned into text
             // first. Adding a second column with a name already in the table would throw
             // DuplicateNameException.
             data.Columns.Add("ID", typeof(string));
             data.Columns.Add("Text", typeof(string));
               data.Columns.Add("Cause", typeof(string));
                  data.Columns.Add("Event", typeof(string));
            
           
            
			// The control fields above have no initializers and stay null until this call runs.
			// Nothing in the constructor may touch them before it.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true for an explicit Dispose call and false when the call comes from a
			// finalizer. Other managed objects should be touched only in the first case, so the
			// container is released only then.
			if( disposing )
			{
				// The null check avoids a NullReferenceException when no component container was
				// ever created.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form call runs last, so the form releases its own handle and child controls
			// after the container has been disposed.
			base.Dispose( disposing );
		}
        }
}
