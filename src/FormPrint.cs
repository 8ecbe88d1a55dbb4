/*
 * Shows a print-layout preview of whichever view the main form is currently displaying. When the
 * window loads, LoadRDLC reads the main form's view mode and opens an OLE DB connection. It copies
 * that user's rows from the matching tables into typed DataSets, and for the daily-line and
 * summary views it runs a grouping query whose text the main form supplies. It then closes the
 * connection, loads the RDLC definition returned by ReportUtility.ModifyTitle, binds each
 * DataTable to the report by name, and renders it. The Form1 passed to the constructor supplies
 * the user ID, unit, date range, view mode and query fragments, and closing the window resets the
 * viewer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Globalization;


namespace Report1
{
    /// <summary>
    /// Print View
    /// </summary>
    public partial class FormPrint : Form
    {
        #region"Constant"
        /// <summary>
        /// Used with CultureInfo.InvariantCulture to write dates inside Jet #...# literals in the
        /// grid query. The format has no zero padding and a 24-hour clock, so 8:05:07 in the
        /// evening is written as 20:5:7, and digits and separators do not depend on the machine's
        /// regional settings.
        /// </summary>
        const string sDateTimeFormatString = "yyyy-M-d H:m:s";
        //Daily Distribution Report
        const string sPrebr = "PreBr";
        /// <summary>
        /// These strings, together with the literal 'Total' in the last pie query, are the values
        /// the pie branch matches in the Type column of dtPie. Each value selects one slice of the
        /// day, whose rows are loaded into their own DataTable.
        /// </summary>
        const string sPrelu = "PreLu";
        const string sPredi = "PreDi";
        const string sPostbr = "PostBr";
        const string sPostlu = "PostLu";
        const string sPostdi = "PostDi";
        const string sBedTi = "BedTi";
        const string sMsgContent1 = "Report is generating ,please wait for a while to close this window";
        #endregion
        #region "Variables"
        /// <summary>
        /// LoadRDLC reads this unconditionally for the view mode, user ID, unit, date range and SQL
        /// fragments. The window therefore has to be created through the Form1 overload before it
        /// is shown.
        /// </summary>
        public Form1 mainForm = null;
        public bool IsReportCompleted = false;
        #endregion


      

        /// <summary>
        /// Leaves mainForm null. Only the overload below gives LoadRDLC the main form it
        /// dereferences when the window loads.
        /// </summary>
        public FormPrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the caller's main form so the Load handler can later read which view to print and
        /// for which user.
        /// </summary>
        public FormPrint(Form1 mf)
        {
            this.mainForm = mf;
            this.IsReportCompleted = false;
            InitializeComponent();
        }


        /// <summary>
        /// Runs when the window is first shown, after InitializeComponent has created PrintView1.
        /// The report is therefore built against an existing viewer and reflects the main form's
        /// state at that moment, not at construction.
        /// </summary>
        private void FormPrint_Load(object sender, EventArgs e)
        {
            this.IsReportCompleted = false;
            this.LoadRDLC();
          
        }

        /// <summary>
        /// Picks one branch by mainForm.currentViewMode, and every branch follows the same
        /// sequence. It resets the viewer, fills DataTables over a fresh connection, closes the
        /// connection, loads the report definition, adds one ReportDataSource per table and
        /// refreshes. If the mode matches no branch, nothing is loaded and only the display mode at
        /// the end is applied.
        /// </summary>
        private void LoadRDLC()
        {
            // Pie view: eight dtPie queries, one per Type value, plus the user-info query, feed
            // nine data sources of a single report.
            if (this.mainForm.currentViewMode == Form1.ViewMode.vmPie) //Daily Distribution
            {
                //reset first
                this.PrintView1.Reset();

                // A new connection is created for each print, from the connection string held in
                // DataClass.dataQuery.source.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                // Tables are looked up by name in these typed DataSets. A name that is not defined
                // in the DataSet makes the indexer return null, so the following Load throws and
                // the catch block shows the message.
                DataSet ds = new dsProduct();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    // OLE DB binds parameters by position, so the name is only a label. This
                    // single value fills the one ? in every query of this branch. A null current
                    // user ID is replaced by an empty string before it is added.
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    // The Type value is spliced into the text as a quoted literal, while the user
                    // ID goes through the ? parameter. Each query reassigns CommandText but keeps
                    // the same parameter collection.
                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sPrebr + "' and uUserid=?"  ;
                    // ExecuteReader replaces dr each time, and DataTable.Load copies the rows into
                    // the typed table, so the report later reads from memory rather than from the
                    // reader.
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPreBf"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sPostbr + "' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPostBf"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '" + Report1.FormPrint.sPrelu + "' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPreLunch"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sPostlu + "' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPostLunch"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sPredi + "' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPreDinner"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sPostdi + "'and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtPostDinner"].Load(dr);

                    cmd.CommandText = "Select * FROM dtPie where Type = '"+ Report1.FormPrint.sBedTi + "' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtBedTime"].Load(dr);

                    // The total row uses a literal Type value instead of one of the constants
                    // above.
                    cmd.CommandText = "Select * FROM dtPie where Type = 'Total' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtTotal"].Load(dr);

                    // Reads the target ranges, date interval and unit for the user. Every branch
                    // binds this result as dsUserInfo_dtCurReportInfo.
                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtCurReportInfo"].Load(dr);


                    // Everything the report needs is now in DataTables, so the connection is
                    // released before rendering. The finally block only closes it again if an
                    // exception skipped this line.
                    dr.Close();
                    conn.Close();

                    //'Add reportDatasource
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "textbox1","Report1.Report1_Print.rdlc"));

                    // Each ReportDataSource name must match a dataset name declared in the RDLC,
                    // here in the form DataSetName_TableName. A mismatched name leaves that
                    // dataset unbound when the report renders.
                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsProduct_dtPreBf";
                    RDS1.Value = ds.Tables["dtPreBf"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "dsProduct_dtPostBf";
                    RDS2.Value = ds.Tables["dtPostBf"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS3 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS3.Name = "dsProduct_dtPreLunch";
                    RDS3.Value = ds.Tables["dtPreLunch"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS4 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS4.Name = "dsProduct_dtPostLunch";
                    RDS4.Value = ds.Tables["dtPostLunch"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS5 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS5.Name = "dsProduct_dtPreDinner";
                    RDS5.Value = ds.Tables["dtPreDinner"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS6 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS6.Name = "dsProduct_dtPostDinner";
                    RDS6.Value = ds.Tables["dtPostDinner"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS7 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS7.Name = "dsProduct_dtBedTime";
                    RDS7.Value = ds.Tables["dtBedTime"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS8 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS8.Name = "dsProduct_dtTotal";
                    RDS8.Value = ds.Tables["dtTotal"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS9 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS9.Name = "dsUserInfo_dtCurReportInfo";
                    RDS9.Value = ds1.Tables["dtCurReportInfo"];

                    // LocalReport matches sources by Name, so the order of these Add calls does
                    // not change which table feeds which chart.
                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);
                    this.PrintView1.LocalReport.DataSources.Add(RDS3);
                    this.PrintView1.LocalReport.DataSources.Add(RDS4);
                    this.PrintView1.LocalReport.DataSources.Add(RDS5);
                    this.PrintView1.LocalReport.DataSources.Add(RDS6);
                    this.PrintView1.LocalReport.DataSources.Add(RDS7);
                    this.PrintView1.LocalReport.DataSources.Add(RDS8);
                    this.PrintView1.LocalReport.DataSources.Add(RDS9);

                    // Makes the report's expressions run in a separate restricted AppDomain
                    // instead of the application's own domain.
                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    // Renders the report with the definition and the nine bound tables.
                    this.PrintView1.RefreshReport();


                }
                catch (Exception ex)
                {
                    // Any failure in opening, querying, loading the definition or binding ends up
                    // here. The text is shown to the user, the window stays open and the viewer
                    // keeps whatever state it had reached.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Only true when an exception was thrown between Open and the explicit Close
                    // in the try block.
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmGrid)
            {
                /*'''
						Grid View
						''''''''''''''''''*/
                this.PrintView1.Reset();

                // Grid view follows the same pattern, but here ds holds the user info and ds1
                // holds the raw readings, the reverse of the pie branch.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new dsUserInfo();
                DataSet ds1 = new dsGrid();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    // The one positional value fills the ? in the user-info query and again in the
                    // raw-data query below.
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtCurReportInfo"].Load(dr);

                    // ToUpper makes the unit check case-insensitive. Any unit other than MMOL/L
                    // takes the else branch and reads cValue unchanged.
                    if (this.mainForm.Unit.ToUpper() == "MMOL/L")
                    {
                        // The mmol column is aliased as cValue, so both branches hand the report a
                        // column with the same name. The upper bound is the To date plus one day,
                        // compared with <. For a To date at 0:0:0 on the 9th, the bound becomes
                        // 0:0:0 on the 10th, which includes readings up to the last second of the
                        // 9th. Only rows with cIsUsed true are read, ordered by cID.
                        cmd.CommandText = "Select uUserid, uRealDateTime, cDate, cWD, cTime, cTrack, cType, cMmolValue as cValue,cEvent,cOther FROM dtRawData where uUserID =? and uRealDateTime >= #" + this.mainForm.DtFrom_Get().ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and uRealDateTime < #" + this.mainForm.DtTo_Get().AddDays(1.0).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and cIsUsed = true order by cID Asc";
                    }
                    else
                    {
                        // Same date window, flag filter and ordering as the mmol statement. It
                        // differs only in reading the cValue column directly.
                        cmd.CommandText = "Select uUserid, uRealDateTime,cDate, cWD, cTime, cTrack, cType,cValue,cEvent,cOther FROM dtRawData where uUserID =? and uRealDateTime >= #" + this.mainForm.DtFrom_Get().ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and uRealDateTime < #" + this.mainForm.DtTo_Get().AddDays(1.0).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and cIsUsed = true order by cID Asc";
                    }

                    dr = cmd.ExecuteReader();
                    // The DataTable name must match the one in dsGrid exactly, and the report
                    // binds it as dsGrid_dtRawDate.
                    ds1.Tables["dtRawDate"].Load(dr);

                    dr.Close();
                    conn.Close();

                    //'Add reportDatasource
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "textbox13", "Report1.ReportGrid.rdlc"));

                    // The grid report takes two sources: the user header and the raw readings.
                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    // Must stay in step with the dsGrid table name used in the Load call above.
                    RDS2.Name = "dsGrid_dtRawDate";
                    RDS2.Value = ds1.Tables["dtRawDate"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);
                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();

                }

                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }

            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmAverage)
            {
                /*'''
						Average
						'''''''''''''''''''*/

                this.PrintView1.Reset();

                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                // Average view: both the overall averages and the weekly averages come from
                // dtAverage, split by the Type column.
                DataSet ds = new DataSetAvg();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtCurReportInfo"].Load(dr);

                    // Rows with Type 'Avg' fill dtAverage, and rows with Type 'WeekAvg' fill
                    // dtAverageWeek in the next query, both for the same user.
                    cmd.CommandText = "Select * FROM dtAverage where Type='Avg' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtAverage"].Load(dr);

                    cmd.CommandText = "Select * FROM dtAverage where Type='WeekAvg' and uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtAverageWeek"].Load(dr);

                    dr.Close();
                    conn.Close();

                    // Uses the two-argument ModifyTitle overload, without a textbox name, unlike
                    // the pie, grid and summary branches.
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "Report1.ReportAvg_Print.rdlc"));

                    // The user header, the overall averages and the weekly averages go to the
                    // report under three distinct names.
                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds1.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "DataSetAvg_dtAverage";
                    RDS2.Value = ds.Tables["dtAverage"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS3 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS3.Name = "DataSetAvg_dtAverageWeek";
                    RDS3.Value = ds.Tables["dtAverageWeek"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);
                    this.PrintView1.LocalReport.DataSources.Add(RDS3);
                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }

                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmLine)
            {
                /*'''
						Daily
						'''''''''''''''''''*/

                this.PrintView1.Reset();

                // Daily line view: the user header is read with the ? parameter, and the chart
                // data comes from a statement assembled from fields of the main form.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new dsDailyLine();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    // The user-info rows are loaded before GenerateDaily runs. The statement below
                    // is built only afterwards from the main form's fields, so it picks up their
                    // values as they are after that call.
                    ds1.Tables["dtCurReportInfo"].Load(dr);

                    //Get dataset before enter query. on 26Jun2013
                    this.mainForm.GenerateDaily();

                    // The parameter is removed because the next statement contains no ?
                    // placeholder. Its filtering comes entirely from the text returned by
                    // GetFilterString.
                    cmd.Parameters.Clear();
                    // Groups dtRawData by uRealDate and averages the column named by
                    // sDailyValueField, so each date yields one row. Min, max, unit and the two
                    // interval values are constant expressions repeated on every row, so the chart
                    // gets its axis settings along with the data. The unit is wrapped in quotes so
                    // that it comes out as a string column.
                    cmd.CommandText = "select uRealDate as TypeDate, avg(" + this.mainForm.sDailyValueField + ") as TypeValue, (" + this.mainForm.sDailyMin + ")as TypeMin ,(" + this.mainForm.sDailyMax + ") as TypeMax, ('" + this.mainForm.sDailyUnit + "') as TypeUnit, (" + this.mainForm.sDailyXinterval + ") as TypeXInterval , (" + this.mainForm.sDailyYinterval + ") as TypeYInterval from dtRawData where " + this.mainForm.GetFilterString() + " group by uRealDate order by uRealDate asc ";

                    dr = cmd.ExecuteReader();
                    ds.Tables["dtDailyLine"].Load(dr);

                    dr.Close();
                    conn.Close();

                    // Two-argument ModifyTitle overload again, with the daily-line report
                    // definition.
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "Report1.ReportDailyLine_Print.rdlc"));

                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds1.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    // The grouped rows are bound under the name dsDailyLine_dtDailyLine. The
                    // summary branch reuses this name for its own daily rows.
                    RDS2.Name = "dsDailyLine_dtDailyLine";
                    RDS2.Value = ds.Tables["dtDailyLine"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);
                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmHourly)
            {
                /*''' 
						 Hourly 
						'''''''''''''''''''''''''*/

                this.PrintView1.Reset();

                // Hourly view: a user-info query and one dtHourly query, both filtered by the same
                // ? value.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new dsHourly();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtCurReportInfo"].Load(dr);

                    // Sorting by TypeTime gives the rows in time order before they reach the
                    // report.
                    cmd.CommandText = "Select * FROM dtHourly where uUserid=? Order By TypeTime";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtHourly"].Load(dr);

                    dr.Close();
                    conn.Close();

                    // Loads the hourly report definition through the two-argument ModifyTitle
                    // overload.
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "Report1.ReportHourly_Print.rdlc"));

                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds1.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "dsHourly_dtHourly";
                    RDS2.Value = ds.Tables["dtHourly"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);

                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmTestFreq)
            {
                /*'''
					 TestFreq
					'''''''''''''''''''''''''''*/

                this.PrintView1.Reset();

                // Test frequency view: the same two-query pattern over dtTestFreq.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new dsTestFreq();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtCurReportInfo"].Load(dr);

                    // No ORDER BY here, so the rows come in whatever order the provider returns
                    // them.
                    cmd.CommandText = "Select * FROM dtTestFreq where uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtTestFreq"].Load(dr);

                    dr.Close();
                    conn.Close();

                    // Loads the test-frequency report definition through the two-argument
                    // ModifyTitle overload.
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "Report1.ReportTestFreq_Print.rdlc"));

                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds1.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "dsTestFreq_dtTestFreq";
                    RDS2.Value = ds.Tables["dtTestFreq"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);


                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmDistribution)
            {
                /*'''
					Dist
					''''''''''''''''''''''''*/

                this.PrintView1.Reset();

                // Distribution view: the same pattern over dtDistribution.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new dsDistribution();
                DataSet ds1 = new dsUserInfo();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtCurReportInfo"].Load(dr);

                    // Sorting by TypeIndex puts the distribution buckets in index order before
                    // they are bound.
                    cmd.CommandText = "Select * FROM dtDistribution where uUserid=? order by TypeIndex asc";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtDistribution"].Load(dr);

                    dr.Close();
                    conn.Close();

                    // Loads the distribution report definition through the two-argument
                    // ModifyTitle overload.
                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "Report1.ReportDistribution_Print.rdlc"));

                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds1.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "dsDistribution_dtDistribution";
                    RDS2.Value = ds.Tables["dtDistribution"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);

                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }
            else if (this.mainForm.currentViewMode == Form1.ViewMode.vmAvgSum)
            {
                /*'''
					Summary
					'''on 03Oct2013''''*/

                this.PrintView1.Reset();

                // Summary view: combines four DataSets (averages, daily line, user info and
                // summary statistics) into one report with five sources.
                OleDbConnection conn = new OleDbConnection(DataClass.dataQuery.source);
                OleDbCommand cmd = new OleDbCommand();
                OleDbDataReader dr;
                DataSet ds = new DataSetAvg();
                DataSet ds1 = new dsDailyLine();
                DataSet ds2 = new dsUserInfo();
                DataSet ds3 = new dsSummary();

                try
                {
                    conn.Open();
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Connection = conn;
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);

                    cmd.CommandText = "Select UserID, UserName, TargetPremealMin, TargetPremealMax, TargetPostmealMin, TargetPostmealMax,DateIntervalFrom,DateIntervalTo, Unit FROM dtUserInfo where UserID =?";
                    dr = cmd.ExecuteReader();
                    ds2.Tables["dtCurReportInfo"].Load(dr);

                    // Rows from dtSumAverage are loaded into DataSetAvg's dtAverage table, so they
                    // bind under the same name the average report uses.
                    cmd.CommandText = "Select * FROM dtSumAverage where uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds.Tables["dtAverage"].Load(dr);

                    // Called before the statement below is assembled, because that text reads the
                    // sSumDaily fields and GetIntervalFilterString at the moment it is built.
                    this.mainForm.GenerateSummaryDaily();

                    // The statement below has no ? placeholder, so the user ID parameter is
                    // removed before it runs.
                    cmd.Parameters.Clear();
                    // Same per-date grouping as the daily line view, but it uses the sSumDaily
                    // fields and GetIntervalFilterString instead of GetFilterString.
                    cmd.CommandText = "select uRealDate as TypeDate, avg(" + this.mainForm.sSumDailyValueField + ") as TypeValue, (" + this.mainForm.sSumDailyMin + ")as TypeMin ,(" + this.mainForm.sSumDailyMax + ") as TypeMax, ('" + this.mainForm.sSumDailyUnit + "') as TypeUnit, (" + this.mainForm.sSumDailyXinterval + ") as TypeXInterval , (" + this.mainForm.sSumDailyYinterval + ") as TypeYInterval from dtRawData where " + this.mainForm.GetIntervalFilterString() + " group by uRealDate order by uRealDate asc ";

                    dr = cmd.ExecuteReader();
                    ds1.Tables["dtDailyLine"].Load(dr);

                    // Re-adds the user ID cleared above, because the two remaining queries filter
                    // with ? again.
                    cmd.Parameters.AddWithValue("@UserID", this.mainForm.m_CurrentUserID ?? string.Empty);
                    cmd.CommandText = "Select * FROM dtSumStatistics where uUserid=?";
                    dr = cmd.ExecuteReader();
                    ds3.Tables["dtSumStatistics"].Load(dr);

                    // Sorted newest first by uRealDateTime.
                    cmd.CommandText = "select * from dtSumRaw where uUserid=? order by uRealDateTime Desc";
                    dr = cmd.ExecuteReader();
                    ds3.Tables["dtSumRaw"].Load(dr);


                    dr.Close();
                    conn.Close();

                    this.PrintView1.LocalReport.LoadReportDefinition(Report1.ReportUtility.ModifyTitle(this.mainForm.m_Oem_AppTitle, "textbox13", "Report1.ReportSummary_Print.rdlc"));

                    // The source names have to match the datasets in the summary RDLC. The
                    // averages and daily-line tables reuse the names of the average and daily-line
                    // reports.
                    Microsoft.Reporting.WinForms.ReportDataSource RDS1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS1.Name = "dsUserInfo_dtCurReportInfo";
                    RDS1.Value = ds2.Tables["dtCurReportInfo"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS2 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS2.Name = "DataSetAvg_dtAverage";
                    RDS2.Value = ds.Tables["dtAverage"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS3 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS3.Name = "dsDailyLine_dtDailyLine";
                    RDS3.Value = ds1.Tables["dtDailyLine"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS4 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS4.Name = "dsSummary_dtSumStatistics";
                    RDS4.Value = ds3.Tables["dtSumStatistics"];

                    Microsoft.Reporting.WinForms.ReportDataSource RDS5 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    RDS5.Name = "dsSummary_dtSumRaw";
                    RDS5.Value = ds3.Tables["dtSumRaw"];

                    this.PrintView1.LocalReport.DataSources.Add(RDS1);
                    this.PrintView1.LocalReport.DataSources.Add(RDS2);
                    this.PrintView1.LocalReport.DataSources.Add(RDS3);
                    this.PrintView1.LocalReport.DataSources.Add(RDS4);
                    this.PrintView1.LocalReport.DataSources.Add(RDS5);

                    // The sandbox call and refresh come only after all five sources are added.
                    this.PrintView1.LocalReport.ExecuteReportInSandboxAppDomain();
                    this.PrintView1.RefreshReport();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                    }
                }
            }

            // Runs after whichever branch was taken, including after an error or an unmatched view
            // mode. It switches the viewer from normal view to page layout.
            this.PrintView1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
        }

        //'Add Reset Event
        private void FormPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Discards the loaded definition and bound data sources when the window closes. Each
            // branch of LoadRDLC also resets before loading, so the viewer never mixes sources
            // from two reports.
            this.PrintView1.Reset();
        }
    }
}
