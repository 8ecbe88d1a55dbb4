/*
 * Queries an Access database for one user's stored meter readings and binds the results to three
 * DataGridView controls: a raw reading list filtered by date range, and two summary grids. It also
 * declares the entry points of the native MeterUsb.dll library, whose buffer-taking calls receive
 * managed byte arrays. Form1_Load must run its steps in order: set the static connection string on
 * dataQuery, load OEM and user settings, then fill the reading grid. After that it starts a
 * background worker for the pie view. Each grid loader shares one pattern: run a query through dq,
 * clear the grid's columns, bind the first table, hide every column, then show and size a fixed
 * set by fractions of the grid width.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Security.Cryptography;
using Report1.DataClass;
using System.Runtime.InteropServices;
using Report1.Modules;
using Microsoft.Win32;
using System.Resources;
using System.IO.Ports;
using System.Globalization;




namespace Report1 
{
    public partial class Form1 : Form
    {
        ////////////////////////////////////////////////////////
        private DataClass.dataQuery dq = new DataClass.dataQuery();
        /// <summary>
        /// Result of the latest LoadGrid query; its first table stays bound as dg1's data source
        /// until the next LoadGrid replaces it.
        /// </summary>
        private System.Data.DataSet dsGrid;
        /// <summary>
        /// Result of the latest LoadSumGrid query, bound to dgSummaryRaw in the same way.
        /// </summary>
        private System.Data.DataSet dsSumGrid;

        private const string sMsgContent1 = "Please add new User Infomation at first.";
        /// <summary>
        /// Shown by LoadGrid and LoadSumGrid when their query returns a DataSet with no tables.
        /// </summary>
        private const string sMsgContent2 = "Access Database error";
        private const string sMsgContent3 = "System is processing Data from Meter,Please wait.";
        private const string sMsgContent4 = "Processing Data,please wait for a while...........";
        private const string sMsgContent5 = "No Glucose Meter connected";
        private const string sMsgContent6 = "No record available in Meter Memory";
        private const string sMsgContent7 = "Prolific USB-to-Serial Comm Port Error!";
        private const string sMsgContent8 = "Please make sure you really want to erase record in Meter!";
        private const string sMsgContent9 = "Meter not support Erase memory!";
        private const string sMsgContent10 = "Download Failed, Please connect meter again!";
        private const string sNoUserDefaultText = "  ------  ";
        private const string sDefaultSummaryTitle = "Days Average Summary";
        /// <summary>
        /// These seven short labels become the header texts of the matching Type columns in both
        /// summary grids.
        /// </summary>
        private const string sPrebr = "PreBr";
        private const string sPrelu = "PreLu";
        private const string sPredi = "PreDi";
        private const string sPostbr = "PostBr";
        private const string sPostlu = "PostLu";
        private const string sPostdi = "PostDi";
        private const string sBedTi = "BedTi";
        /// <summary>
        /// Month, day, hour, minute and second are not zero-padded. LoadGrid formats with
        /// InvariantCulture so the Access #...# date literal does not depend on the user's regional
        /// settings.
        /// </summary>
        private const string sDateTimeFormatString = "yyyy-M-d H:m:s";
        private const string sDateFormatString = "yyyy-M-d";

        public int nComPort = 0;

        //////////////////////////////////////////////////////

        private string sWindowTitle = "Welvirel Link";
        /// <summary>
        /// Form1_Load sets this to ViewMode.vmGrid just before the first LoadGrid call.
        /// </summary>
        public ViewMode currentViewMode = ViewMode.non;
        /// <summary>
        /// Filter value for every query in this file. A null ID becomes an empty string, and single
        /// quotes are doubled before it is spliced into the SQL text.
        /// </summary>
        public string m_CurrentUserID = "";
        public System.Data.DataSet dsUserInfo;
        /// <summary>
        /// LoadGrid upper-cases this and compares it with "MMOL/L" to choose between the cMmolValue
        /// and cValue columns. Any other text, including the default, shows cValue.
        /// </summary>
        public string Unit = "mg/dL";
        public bool bNeedReCalTrack = false;  //需要重新为当前用户计算趋势图，因为本次从USB采集了数据了
        public bool bNeedReloadView = false;
        public bool IsReportviewerBusy = false;


        /// <summary>
        /// dtFrom and dtTo bound LoadGrid's query. dtFrom is inclusive, and the upper bound is dtTo
        /// plus one day, exclusive. When dtTo is at midnight, every reading on dtTo's whole day is
        /// included.
        /// </summary>
        public System.DateTime dtFrom, dtTo, dtStart, dtMaxOfCurUser;
        private System.Data.DataSet dsSumStatics;

        public int nInterruptDlddByDtOld = 0;
        public string sBackupOfTitle = "";

        public int NumOfDays = 0;
        public int ClockPrebr;
        public int ClockPrelu;
        public int ClockPredi;
        public int ClockPostbr;
        public int ClockPostlu;
        public int ClockPostdi;
        public int ClockBedti;
        public double TarUnder;
        public double TarPreMin;
        public double TarPreMax;
        public double TarPostMin;
        public double TarPostMax;
        public string[] ColorsOf7Items = new string[9] { "OrangeRed", "LawnGreen", "Gold", "RoyalBlue", "White", "Magenta", "Cyan", "White", "White" };
        public int[] viewDirty = new int[7];

        public Hashtable TableProducts;
        public Hashtable TableProductV2;
        public string sDailyMin;
        public string sDailyMax;
        public string sDailyXinterval;
        public string sDailyYinterval;
        public string sDailyValueField;
        public string sDailyUnit;
        public string sSumDailyMin;
        public string sSumDailyMax;
        public string sSumDailyXinterval;
        public string sSumDailyYinterval;
        public string sSumDailyValueField;
        public string sSumDailyUnit;
        public int BelowTotal;
        public int WithinTotal;
        public int AboveTotal;

        private string m_sUSBMeterType = "String";
        /// <summary>
        /// Default returned by YearSince; the property only reads this field.
        /// </summary>
        private int m_YearSince = 2000;

        /// <summary>
        /// Every MeterUsb.dll import below uses the Cdecl convention. Functions taking byte[] get a
        /// pointer to the array's contents, so the native side writes straight into the caller's
        /// buffer.
        /// </summary>
        [DllImport("MeterUsb.dll", EntryPoint = "SearchMeter", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SearchMeter(int nSearchType, int nBtCom);
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterModel", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint QueryMeterModel();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterModelStr", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint QueryMeterModelStr(byte[] buf);
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterActualRecord", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryMeterActualRecord();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryStartDown", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryStartDown();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryStopDown", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryStopDown();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryPowerOff", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryPowerOff();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryRecordBuf", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryRecordBuf(byte[] buf, uint nIndex);
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterClearMemory", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryMeterClearMemory();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryBTSerial", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryBTSerial(byte[] bufferCom);
        /// <summary>
        /// Win32 INI reader. It copies the value of section/key from filePath into retVal, up to
        /// size characters, or copies def when the key is absent.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterYearSINCE", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryMeterYearSINCE();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterUCNT", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryMeterUCNT();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryRecDataSize", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryRecDataSize();
        [DllImport("MeterUsb.dll", EntryPoint = "QueryMeterUSTR", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryMeterUSTR(byte[] buf, int nUID);
        [DllImport("MeterUsb.dll", EntryPoint = "QueryDllVERSION", CallingConvention = CallingConvention.Cdecl)]
        private static extern int QueryDllVERSION(byte[] buf);

        //获取当前meter sdk version
        internal string m_dllVersion
        {
            // Two-call pattern: the first call with a null buffer returns the version length, then
            // a buffer of exactly that size is filled and decoded as ASCII. Bytes outside ASCII
            // decode as '?'. A length of zero or less yields null. Each read of the property calls
            // the native library twice.
            get
            {

                int nVerLen = QueryDllVERSION(null);
                if (nVerLen > 0)
                {
                    ASCIIEncoding aE = new ASCIIEncoding();
                    byte[] bufVer = new byte[nVerLen];
                    QueryDllVERSION(bufVer);
                    return aE.GetString(bufVer);
                }
                return null;
            }
        }

        internal int YearSince
        {
            get { return m_YearSince; }
        }

        private bool m_bReadAllRecord = true;

        private bool m_bConnected = false;
        private bool m_bReadyForLoad = false;
        private int m_maxRecord = 300;
        private int m_RecordThreshold = 300;
        private int m_RecordIndex = 0;
        private int m_uID = 0;
        private string m_uIDName = "";
        /// <summary>
        /// Fixed 500 slots. The constructor fills each one with a new RecInfo, so no element is
        /// null.
        /// </summary>
        private RecInfo[] m_Infos = new RecInfo[500];
        private int m_PreRecIndex;
        private int m_ErrorCount;
        private int m_BufferLen = 5;    // 将缓冲长度由10（protocol V2.07）改为5（protocol V2.08）

        private int nMaxErrorCount = 6;         //  7/6/2011 改为 6，3 x 2；
        public int nMaxWaitForBT = 60;
        private uint m_uchDeviceType = 0;
        private int m_MeterVersion = 0;
        public int m_SuccessComPreTry = 0;

        private COMMSTATUS m_nStatus;
        private Byte[] m_ReadTempBuf = new Byte[501];
        private int m_ReadTempBufCount = 0;
        private System.Threading.Mutex m_Mutex = new System.Threading.Mutex();
        private FormLoad formload;

        public bool m_bBlueTooth = false;
        public int m_nBTTotalCom = 0;
        public int m_nBTCurCom = 0;


        public byte[] m_BTComs = new byte[256];
        public bool m_SupportBT = false;
        public int m_nSpecialCommIndex = -1;
        public bool m_bWaitBTCommMessage = false;
        public int m_nWaitBTErrorCount = 0;
        public FormBluetooth fmb;
        public string m_Oem_FilePath;
        public string m_Oem_ImagePath;
        public string m_Oem_AppTitle;
        public string m_Oem_AboutTitle;
        public string m_Oem_Copyright;
        public Image m_Oem_ImageLogo;
        public bool m_bNewUSBMeter = false;

        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem meterToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuConnect;
        private ToolStripMenuItem menuLoad;
        private ToolStripMenuItem menuClear;
        private ToolStripMenuItem reportToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton btnClear;
        private SplitContainer splitContainer1;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private ToolStripButton btnConnect;
        private ToolStripButton btnDownLoad;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnViewGrid;
        private ToolStripButton btnViewPie;
        private ToolStripButton btnViewAvg;
        private DataGridView dg1;
        private Button btnUser;
        private BackgroundWorker backgroundWorker1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnPrint;
        private SerialPort serialPort1;
        private Timer timer1;
        private ToolStripButton btnViewDayLine;
        private ToolStripButton btnViewHourly;
        private ToolStripButton btnViewTestFreq;
        private ToolStripMenuItem menuViewGrid;
        private ToolStripMenuItem menuViewPie;
        private ToolStripMenuItem menuViewAvg;
        private ToolStripMenuItem menuLine;
        private ToolStripMenuItem menuHourly;
        private ToolStripMenuItem menuTestFreq;
        private ToolStripMenuItem menuDistribution;
        private ToolStripMenuItem menuAvgSummary;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem menuPrintPrev;
        private ToolStripButton btnViewDistribution;
        private ToolStripButton btnViewSummary;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem menuOption;
        private Button btnOption;
        private PictureBox picUser;
        private Label label1;
        private Label lbUserName;
        private Panel panelView;
        private DataGridView dgSummaryAvg;
        private DataGridView dgSummaryRaw;
        private Panel panelSummary;
        private Label label3;
        private Label label4;
        private Label label2;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label lbDateInterval;
        private Label lbNumberOfDays;
        private Label lbStartDate;
        private Label lbHypo;
        private Label lbPostMeal;
        private Label lbPreMeal;
        private ToolStripButton DeviceLogo;
        private ImageList imageDevices;
        private Label lbID;
        private Label label9;
        private BackgroundWorker backWorkInsertData;
        private ImageList imageUsers;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem menuAbout;
        private Timer timerEnumBluetooth;
        private Label label10;
        private Label label11;
        public BackgroundWorker backWorkerInsertDataUSB;
        private ToolStripMenuItem menuTestgen;
        public BackgroundWorker backWorkRecordBuf;
        private ImageList imageDeviceV2;

        public Form1()
        {
            // The status starts at INITIAL, and m_Infos is filled before any other setup.
            m_nStatus = COMMSTATUS.INITIAL;
            for (int i = 0; i < m_Infos.Length; i++)
            {
                m_Infos[i] = new RecInfo();
            }
            // Both helper forms receive this instance before InitializeComponent runs, so at that
            // moment this form's controls are still null.
            formload = new FormLoad(this);
            fmb = new FormBluetooth(this);
            // The OEM text and logo paths are fixed relative to the executable's folder and are
            // read later by LoadOemInfo during Form1_Load.
            m_Oem_FilePath = Application.StartupPath + @"\res\vercontent.ini";
            m_Oem_ImagePath = Application.StartupPath + @"\res\verlogo.bmp";
            InitializeComponent();
        }

        /// <summary>
        /// Startup sequence. The product tables come first, then the database source, OEM info,
        /// current user and view state, and only then the first grid load. The grid query depends
        /// on the user ID and date range being in place.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            InitialTableProducts();


            // This turns off the check that throws when a control is touched from a thread other
            // than the one that created it. The property is static, so the setting covers every
            // control in the process, including code run from the background workers.
            CheckForIllegalCrossThreadCalls = false;

            // The static source on dataQuery must be set before any call below that reaches dq. It
            // points the Jet 4.0 OLE DB provider at report1.mdb in the startup folder.
            dataQuery.source = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + Application.StartupPath + @"\report1.mdb";

            //加载客户OEM默认信息。
            LoadOemInfo();

            LoadCurrentUserInfo();
            LoadDirtyValue();

           
            // The view mode is set and the reading grid loaded first, so the grid is visible
            // immediately. The toolbar button is then checked to match.
            currentViewMode = ViewMode.vmGrid;
            //此处的grid view是view sensor 里面的设备记录总览
            LoadGrid();
            btnViewGrid.CheckState = CheckState.Checked;


            // The pie view mode is passed to the worker as a boxed int. RunWorkerAsync throws
            // InvalidOperationException if backgroundWorker1 is already running.
            backgroundWorker1.RunWorkerAsync((int)ViewMode.vmPie);

            // Makes the report viewer process its current report definition once the form is
            // loading.
            reportViewer1.RefreshReport();
        }

        /// <summary>
        /// Shows dg1 in place of panelView and fills it with the current user's readings in
        /// [dtFrom, dtTo + 1 day). Nine columns get fixed shares of the grid width totaling 83%,
        /// and cOther takes the rest, but never less than 50 pixels. For a 1000-pixel grid the
        /// shares truncate to 50+60+130+120+80+80+120+80+110 = 830, so cOther gets 170. For a
        /// 200-pixel grid the shares sum to 166, the remainder of 34 is below 50, and cOther gets
        /// 50.
        /// </summary>
        private void LoadGrid()
        {
            dg1.Visible = true;
            panelView.Visible = false;

            // Access date literals are wrapped in #. The user ID is quoted with doubled single
            // quotes, so an ID like O'Neil stays one string literal.
            string sSQL = "select * from dtRawData where uUserid='"
                + (this.m_CurrentUserID ?? "").Replace("'", "''")
                + "' and uRealDateTime >= #" + this.dtFrom.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#"
                + " and uRealDateTime < #" + this.dtTo.AddDays(1).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#";

            // Rows come back in ascending cId order. Sorting is still allowed on the visible
            // columns that set SortMode to Automatic.
            sSQL += " order by cId ASC";

            // getDataSet returns a DataSet; a result with no tables is handled below as a database
            // error.
            dsGrid = dq.getDataSet("s1", sSQL);

            // Clearing first makes the grid regenerate its columns from the newly bound table
            // instead of keeping the previous layout.
            dg1.Columns.Clear();
            // A DataSet with zero tables is the only failure signal checked here. It leads to the
            // modal error dialog instead of a binding.
            if (dsGrid.Tables.Count > 0)
            {
                dg1.DataSource = dsGrid.Tables[0];
                for (int i = 0; i < dg1.Columns.Count; i++)
                {
                    // Every generated column starts hidden and read-only. The blocks below then
                    // re-enable only the named columns, so any extra database column stays out of
                    // view.
                    dg1.Columns[i].Visible = false;
                    dg1.Columns[i].ReadOnly = true;

                }
                int pos = 0;
                // Each named column must exist in the bound table. The string indexer returns null
                // for an unknown name, and the next property access then throws. The on-screen
                // order follows the table's column order, not the order of these blocks.
                dg1.Columns["cId"].Visible = true;
                dg1.Columns["cId"].HeaderText = "ID";
                dg1.Columns["cId"].Width = (int)(dg1.Size.Width * 0.05);
                // pos collects the widths handed out so far, so cOther can take what is left.
                pos += dg1.Columns["cId"].Width;
                dg1.Columns["cId"].SortMode = DataGridViewColumnSortMode.Automatic;

                dg1.Columns["cIsUsed"].Visible = true;
                dg1.Columns["cIsUsed"].HeaderText = "Use";
                dg1.Columns["cIsUsed"].Width = (int)(dg1.Size.Width * 0.06);
                pos += dg1.Columns["cIsUsed"].Width;
                // cIsUsed is one of only two editable columns; the other is cOther.
                dg1.Columns["cIsUsed"].ReadOnly = false;
                dg1.Columns["cIsUsed"].SortMode = DataGridViewColumnSortMode.Automatic;

                dg1.Columns["cDate"].Visible = true;
                dg1.Columns["cDate"].HeaderText = "Date";
                dg1.Columns["cDate"].Width = (int)(dg1.Size.Width * 0.13);
                pos += dg1.Columns["cDate"].Width;

                dg1.Columns["cWD"].Visible = true;
                dg1.Columns["cWD"].HeaderText = "WD";
                dg1.Columns["cWD"].Width = (int)(dg1.Size.Width * 0.12);
                pos += dg1.Columns["cWD"].Width;
                dg1.Columns["cWD"].SortMode = DataGridViewColumnSortMode.Automatic;

                dg1.Columns["cTime"].Visible = true;
                dg1.Columns["cTime"].HeaderText = "Time";
                dg1.Columns["cTime"].Width = (int)(dg1.Size.Width * 0.08);
                pos += dg1.Columns["cTime"].Width;

                dg1.Columns["cTrack"].Visible = true;
                dg1.Columns["cTrack"].HeaderText = "Track";
                dg1.Columns["cTrack"].Width = (int)(dg1.Size.Width * 0.08);
                pos += dg1.Columns["cTrack"].Width;
                dg1.Columns["cTrack"].SortMode = DataGridViewColumnSortMode.Automatic;

                dg1.Columns["cType"].Visible = true;
                dg1.Columns["cType"].HeaderText = "Type";
                dg1.Columns["cType"].Width = (int)(dg1.Size.Width * 0.12);
                pos += dg1.Columns["cType"].Width;

                // Only one of the two value columns is shown, chosen by the unit, and both get the
                // same 8% share and the same header.
                if (Unit.ToUpper() == "MMOL/L")
                {
                    dg1.Columns["cMmolValue"].Visible = true;
                    dg1.Columns["cMmolValue"].HeaderText = "Value";
                    dg1.Columns["cMmolValue"].Width = (int)(dg1.Size.Width * 0.08);
                    pos += dg1.Columns["cMmolValue"].Width;
                    dg1.Columns["cMmolValue"].SortMode = DataGridViewColumnSortMode.Automatic;
                }
                else
                {
                    dg1.Columns["cValue"].Visible = true;
                    dg1.Columns["cValue"].HeaderText = "Value";
                    dg1.Columns["cValue"].Width = (int)(dg1.Size.Width * 0.08);
                    pos += dg1.Columns["cValue"].Width;
                    dg1.Columns["cValue"].SortMode = DataGridViewColumnSortMode.Automatic;
                }

                dg1.Columns["cEvent"].Visible = true;
                dg1.Columns["cEvent"].HeaderText = "Event";
                dg1.Columns["cEvent"].Width = (int)(dg1.Size.Width * 0.11);
                pos += dg1.Columns["cEvent"].Width;
                dg1.Columns["cEvent"].SortMode = DataGridViewColumnSortMode.Automatic;

                dg1.Columns["cOther"].Visible = true;
                dg1.Columns["cOther"].HeaderText = "Other";
                // Takes the width left after the other eight visible columns, with a floor of 50
                // pixels. On narrow grids the total can exceed the grid width, and the grid then
                // scrolls.
                dg1.Columns["cOther"].Width = dg1.Size.Width - pos > 50 ? dg1.Size.Width - pos : 50;
                // Left editable, like cIsUsed; every other visible column stays read-only.
                dg1.Columns["cOther"].ReadOnly = false;

            }
            else
            {
                // Shown modally, so LoadGrid returns only after the user closes the dialog. dg1 is
                // left with no columns.
                FormMsg fmsg = new FormMsg("Error", sMsgContent2, MessageBtn.MsgBtn_Ok, MessageIcon.MsgIcon_Error);
                fmsg.ShowDialog();
            }
        }


        /// <summary>
        /// Binds the current user's dtSumStatistics rows to dgSummaryAvg with the same
        /// hide-then-show pattern. Seven Type columns get 9% each, and TypeStat, headed "Date",
        /// takes the rest, with a floor of 50. For a 1000-pixel grid that is 7 × 90 = 630, leaving
        /// 370. When the query returns no tables, nothing is bound, no dialog appears, and the grid
        /// is left with no columns.
        /// </summary>
        private void LoadSumStatisticsGrid()
        {
            // No date filter and no ORDER BY: every summary statistics row for the user comes back
            // in whatever order the database returns them.
            string sSQL = "select * from dtSumStatistics where uUserid='"
                + (this.m_CurrentUserID ?? "").Replace("'", "''")
                + "'";

            dsSumStatics = dq.getDataSet("s1", sSQL);

            dgSummaryAvg.Columns.Clear();
            if (dsSumStatics.Tables.Count > 0)
            {
                dgSummaryAvg.DataSource = dsSumStatics.Tables[0];
                // All columns start hidden and read-only, and nothing in this grid is made
                // editable afterwards.
                for (int i = 0; i < dgSummaryAvg.Columns.Count; i++)
                {
                    dgSummaryAvg.Columns[i].Visible = false;
                    dgSummaryAvg.Columns[i].ReadOnly = true;

                }
                int pos = 0;
                // All seven Type columns get the same share, and their headers come from the
                // sPre/sPost/sBedTi constants.
                dgSummaryAvg.Columns["TypePrebr"].Visible = true;
                dgSummaryAvg.Columns["TypePrebr"].HeaderText = sPrebr;
                dgSummaryAvg.Columns["TypePrebr"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePrebr"].Width;

                dgSummaryAvg.Columns["TypePostbr"].Visible = true;
                dgSummaryAvg.Columns["TypePostbr"].HeaderText = sPostbr;
                dgSummaryAvg.Columns["TypePostbr"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePostbr"].Width;

                dgSummaryAvg.Columns["TypePrelu"].Visible = true;
                dgSummaryAvg.Columns["TypePrelu"].HeaderText = sPrelu;
                dgSummaryAvg.Columns["TypePrelu"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePrelu"].Width;

                dgSummaryAvg.Columns["TypePostlu"].Visible = true;
                dgSummaryAvg.Columns["TypePostlu"].HeaderText = sPostlu;
                dgSummaryAvg.Columns["TypePostlu"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePostlu"].Width;

                dgSummaryAvg.Columns["TypePredi"].Visible = true;
                dgSummaryAvg.Columns["TypePredi"].HeaderText = sPredi;
                dgSummaryAvg.Columns["TypePredi"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePredi"].Width;

                dgSummaryAvg.Columns["TypePostdi"].Visible = true;
                dgSummaryAvg.Columns["TypePostdi"].HeaderText = sPostdi;
                dgSummaryAvg.Columns["TypePostdi"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypePostdi"].Width;

                dgSummaryAvg.Columns["TypeBedti"].Visible = true;
                dgSummaryAvg.Columns["TypeBedti"].HeaderText = sBedTi;
                dgSummaryAvg.Columns["TypeBedti"].Width = (int)(dgSummaryAvg.Size.Width * 0.09);
                pos += dgSummaryAvg.Columns["TypeBedti"].Width;

                dgSummaryAvg.Columns["TypeStat"].Visible = true;
                dgSummaryAvg.Columns["TypeStat"].HeaderText = "Date";
                // The remainder rule is the same as cOther in LoadGrid: the width left after the
                // seven Type columns, never below 50 pixels.
                dgSummaryAvg.Columns["TypeStat"].Width = dgSummaryAvg.Size.Width - pos > 50 ? dgSummaryAvg.Size.Width - pos : 50;
            }
        }
        /// <summary>
        /// Binds the current user's dtSumRaw rows to dgSummaryRaw using the same seven 9% Type
        /// columns as LoadSumStatisticsGrid, with TypeDate taking the remaining width. Unlike
        /// LoadSumStatisticsGrid, it shows the database error dialog when the query returns no
        /// tables.
        /// </summary>
        private void LoadSumGrid()
        {
            //打开数据库并读入内容
            string sSQL = "select * from dtSumRaw where uUserid='"
                + (this.m_CurrentUserID ?? "").Replace("'", "''")
                + "' order by uRealDateTime Desc";

            dsSumGrid = dq.getDataSet("s1", sSQL);

            // Cleared before binding, as in LoadGrid, so the columns are generated from the new
            // table.
            dgSummaryRaw.Columns.Clear();
            if (dsSumGrid.Tables.Count > 0)
            {
                dgSummaryRaw.DataSource = dsSumGrid.Tables[0];
                for (int i = 0; i < dgSummaryRaw.Columns.Count; i++)
                {
                    dgSummaryRaw.Columns[i].Visible = false;
                    dgSummaryRaw.Columns[i].ReadOnly = true;

                }
                int pos = 0;
                // The column names must exist in dtSumRaw; a missing one makes the indexer return
                // null and the next line throw.
                dgSummaryRaw.Columns["TypePrebr"].Visible = true;
                dgSummaryRaw.Columns["TypePrebr"].HeaderText = sPrebr;
                dgSummaryRaw.Columns["TypePrebr"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePrebr"].Width;

                dgSummaryRaw.Columns["TypePostbr"].Visible = true;
                dgSummaryRaw.Columns["TypePostbr"].HeaderText = sPostbr;
                dgSummaryRaw.Columns["TypePostbr"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePostbr"].Width;

                dgSummaryRaw.Columns["TypePrelu"].Visible = true;
                dgSummaryRaw.Columns["TypePrelu"].HeaderText = sPrelu;
                dgSummaryRaw.Columns["TypePrelu"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePrelu"].Width;

                dgSummaryRaw.Columns["TypePostlu"].Visible = true;
                dgSummaryRaw.Columns["TypePostlu"].HeaderText = sPostlu;
                dgSummaryRaw.Columns["TypePostlu"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePostlu"].Width;

                dgSummaryRaw.Columns["TypePredi"].Visible = true;
                dgSummaryRaw.Columns["TypePredi"].HeaderText = sPredi;
                dgSummaryRaw.Columns["TypePredi"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePredi"].Width;

                dgSummaryRaw.Columns["TypePostdi"].Visible = true;
                dgSummaryRaw.Columns["TypePostdi"].HeaderText = sPostdi;
                dgSummaryRaw.Columns["TypePostdi"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypePostdi"].Width;

                dgSummaryRaw.Columns["TypeBedti"].Visible = true;
                dgSummaryRaw.Columns["TypeBedti"].HeaderText = sBedTi;
                dgSummaryRaw.Columns["TypeBedti"].Width = (int)(dgSummaryRaw.Size.Width * 0.09);
                pos += dgSummaryRaw.Columns["TypeBedti"].Width;

                dgSummaryRaw.Columns["TypeDate"].Visible = true;
                dgSummaryRaw.Columns["TypeDate"].HeaderText = "Date";
                // Same floor of 50 pixels as the other grids. With a 500-pixel grid the seven
                // shares give 7 × 45 = 315, so TypeDate gets 185.
                dgSummaryRaw.Columns["TypeDate"].Width = dgSummaryRaw.Size.Width - pos > 50 ? dgSummaryRaw.Size.Width - pos : 50;

            }
            else
            {
                // Same modal error path as LoadGrid, leaving dgSummaryRaw without columns.
                FormMsg fmsg = new FormMsg("Error", sMsgContent2, MessageBtn.MsgBtn_Ok, MessageIcon.MsgIcon_Error);
                fmsg.ShowDialog();
            }
        }

    }

    
}
