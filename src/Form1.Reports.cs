/*
 * Builds the form's RDLC reports from an OLE DB database and handles the meter connect, download,
 * erase and report-view buttons. Each Load* method resets reportViewer1, opens a connection from
 * dataQuery.source and reads rows into a typed DataSet, by m_CurrentUserID or by a generated
 * filter. It then binds each table to a ReportDataSource whose name the embedded report expects,
 * and refreshes the viewer. The view buttons share one guard sequence: a selected user, a view
 * that is not already checked, and idle backWorkInsertData and backgroundWorker1. Each then
 * records currentViewMode and starts backgroundWorker1, except the grid view, which calls LoadGrid
 * directly. btnConnect_Click sets the meter state (m_MeterVersion, m_maxRecord, m_sUSBMeterType,
 * m_bReadyForLoad) that btnDownLoad_Click and btnClear_Click check before they act.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using USBUtils;
using Microsoft.Reporting.WinForms;
using Report1.DataClass;
using Report1.Properties;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Win32;

namespace Report1
{
    public partial class Form1 : Form
    {
        #region ReportCreation
        /// <summary>
        /// Fills the pie report with eight row sets from dtPie for the current user, one per Type
        /// value, each loaded into its own table of dsProduct. All eight queries run on one open
        /// connection through the same command object, so the single uUserid parameter added once
        /// serves every query.
        /// </summary>
        private void LoadPie()
        {
            // Reset returns the viewer to its default state, which drops the data sources of the
            // last report shown, so the Add calls below do not stack onto an earlier report's
            // sources.
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            // The typed dsProduct already defines the eight target tables; indexing Tables by a
            // name it lacks would return null and the Load call would throw into the catch below.
            DataSet pieReport = new dsProduct();

            try
            {
                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                // OLE DB binds parameters by position, not by name, so this one value fills the
                // single ? in each query that follows, as long as only one placeholder appears per
                // query.
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                // Only the CommandText changes between steps; the connection, command type and
                // parameter set above stay in place for all eight readers.
                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PreBr' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                // DataTable.Load reads the reader to its end and appends the rows to the typed
                // table's existing columns.
                pieReport.Tables["dtPreBf"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PostBr' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtPostBf"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PreLu' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtPreLunch"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PostLu' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtPostLunch"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PreDi' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtPreDinner"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'PostDi'and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtPostDinner"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'BedTi' and uUserid=?";

                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtBedTime"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtPie where Type = 'Total' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                pieReport.Tables["dtTotal"].Load(oleDbDataReader);


                // Closing the reader and connection here, before any binding, means the report
                // renders from the in-memory DataSet and not from the live database.
                oleDbDataReader.Close();
                oleDbConnection.Close();



                // The resource name must match the embedded .rdlc file's namespace-qualified name,
                // or the viewer has no report definition to render.
                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.Report1.rdlc";

                // Each data source name joins the DataSet and table names with an underscore; it
                // must equal a dataset name declared inside the .rdlc, or that chart gets no rows.
                ReportDataSource rdsPreBf = new ReportDataSource();
                rdsPreBf.Name = "dsProduct_dtPreBf";
                rdsPreBf.Value = pieReport.Tables["dtPreBf"];

                ReportDataSource rdsPostBf = new ReportDataSource();
                rdsPostBf.Name = "dsProduct_dtPostBf";
                rdsPostBf.Value = pieReport.Tables["dtPostBf"];

                ReportDataSource rdsPreLunch = new ReportDataSource();
                rdsPreLunch.Name = "dsProduct_dtPreLunch";
                rdsPreLunch.Value = pieReport.Tables["dtPreLunch"];

                ReportDataSource rdsPostLunch = new ReportDataSource();
                rdsPostLunch.Name = "dsProduct_dtPostLunch";
                rdsPostLunch.Value = pieReport.Tables["dtPostLunch"];

                ReportDataSource rdsPreDinner = new ReportDataSource();
                rdsPreDinner.Name = "dsProduct_dtPreDinner";
                rdsPreDinner.Value = pieReport.Tables["dtPreDinner"];

                ReportDataSource rdsPostDinner = new ReportDataSource();
                rdsPostDinner.Name = "dsProduct_dtPostDinner";
                rdsPostDinner.Value = pieReport.Tables["dtPostDinner"];

                ReportDataSource rdsBedTime = new ReportDataSource();
                rdsBedTime.Name = "dsProduct_dtBedTime";
                rdsBedTime.Value = pieReport.Tables["dtBedTime"];

                ReportDataSource rdsTotal = new ReportDataSource();
                rdsTotal.Name = "dsProduct_dtTotal";
                rdsTotal.Value = pieReport.Tables["dtTotal"];

                // Order of addition does not matter; the report matches data sources by Name.
                reportViewer1.LocalReport.DataSources.Add(rdsPreBf);
                reportViewer1.LocalReport.DataSources.Add(rdsPostBf);
                reportViewer1.LocalReport.DataSources.Add(rdsPreLunch);
                reportViewer1.LocalReport.DataSources.Add(rdsPostLunch);
                reportViewer1.LocalReport.DataSources.Add(rdsPreDinner);
                reportViewer1.LocalReport.DataSources.Add(rdsPostDinner);
                
                reportViewer1.LocalReport.DataSources.Add(rdsBedTime);
                reportViewer1.LocalReport.DataSources.Add(rdsTotal);

                // Report expressions run in a separate sandboxed application domain instead of the
                // application's own domain.
                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                // Any failure in opening, querying or rendering is reported only by its message;
                // the viewer is left in whatever state it had reached.
                MessageBox.Show(ex.Message);

            }
            finally
            {
                // After an exception the close above may have been skipped, so the connection is
                // closed here if it is still open; on the normal path it is already closed and
                // this does nothing.
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }
        }

        /// <summary>
        /// Fills the average report from dtAverage with two row sets for the current user: rows of
        /// Type Avg go to dtAverage and rows of Type WeekAvg go to dtAverageWeek, both in the typed
        /// DataSetAvg.
        /// </summary>
        private void LoadAvg()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet AvgReport = new DataSetAvg();

            try
            {
                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                // The same table feeds both report tables; only the Type filter tells the overall
                // rows from the weekly ones.
                oleDbCommand.CommandText = "Select * FROM dtAverage where Type='Avg' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                AvgReport.Tables["dtAverage"].Load(oleDbDataReader);

                oleDbCommand.CommandText = "Select * FROM dtAverage where Type='WeekAvg' and uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                AvgReport.Tables["dtAverageWeek"].Load(oleDbDataReader);

                oleDbDataReader.Close();
                oleDbConnection.Close();

                // ReportAvg.rdlc expects the data sources DataSetAvg_dtAverage and
                // DataSetAvg_dtAverageWeek, named below.
                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportAvg.rdlc";

                ReportDataSource rdsAverage = new ReportDataSource();
                rdsAverage.Name = "DataSetAvg_dtAverage";
                rdsAverage.Value = AvgReport.Tables["dtAverage"];


                ReportDataSource rdsAverageWeek = new ReportDataSource();
                rdsAverageWeek.Name = "DataSetAvg_dtAverageWeek";
                rdsAverageWeek.Value = AvgReport.Tables["dtAverageWeek"];

                reportViewer1.LocalReport.DataSources.Add(rdsAverage);
                reportViewer1.LocalReport.DataSources.Add(rdsAverageWeek);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }

        }

        /// <summary>
        /// Builds the daily line chart by averaging raw readings per date from dtRawData. The value
        /// column, axis range, unit and intervals come from the sDaily* fields that GenerateDaily
        /// fills in, and the row filter from GetFilterString, so no uUserid parameter is added to
        /// this command.
        /// </summary>
        private void LoadDailyLine()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet DailyLineReport = new dsDailyLine();

            try
            {

                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;

                // Must run before the query text is built, because the query reads
                // sDailyValueField, sDailyMin, sDailyMax, sDailyUnit and the interval fields that
                // this call sets.
                GenerateDaily();

                // Groups by uRealDate so each date gives one row whose TypeValue is the mean of
                // that day's values; for example readings of 100 and 140 on one date give
                // TypeValue 120. The min, max, unit and interval values are copied into every row
                // as constants so the chart can read its axis settings from the data. Rows come
                // back in ascending date order for the line.
                oleDbCommand.CommandText = "select uRealDate as TypeDate, avg(" + sDailyValueField + ") as TypeValue, (" + sDailyMin + ")as TypeMin ,(" + sDailyMax + ") as TypeMax, ('" + sDailyUnit + "') as TypeUnit, (" + sDailyXinterval + ") as TypeXInterval , (" + sDailyYinterval + ") as TypeYInterval from dtRawData where " + GetFilterString() + " group by uRealDate order by uRealDate asc ";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                DailyLineReport.Tables["dtDailyLine"].Load(oleDbDataReader);

                oleDbDataReader.Close();
                oleDbConnection.Close();

                // ReportDailyLine.rdlc reads a single data source, dsDailyLine_dtDailyLine.
                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportDailyLine.rdlc";

                ReportDataSource rdsDailyLine = new ReportDataSource();
                rdsDailyLine.Name = "dsDailyLine_dtDailyLine";
                rdsDailyLine.Value = DailyLineReport.Tables["dtDailyLine"];

                reportViewer1.LocalReport.DataSources.Add(rdsDailyLine);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }
        }

        /// <summary>
        /// Loads the hourly report from dtHourly for the current user into the typed dsHourly and
        /// binds it as dsHourly_dtHourly.
        /// </summary>
        private void LoadHourly()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet HourlyReport = new dsHourly();

            try
            {

                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                // Ordering by TypeTime gives the report its rows in time order.
                oleDbCommand.CommandText = "Select * FROM dtHourly where uUserid=? Order By TypeTime";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                HourlyReport.Tables["dtHourly"].Load(oleDbDataReader);

                oleDbDataReader.Close();
                oleDbConnection.Close();

                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportHourly.rdlc";

                ReportDataSource rdsHourly = new ReportDataSource();
                rdsHourly.Name = "dsHourly_dtHourly";
                rdsHourly.Value = HourlyReport.Tables["dtHourly"];

                reportViewer1.LocalReport.DataSources.Add(rdsHourly);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }
        }

        /// <summary>
        /// Loads the test frequency report from dtTestFreq for the current user into dsTestFreq and
        /// binds it as dsTestFreq_dtTestFreq; rows arrive in whatever order the database returns
        /// them.
        /// </summary>
        private void LoadTestFreq()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet FreqReport = new dsTestFreq();

            try
            {

                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                oleDbCommand.CommandText = "Select * FROM dtTestFreq where uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                FreqReport.Tables["dtTestFreq"].Load(oleDbDataReader);

                oleDbDataReader.Close();
                oleDbConnection.Close();

                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportTestFreq.rdlc";

                ReportDataSource rdsTestFreq = new ReportDataSource();
                rdsTestFreq.Name = "dsTestFreq_dtTestFreq";
                rdsTestFreq.Value = FreqReport.Tables["dtTestFreq"];

                reportViewer1.LocalReport.DataSources.Add(rdsTestFreq);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }
        }

        /// <summary>
        /// Loads the distribution report from dtDistribution for the current user into
        /// dsDistribution and binds it as dsDistribution_dtDistribution.
        /// </summary>
        private void LoadDistribution()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet DistributionReport = new dsDistribution();

            try
            {

                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                // Rows are sorted by TypeIndex ascending so the report lists the distribution
                // buckets in index order.
                oleDbCommand.CommandText = "Select * FROM dtDistribution where uUserid=? order by TypeIndex asc";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                DistributionReport.Tables["dtDistribution"].Load(oleDbDataReader);

                oleDbDataReader.Close();
                oleDbConnection.Close();

                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportDistribution.rdlc";

                ReportDataSource rdsDistribution = new ReportDataSource();
                rdsDistribution.Name = "dsDistribution_dtDistribution";
                rdsDistribution.Value = DistributionReport.Tables["dtDistribution"];

                reportViewer1.LocalReport.DataSources.Add(rdsDistribution);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }
        }

        /// <summary>
        /// Builds the summary report from two sources on one connection: the user's rows from
        /// dtSumAverage, loaded into the dtAverage table of a DataSetAvg, and a per-date average
        /// line from dtRawData built like LoadDailyLine but with the summary fields and the
        /// interval filter.
        /// </summary>
        private void LoadSummary()
        {
            reportViewer1.Reset();
            OleDbConnection oleDbConnection = new OleDbConnection(dataQuery.source);
            OleDbCommand oleDbCommand = new OleDbCommand();
            OleDbDataReader oleDbDataReader;
            DataSet AvgReport = new DataSetAvg();
            DataSet DailyLineReport = new dsDailyLine();

            try
            {
                oleDbConnection.Open();
                oleDbCommand.CommandType = CommandType.Text;
                oleDbCommand.Connection = oleDbConnection;
                oleDbCommand.Parameters.AddWithValue("uUserid", m_CurrentUserID);

                // This query still carries the uUserid parameter added above, which fills its
                // single ?.
                oleDbCommand.CommandText = "Select * FROM dtSumAverage where uUserid=?";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                AvgReport.Tables["dtAverage"].Load(oleDbDataReader);

                // Fills the sSumDaily* fields that the next query text reads, so it has to come
                // before that text is built.
                GenerateSummaryDaily();
                // The daily query below has no ? placeholder; its row filter comes from
                // GetIntervalFilterString instead, so the uUserid parameter is removed first.
                oleDbCommand.Parameters.Clear();
                // Same shape as the daily line query: one row per uRealDate with the day's mean in
                // TypeValue and the axis settings repeated on every row, but filtered by
                // GetIntervalFilterString rather than GetFilterString.
                oleDbCommand.CommandText = "select uRealDate as TypeDate, avg(" + sSumDailyValueField + ") as TypeValue, (" + sSumDailyMin + ")as TypeMin ,(" + sSumDailyMax + ") as TypeMax, ('" + sSumDailyUnit + "') as TypeUnit, (" + sSumDailyXinterval + ") as TypeXInterval , (" + sSumDailyYinterval + ") as TypeYInterval from dtRawData where " + GetIntervalFilterString() + " group by uRealDate order by uRealDate asc ";
                oleDbDataReader = oleDbCommand.ExecuteReader();
                DailyLineReport.Tables["dtDailyLine"].Load(oleDbDataReader);


                oleDbDataReader.Close();
                oleDbConnection.Close();

                // ReportSummary.rdlc uses both DataSetAvg_dtAverage and dsDailyLine_dtDailyLine,
                // the same names the average and daily line reports use.
                reportViewer1.LocalReport.ReportEmbeddedResource = "Report1.ReportSummary.rdlc";

                ReportDataSource rdsAverage = new ReportDataSource();
                rdsAverage.Name = "DataSetAvg_dtAverage";
                rdsAverage.Value = AvgReport.Tables["dtAverage"];

                ReportDataSource rdsDailyLine = new ReportDataSource();
                rdsDailyLine.Name = "dsDailyLine_dtDailyLine";
                rdsDailyLine.Value = DailyLineReport.Tables["dtDailyLine"];

                reportViewer1.LocalReport.DataSources.Add(rdsAverage);
                reportViewer1.LocalReport.DataSources.Add(rdsDailyLine);

                reportViewer1.LocalReport.ExecuteReportInSandboxAppDomain();
                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
            finally
            {
                if (oleDbConnection.State == ConnectionState.Open) oleDbConnection.Close();
            }

        }

        #endregion

        /// <summary>
        /// Picks the picture shown for the connected meter. Protocol version 1 looks up the numeric
        /// device type in TableProducts, and every other version looks up the model string in
        /// TableProductV2. A found entry gives a photo index into the matching image list, and a
        /// type missing from its table falls back to the Main resource image.
        /// </summary>
        private Image GetMeterImage()
        {
            // Version 1 meters are keyed by the byte device type cast to int; a version 0 state
            // also falls to the string lookup below.
            if (m_MeterVersion == 1) //protocol version 100
            {
                // Is this meter type supported
                if (TableProducts.Contains((int)m_uchDeviceType))
                {
                    ProductInfo meterinfo = (ProductInfo)TableProducts[(int)m_uchDeviceType];
                    return imageDevices.Images[meterinfo.ProductPhotoIndex];
                }
            }
            else
            {
                // Newer meters are keyed by the model string from GetMeterModelInfo, so the string
                // must match a key exactly.
                if (TableProductV2.Contains(m_sUSBMeterType))
                {
                    ProductInfo meterinfo = (ProductInfo)TableProductV2[m_sUSBMeterType];
                    return imageDeviceV2.Images[meterinfo.ProductPhotoIndex];
                }
            }
            // Reached for any unlisted meter; the caller shows this image instead of leaving the
            // logo empty.
            return Report1.Properties.Resources.Main;
        }

        /// <summary>
        /// Returns true only on the NT platform with a version of 5.1 or higher. Tracing the
        /// checks: 5.0 gives false because minor is 0, 5.1 and 5.2 give true, any major of 6 or
        /// more gives true, and any non-NT platform gives false.
        /// </summary>
        private bool OsVersion()
        {
            bool returnvalue = false;
            // Get OS version.
            OperatingSystem os = Environment.OSVersion;

            // Determine operating system.
            if (os.Platform == PlatformID.Win32NT)
            {
                // Major 5 needs its own minor check because only 5.0 is excluded within that
                // major.
                if (os.Version.Major == 5)
                {
                    if (os.Version.Minor != 0)
                    {
                        returnvalue = true;
                    }
                }
                else if (os.Version.Major > 5)
                {
                    returnvalue = true;
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Reads the meter's model name and also sets m_YearSince as a side effect. The model bytes
        /// come back in a 64-byte buffer and only the first modelLength bytes are decoded as ASCII,
        /// so an empty result comes out as an empty string, never null.
        /// </summary>
        protected string GetMeterModelInfo()
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] Model = new byte[64];

            int modelLength = 0;

            int YearsSince = QueryMeterYearSINCE();
            // A non-positive reply from the meter falls back to a base year by protocol: 2000 for
            // version 1 and 2010 for any other version; for example a reply of 0 on a version 2
            // meter gives 2010.
            m_YearSince = (YearsSince > 0) ? YearsSince : ((m_MeterVersion == 1) ? 2000 : 2010);


            // The returned count says how many of the buffer's bytes hold the name; a result of 0
            // or less means no name was read.
            modelLength = (int)QueryMeterModelStr(Model);

            if (modelLength > 0)
            {
                return encoding.GetString(Model, 0, modelLength);
            }
            else
                return "";
        }

        /// <summary>
        /// Finds a meter and records its state for the later download, erase and display steps.
        /// SearchMeter's low nibble selects the path: 1 means a meter whose protocol version is in
        /// the high nibble, 2 means a version 2 meter, and 0 means none found. Any other value
        /// changes nothing beyond resetting m_MeterVersion to 0.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // An empty user ID means no user is selected; the notice is shown and the user dialog
            // is opened instead of talking to the meter.
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                // Meter work is refused while either background worker runs, so a search cannot
                // overlap a data insert or a report load.
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }

                // Cleared first so that a failed search leaves the version at 0, which
                // GetMeterImage treats like a non-version-1 meter.
                m_MeterVersion = 0;
                int rt = SearchMeter(0, 0);
                // For example rt = 0x11 gives low nibble 1 and version 1, and rt = 0x21 gives low
                // nibble 1 and version 2, which takes the version 2 branch below.
                if ((rt & 0x0F) == 0x01)
                {
                    // Mask and shift take the high nibble: (0x21 & 0xF0) >> 4 = 2.
                    m_MeterVersion = (rt & 0xF0) >> 4;
                    m_bNewUSBMeter = false;
                    m_bReadyForLoad = true;

                    m_uchDeviceType = QueryMeterModel();
                    // Version 1 meters set the record threshold from the device type, 500 for type
                    // 0x95 and 300 for the rest.
                    if (m_MeterVersion == 1)
                    {
                        if (m_uchDeviceType == 0x95)
                            m_RecordThreshold = 500;
                        else
                            m_RecordThreshold = 300;
                    }
                    else
                    {
                        m_RecordIndex = 500;
                    }
                    // The actual record count drives the progress labels and the download guard,
                    // which refuses a meter with no records.
                    m_maxRecord = QueryMeterActualRecord();
                    m_RecordIndex = 0;
                    // The label shows the last record index, one less than the count; for example
                    // 120 records display as 119.
                    formload.label2_set(m_maxRecord - 1);
                    formload.label3_set(m_RecordIndex);
                    FormMsg frmMsg;

                    if (m_MeterVersion == 1)
                    {
                        // The model string from the meter is preferred; GetMeterTypeName gives a
                        // second name used when the meter returns none.
                        m_sUSBMeterType = GetMeterModelInfo();
                        string alt;

                        alt = GetMeterTypeName();

                        // A meter that returns no model string is named by the type name instead.
                        if (string.IsNullOrEmpty(m_sUSBMeterType))
                        {
                            m_sUSBMeterType = alt;
                        }
                        DeviceLogo.Visible = true;
                        DeviceLogo.Image = GetMeterImage();
                        // The tooltip uses the type name unless that name is Unknown, in which
                        // case it shows the model string, so a known type wins over the raw model
                        // text.
                        if (alt == "Unknown") alt = m_sUSBMeterType;
                        DeviceLogo.ToolTipText = "[" + alt + "] Connected";
                        btnClear.Enabled = true;
                    }
                    else if (m_MeterVersion == 2)
                    {
                        // Version 2 meters take their name only from the model string, and the
                        // erase button stays disabled for them.
                        byte[] Model = new byte[64];

                        QueryMeterModelStr(Model);
                        m_sUSBMeterType = GetMeterModelInfo();
                        // Erase is enabled only on the version 1 path, so btnClear_Click is
                        // reachable only for those meters.
                        btnClear.Enabled = false;
                        DeviceLogo.Visible = true;
                        DeviceLogo.Image = GetMeterImage();
                        DeviceLogo.ToolTipText = "[" + m_sUSBMeterType + "] Connected";
                    }

                    frmMsg = new FormMsg("Information", "Connect with Device " + m_sUSBMeterType + " OK!");
                    frmMsg.ShowDialog();
                }
                else if ((rt & 0x0F) == 0x02)
                {
                    // A low nibble of 2 is treated as protocol version 2 whatever the high nibble
                    // holds.
                    m_MeterVersion = 2;
                    m_bNewUSBMeter = false;
                    m_bReadyForLoad = true;

                    m_uchDeviceType = QueryMeterModel();
                    m_maxRecord = QueryMeterActualRecord();
                    m_RecordIndex = 0;
                    formload.label2_set(m_maxRecord - 1);
                    formload.label3_set(m_RecordIndex);
                    m_sUSBMeterType = GetMeterModelInfo();

                    // Same result as the version 2 case above: erase is disabled and the model
                    // string names the meter.
                    btnClear.Enabled = false;
                    DeviceLogo.Visible = true;
                    DeviceLogo.Image = GetMeterImage();
                    DeviceLogo.ToolTipText = "[" + m_sUSBMeterType + "] Connected";
                    FormMsg frmMsg = new FormMsg("Information", "Connect with Device " + m_sUSBMeterType + " OK!");
                    frmMsg.ShowDialog();
                }
                else
                    if (rt == 0)
                    {
                        // With no meter found, Bluetooth is offered only when m_SupportBT is set;
                        // otherwise the user just sees a notice.
                        if (m_SupportBT)
                        {
                            FormMsg frmMsg = new FormMsg("Question", "No Meter Found ,Do you want to try with Bluetooth?",
                            Form1.MessageBtn.MsgBtn_YesNo, Form1.MessageIcon.MsgIcon_Question, 1);
                            if (frmMsg.ShowDialog() == DialogResult.Yes)
                            {
                                // The fmb dialog opens only when FindBluetoothCom reports success;
                                // a No answer or a failed search ends the handler with the meter
                                // state unchanged.
                                if (FindBluetoothCom())
                                    fmb.ShowDialog();
                            }
                        }
                        else
                        {
                            FormMsg frmMsg = new FormMsg("Information", "No Meter Found.", Form1.MessageBtn.MsgBtn_Ok, Form1.MessageIcon.MsgIcon_Information, 1);
                            frmMsg.ShowDialog();
                        }
                    }
            }
        }

        /// <summary>
        /// Starts a download through the formload progress dialog once every precondition holds: a
        /// selected user, idle workers, a connected meter (m_bReadyForLoad, set only by a
        /// successful connect) and at least one record.
        /// </summary>
        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }


                if (!m_bReadyForLoad)
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent5);
                    frmMsg.ShowDialog();
                    return;
                }
                // Written as a negation so that a zero or negative record count both stop here.
                if (!(m_maxRecord > 0))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent6);
                    frmMsg.ShowDialog();
                    return;
                }
                // GetMaxDateTime runs before the dialog opens so that any value it prepares is
                // ready when the download starts.
                GetMaxDateTime();
                // int.MaxValue is stored in nInterruptDlddByDtOld before each download starts.
                nInterruptDlddByDtOld = int.MaxValue;


                // The dialog is reset to a 0 to 100 scale with its counters at 0 and its start
                // button enabled, so state from an earlier download does not carry over.
                formload.label4_set(0);
                formload.maximum_set(100);
                formload.progressBar1_set(0);
                formload.label3_set(0);
                formload.button1_enable(true);
                formload.lbMeterType_set(m_sUSBMeterType);
                // ShowDialog is modal, so the main form stays blocked until the download dialog
                // closes.
                formload.ShowDialog();
            }

        }

        /// <summary>
        /// Erase the memory of the meter 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, EventArgs e)

        {
            // Uses the same user, busy and connected checks as the download button; the button
            // itself is enabled only after a version 1 connect.
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }


                if (!m_bReadyForLoad)
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent5);
                    frmMsg.ShowDialog();
                    return;
                }

                FormMsg frmMsg2;
                // Nothing is erased unless the user confirms with OK; Cancel or closing the dialog
                // leaves the meter untouched.
                frmMsg2 = new FormMsg("Notice", sMsgContent8,
                            Form1.MessageBtn.MsgBtn_OkCancel, Form1.MessageIcon.MsgIcon_Question, 2);
                if (frmMsg2.ShowDialog() == DialogResult.OK)
                {
                    // The return code picks the message: -1 shows sMsgContent9, -2 a communication
                    // error, and any other value is taken as success.
                    int rt = QueryMeterClearMemory();
                    if (rt == -1)
                    {
                        FormMsg frmMsg = new FormMsg("Notice", sMsgContent9);
                        frmMsg.ShowDialog();
                    }
                    else if (rt == -2)
                    {
                        FormMsg frmMsg = new FormMsg("Notice", "Error Commnunication with Meter");
                        frmMsg.ShowDialog();
                    }
                    else
                    {
                        FormMsg frmMsg = new FormMsg("Notice", "Erase record completed.");
                        frmMsg.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the port error notice only when not in Bluetooth mode; with m_bBlueTooth set the
        /// call does nothing.
        /// </summary>
        private void ShowPortErrorMessage()
        {
            if (!m_bBlueTooth)
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent7);
                frmMsg.ShowDialog();
            }
        }

        #region rpt

        /// <summary>
        /// Switches to the grid view. Unlike the chart views it calls LoadGrid directly on the UI
        /// thread instead of starting backgroundWorker1, and it updates the button states after
        /// loading rather than before.
        /// </summary>
        private void btnViewGrid_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                // Clicking the view that is already checked returns at once, so the same data is
                // not reloaded.
                if (btnViewGrid.CheckState == CheckState.Checked)
                    return;
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }
                // currentViewMode is set before LoadGrid runs, so the mode is current while the
                // grid loads.
                currentViewMode = ViewMode.vmGrid;
                LoadGrid();
                UncheckAllViewBtn();
                btnViewGrid.CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Switches to the pie view; the report itself is built on backgroundWorker1, not on the UI
        /// thread.
        /// </summary>
        private void btnViewPie_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                // A second click on the checked pie button is ignored.
                if (btnViewPie.CheckState == CheckState.Checked)
                    return;

                // The IsBusy check also keeps RunWorkerAsync from being called on a running
                // worker, which would throw InvalidOperationException.
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }

                currentViewMode = ViewMode.vmPie;
                this.UncheckAllViewBtn();
                btnViewPie.CheckState = CheckState.Checked;

                //Start working thread
                int workOptions = (int)currentViewMode + 0x100;
                // The worker's argument is the view mode plus 0x100; for example a mode value of 1
                // is passed as 0x101.
                backgroundWorker1.RunWorkerAsync(workOptions);
            }
        }

        /// <summary>
        /// Switches to the average view by the same steps as the pie button: same guards, view mode
        /// set to vmAverage, buttons updated, then backgroundWorker1 started with the mode plus
        /// 0x100.
        /// </summary>
        private void btnViewAvg_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewAvg.CheckState == CheckState.Checked)
                    return;
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }
                currentViewMode = ViewMode.vmAverage;
                this.UncheckAllViewBtn();
                btnViewAvg.CheckState = CheckState.Checked;

                //Start working thread
                int workOptions = (int)currentViewMode + 0x100;
                backgroundWorker1.RunWorkerAsync(workOptions);
            }
        }

        /// <summary>
        /// Switches to the daily line view; this handler checks and tests btnViewDayLine while it
        /// is wired as btnDailyLine_Click.
        /// </summary>
        private void btnDailyLine_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewDayLine.CheckState == CheckState.Checked)
                    return;
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }

                // The mode is stored before the worker starts, so the value passed as the argument
                // and currentViewMode agree.
                currentViewMode = ViewMode.vmLine;
                this.UncheckAllViewBtn();
                btnViewDayLine.CheckState = CheckState.Checked;

                //Start working thread
                int workOptions = (int)currentViewMode + 0x100;
                backgroundWorker1.RunWorkerAsync(workOptions);
            }
        }

        /// <summary>
        /// Switches to the hourly view by the same sequence: guards, vmHourly, button states, then
        /// the worker started with the mode plus 0x100.
        /// </summary>
        private void btnViewHourly_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewHourly.CheckState == CheckState.Checked)
                    return;
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }
                currentViewMode = ViewMode.vmHourly;
                this.UncheckAllViewBtn();
                btnViewHourly.CheckState = CheckState.Checked;

                //Start working thread
                int workOptions = (int)currentViewMode + 0x100;
                backgroundWorker1.RunWorkerAsync(workOptions);
            }
        }

        /// <summary>
        /// Switches to the test frequency view by the same sequence, setting vmTestFreq and
        /// starting backgroundWorker1 with the mode plus 0x100.
        /// </summary>
        private void btnViewTestFreq_Click(object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg frmMsg = new FormMsg("Notice", sMsgContent1);
                frmMsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewTestFreq.CheckState == CheckState.Checked)
                    return;
                if ((backWorkInsertData.IsBusy) || (backgroundWorker1.IsBusy))
                {
                    FormMsg frmMsg = new FormMsg("Notice", sMsgContent3);
                    frmMsg.ShowDialog();
                    return;
                }

                currentViewMode = ViewMode.vmTestFreq;
                this.UncheckAllViewBtn();
                btnViewTestFreq.CheckState = CheckState.Checked;

                //Start working thread
                int workOptions = (int)currentViewMode + 0x100;
                backgroundWorker1.RunWorkerAsync(workOptions);
            }

        }
        #endregion

    }
}
