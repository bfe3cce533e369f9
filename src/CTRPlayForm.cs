/*
 * Declares the state and controls of a Windows Forms playback window built around a TeeChart chart
 * with area and line series, a cursor tool, play, stop and pause buttons, a timer, and speed and
 * progress scroll bars. The many labels and six progress bars are only declared here, alongside
 * playback state such as counters, flags, a parser, two data tables and a logger. The constructor
 * gives the `data` table a four-column string schema before it calls InitializeComponent. Dispose
 * releases the designer's component container before handing off to the base form.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;

using log4net;

using Steema.TeeChart.Styles;

namespace Mitavel.Zenderel.PMR
{
    public partial class CTRPlayForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every control field in this list holds null until it is assigned; the constructor calls
        /// InitializeComponent only after building the table schema.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Axis objects kept as fields so code can reach them by name after the chart is set up.
        /// </summary>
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
        /// A System.Windows.Forms.Timer raises Tick on the UI thread, so its handler can update
        /// these labels and the chart without marshalling through Invoke.
        /// </summary>
        private System.Windows.Forms.Timer tmrPlay;
        /// <summary>
        /// Two separate scroll bars: the names tie one to playback speed and the other to playback
        /// position.
        /// </summary>
        private System.Windows.Forms.HScrollBar hsbSpeed;
        private System.Windows.Forms.HScrollBar hsbProgress;
        private System.Windows.Forms.Label lblMSISDN;


        private System.Windows.Forms.Label lblBTime;
        private System.Windows.Forms.ToolTip tooltipPlay;
        private System.Windows.Forms.ListBox lstboxReason;
        private Steema.TeeChart.Tools.CursorTool cursortoolPlaying;
        private Steema.TeeChart.TChart tchartMTRPlaying;
        private System.Windows.Forms.Label lbControl;
        /// <summary>
        /// areaRxLevDL is an Area series while the other RxLev and power fields are Line series.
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
        /// <summary>
        /// lineRxQualDL is declared as an Area series despite its line prefix, so it renders as a
        /// filled area.
        /// </summary>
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
        /// Six progress bars, the same count as the six neighbour-cell value labels declared above.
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
        /// <summary>
        /// Chart page-number tool, held like the cursor tool as a field.
        /// </summary>
        private Steema.TeeChart.Tools.PageNumber pageNumber1;
        /// <summary>
        /// Playback counters and the pause flag start at zero and false for each new form instance.
        /// </summary>
        private int i = 0;
        private int eventindex = 0;
        private bool isPaused = false;
        /// <summary>
        /// Both tables are created with the form and are never null. Only `data` gets columns in
        /// the constructor; `dt` starts with no schema.
        /// </summary>
        private DataTable dt = new DataTable();
        private DataTable data = new DataTable();
        /// <summary>
        /// These arrays are never allocated here, so they stay null until assigned, and indexing
        /// them before that throws NullReferenceException.
        /// </summary>
        int[] chageValue;
        int[] intHandover;

        /// <summary>
        /// The logger is looked up by the MtrPlayForm type, so its output is filed under that
        /// type's name rather than under CTRPlayForm's.
        /// </summary>
        private ILog logger = LogManager.GetLogger(typeof(MtrPlayForm));
        private string ltime = "";
        /// <summary>
        /// SequenceID and alSNo start at -1 while alSNo2 starts at 0. alSequence is an untyped
        /// ArrayList, so its elements come back as object and must be cast.
        /// </summary>
        private int SequenceID = -1;
        private ArrayList alSequence = new ArrayList();
        private int alSNo = -1;
        private int alSNo2 = 0;
        private int tempdc = 0;
        private int lMesurement = 0;
        /// <summary>
        /// Starting flags: no drop call found, blHandover set, nothing playing.
        /// </summary>
        private bool dropCallFound = false;
        private bool blHandover = true;
        private int inHandover = 0;
        private bool isplaying = false;
        /// <summary>
        /// One parser instance is created per form and lives as long as the form.
        /// </summary>
        private MTRParser mtrParser = new MTRParser();
        private System.Windows.Forms.Label lblTestTask;
        
        public CTRPlayForm()
        {
            // All four columns are strings, in the order ID, Text, Cause, Event. A positional
            // Rows.Add call on this table must pass its values in that same order.
            data.Columns.Add("ID", typeof(string));
            data.Columns.Add("Text", typeof(string));
            data.Columns.Add("Cause", typeof(string));
            data.Columns.Add("Event", typeof(string));

            // Runs after the schema is built, so the table already has its columns whenever
            // designer-initialized code first runs.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true when called through Dispose() and false from the finalizer.
            // Managed components are released only in the true case, because in the false case
            // they may already have been finalized.
            if (disposing)
            {
                // components can be null when the designer never created a container.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always called, whichever branch ran, so the base form releases its window handle and
            // child controls.
            base.Dispose(disposing);
        }
    }
}
