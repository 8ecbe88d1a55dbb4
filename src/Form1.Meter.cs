using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using Report1.DataClass;

namespace Report1
{
    public partial class Form1 : Form
    {
        #region Event Handler

        private void btnViewDistribution_Click(Object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg fmsg = new FormMsg("Notice", sMsgContent1);
                fmsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewDistribution.CheckState == CheckState.Checked)
                    return;

                if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
                {
                    FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                    fmsg.ShowDialog();
                }
                else
                {
                    currentViewMode = ViewMode.vmDistribution;
                    UncheckAllViewBtn();
                    btnViewDistribution.CheckState = CheckState.Checked;
                    int nArg = (int)currentViewMode + 256;
                    backgroundWorker1.RunWorkerAsync(nArg);
                }
            }

            return;
        }

        private void btnViewSummary_Click(Object sender, EventArgs e)
        {
            if (m_CurrentUserID == "")
            {
                FormMsg fmsg = new FormMsg("Notice", sMsgContent1);
                fmsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (btnViewSummary.CheckState == CheckState.Checked)
                    return;

                if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
                {
                    FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                    fmsg.ShowDialog();
                }
                else
                {

                    currentViewMode = ViewMode.vmAvgSum;
                    UncheckAllViewBtn();
                    btnViewSummary.CheckState = CheckState.Checked;
                    int nArg = (int)currentViewMode + 256;
                    backgroundWorker1.RunWorkerAsync(nArg);

                }
            }

            return;
        }

        private void btnPrint_Click(Object sender, EventArgs e)
        {
            if (currentViewMode == ViewMode.vmPie || currentViewMode == ViewMode.vmGrid || currentViewMode == ViewMode.vmAverage ||
                currentViewMode == ViewMode.vmLine || currentViewMode == ViewMode.vmHourly || currentViewMode == ViewMode.vmTestFreq || currentViewMode == ViewMode.vmDistribution || currentViewMode == ViewMode.vmAvgSum)
            {

                if (m_CurrentUserID == "")
                {
                    FormMsg fmsg = new FormMsg("Notice", sMsgContent1);
                    fmsg.ShowDialog();
                    btnUser_Click(sender, e);
                }
                else
                {
                    if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
                    {
                        FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                        fmsg.ShowDialog();
                    }
                    else
                    {
                        FormPrint fp = new FormPrint(this);
                        fp.ShowDialog();
                    }
                }
            }
            else
            {
                FormMsg fmsg = new FormMsg("Information", "test version , only Pie Print");
                fmsg.ShowDialog();
            }
            return;
        }

        private void btnUser_Click(Object sender, EventArgs e)
        {
            if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
            {
                FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                fmsg.ShowDialog();
            }
            else
            {
                bNeedReloadView = false;
                FormUserList flist = new FormUserList(this);
                flist.ShowDialog();
                LoadCurrentUserInfo();

                LoadDirtyValue();

                if (bNeedReloadView || m_CurrentUserID == "")
                {
                    currentViewMode = ViewMode.vmGrid;
                    LoadGrid();
                    UncheckAllViewBtn();
                    btnViewGrid.CheckState = CheckState.Checked;
                }
            }

            return;
        }

        private void menuOption_Click(Object sender, EventArgs e)
        {

            if (m_CurrentUserID == "")
            {
                FormMsg fmsg = new FormMsg("Notice", sMsgContent1);
                fmsg.ShowDialog();
                btnUser_Click(sender, e);
            }
            else
            {
                if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
                {
                    FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                    fmsg.ShowDialog();
                }
                else
                {
                    bNeedReCalTrack = false;
                    bNeedReloadView = false;
                    FormOption fopt = new FormOption(this);
                    fopt.ShowDialog();
                    LoadCurrentUserInfo();

                    if (bNeedReCalTrack)
                    {
                        ReCalTrack();
                        bNeedReCalTrack = false;
                    }

                    if (bNeedReloadView)
                    {
                        DirtyAllView();
                        if (currentViewMode == ViewMode.vmGrid)
                        {
                            LoadGrid();
                        }
                        else
                        {
                            int nArg = (int)currentViewMode + 256;
                            backgroundWorker1.RunWorkerAsync(nArg);
                        }
                    }

                }

            }
            return;

        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            int nArg = (int)(e.Argument);

            EnDnAllReportBtn(false);

            if (nArg >= 256)
                GenerateCurrentViewData();

            ViewMode vm = (ViewMode)(nArg % 256);

            if (vm == ViewMode.vmPie)
                LoadPie();
            else if (vm == ViewMode.vmAverage)
                LoadAvg();
            else if (vm == ViewMode.vmLine)
                LoadDailyLine();
            else if (vm == ViewMode.vmHourly)
                LoadHourly();
            else if (vm == ViewMode.vmTestFreq)
                LoadTestFreq();
            else if (vm == ViewMode.vmDistribution)
                LoadDistribution();
            else if (vm == ViewMode.vmAvgSum)
                LoadSummary();

            int iretry = 30;
            while (IsReportviewerBusy)
            {
                if ((--iretry) < 0)
                    break;
                System.Threading.Thread.Sleep(500);
            }

        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (currentViewMode != ViewMode.vmGrid)
            {
                dg1.Visible = false;
                panelView.Visible = true;

                if (currentViewMode == ViewMode.vmAvgSum)
                {
                    panelSummary.Visible = true;
                    label3.Text = NumOfDays.ToString() + sDefaultSummaryTitle;

                    LoadSumGrid();
                    LoadSumStatisticsGrid();

                }
                else
                {
                    panelSummary.Visible = false;
                }
            }

            EnDnAllReportBtn(true);
        }

        private void backWorkRecordBuf_DoWork(object sender, DoWorkEventArgs e)
        {
            m_BufferLen = QueryRecDataSize();
            byte[] temBuf = new byte[m_BufferLen];


            m_RecordIndex = 0;
            for (; m_RecordIndex < m_maxRecord; m_RecordIndex++)
            {
                int nret = QueryRecordBuf(temBuf, (uint)m_RecordIndex);
                if (nret == 0)
                {
                    m_Infos[m_RecordIndex].Year = (ushort)((temBuf[0] & 0x3F) + m_YearSince);
                    m_Infos[m_RecordIndex].Month = (ushort)((temBuf[1] & 0xF0) >> 4);
                    m_Infos[m_RecordIndex].Day = (ushort)((temBuf[2] & 0x1F));
                    m_Infos[m_RecordIndex].Hour = (ushort)(((temBuf[2] & 0x80) >> 3) + (temBuf[1] & 0x0F));
                    m_Infos[m_RecordIndex].Minute = (ushort)((temBuf[4] & 0xFC) >> 2);
                    m_Infos[m_RecordIndex].Second = 0;
                    m_Infos[m_RecordIndex].reserved1 = 0;
                    m_Infos[m_RecordIndex].Value = (ushort)(temBuf[3] + ((temBuf[4] & 0x03)) * 256);
                    m_Infos[m_RecordIndex].MealType = (ushort)((temBuf[0] & 0xC0) >> 6);

                    if (temBuf.Length > 5)
                    {
                        int nUstrInd = temBuf[5] & 0x03;
                        byte[] temBuf1 = new byte[64];  
                        int nlen = QueryMeterUSTR(temBuf1, nUstrInd);
                        if (nlen > 0)
                        {
                            m_Infos[m_RecordIndex].Other = System.Text.Encoding.ASCII.GetString(temBuf1, 0, nlen);
                        }
                    }
                    else
                    {
                        m_Infos[m_RecordIndex].Other = "";	// invalid item, just ignore
                    }

                    if (!CheckDateTimeValue())
                    {
                        e.Result = 0;
                        return;
                    }

                    DateTime dt = new DateTime(m_Infos[m_RecordIndex].Year, m_Infos[m_RecordIndex].Month, m_Infos[m_RecordIndex].Day, m_Infos[m_RecordIndex].Hour, m_Infos[m_RecordIndex].Minute, m_Infos[m_RecordIndex].Second);

                    if (dt <= dtMaxOfCurUser)
                    {
                        CancelLoad();
                        nInterruptDlddByDtOld = m_RecordIndex;
                        m_RecordIndex = m_maxRecord;
                        e.Result = 1;
                        formload.label2_new_set(nInterruptDlddByDtOld);                         
                        return;
                    }

                    formload.label3_set(m_RecordIndex);
                    formload.label4_set((m_RecordIndex * 100) / m_maxRecord);
                    formload.progressBar1_set((m_RecordIndex * 95) / m_maxRecord);

                }
                else if (nret == -2)
                {
                    e.Result = 0;
                    return;
                }
                else if (nret == -3)
                {
                    e.Result = 0;
                    return;
                }
                else if (nret == -1)
                {
                    m_RecordIndex = 0;
                    e.Result = -1;
                    return;
                }
            }

            nInterruptDlddByDtOld = m_maxRecord;
            e.Result = 1;
        }

        private void backWorkRecordBuf_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_RecordIndex >= m_maxRecord)
            {
                formload.StartCopyData();
                while (backWorkInsertData.IsBusy)
                {
                    // The worker's completion runs on this thread; it must be let in or the wait never ends.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                }
                backWorkInsertData.RunWorkerAsync();
            }
            else
            {
                if (((int)(e.Result)) == 0)
                {
                    FormMsg fmsg = new FormMsg("Information", "Error Communication with Device, read index=" + (m_RecordIndex + 1).ToString());
                    fmsg.StartPosition = FormStartPosition.CenterScreen;
                    fmsg.ShowDialog();
                }
                m_RecordIndex = 0;
                formload.Close();

            }
        }

        private void GetMaxDateTime()
        {
            dtMaxOfCurUser = new DateTime(1900, 1, 1, 1, 1, 1);

            dataQuery dq = new dataQuery();
            String sql = "select MAX(uRealDateTime) from dtRawData where uUserid = '" + SqlEscape(m_CurrentUserID) + "'";
            DataSet ds = dq.getDataSet("s1", sql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count == 1)
                {
                    DateTime.TryParse(ds.Tables[0].Rows[0][0].ToString(), out dtMaxOfCurUser);
                }
            }

        }

        private static string SqlEscape(string value)
        {
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }

        private void backWorkInsertData_DoWork(object sender, DoWorkEventArgs e)
        {
            EnDnAllReportBtn(false);
            dataQuery dq = new dataQuery();
            String sql = "";
            e.Result = false;

            // get correct CID
            int nCID = 1;
            sql = "select * from dtRawData where uUserid = '" + SqlEscape(m_CurrentUserID) + "'";
            DataSet ds = dq.getDataSet("s1", sql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    nCID = ds.Tables[0].Rows.Count + 1;
                }
            }

            // insert new records 
            int i = 0;

            List<string> sqls = new List<string>();

            while (i < m_maxRecord)
            {
                if (i < nInterruptDlddByDtOld)
                {

                    DateTime dt = new DateTime(m_Infos[i].Year, m_Infos[i].Month, m_Infos[i].Day, m_Infos[i].Hour, m_Infos[i].Minute, m_Infos[i].Second);
                    Guid guid = Guid.NewGuid();

                    double mmoValue = m_Infos[i].Value / 18d;
                    String mealType = "";
                    if (m_Infos[i].MealType == 1)
                    {
                        mealType = "Pre-meal";
                    }
                    else if (m_Infos[i].MealType == 2)
                    {
                        mealType = "Post-meal";
                    }

                    int nCID2 = nInterruptDlddByDtOld - 1 - i;

                    String sunique = m_CurrentUserID + dt.ToString(sDateTimeFormatString) + m_uchDeviceType.ToString() + m_Infos[i].Value.ToString();

                    sql = "insert into dtRawData (uUnique, uId , uMeterType, uRealDate, uRealDateTime, uUserid, cID, cIsUsed, cDate, cWD, cTime,cTrack, cType, cValue, cMmolValue, cEvent,cOther)" +
                            "values('" + SqlEscape(sunique) + "','" + guid.ToString() + "'," + m_uchDeviceType.ToString() + ",#" + dt.ToString(sDateFormatString, CultureInfo.InvariantCulture) + "#,#" + dt.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#,'" + SqlEscape(m_CurrentUserID) + "'," + (nCID + nCID2).ToString() + ", true, '" + dt.ToShortDateString() + "', '" + dt.DayOfWeek.ToString() + "', '" + dt.ToShortTimeString() + "','" + GetTrack(dt.Hour) + "', 'Glucose', " + m_Infos[i].Value.ToString() + "," + mmoValue.ToString("0.00", CultureInfo.InvariantCulture) + ", '" + mealType + "','" + SqlEscape(m_Infos[i].Other) + "')";

                    sqls.Add(sql);
                }

                i++;

            }

            dq.InsertRecords(sqls);

            // get max,min RealDate , dtTo, dtFrom, and update
            sql = "select * from dtRawData where uUserid = '" + SqlEscape(m_CurrentUserID) + "' order by uRealDateTime desc";
            DataSet ds2 = dq.getDataSet("s1",sql);
            if (ds2.Tables.Count > 0)
            {
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    System.Data.OleDb.OleDbConnection objcon = null;
                    try
                    { 
                        objcon = new System.Data.OleDb.OleDbConnection(dataQuery.source);// conexão com a base de dados

                        objcon.Open();
                        objcon.Close();
                    }
                    catch (System.Data.OleDb.OleDbException ex)
                    {
                        Debug_Db_Print(ex.Message);
                    }
                    finally
                    {
                        if (objcon != null)
                            objcon.Close();
                    }
                        
                    DateTime dtmax, dtmin;
                    DateTime.TryParse(ds2.Tables[0].Rows[0]["uRealDateTime"].ToString(), out dtmax);
                    dtmax = dtmax.AddDays(1);

                    DateTime.TryParse(ds2.Tables[0].Rows[ds2.Tables[0].Rows.Count - 1]["uRealDateTime"].ToString(), out dtmin);

                    bool bIntervalChanged = false;
                    if (dtmin < dtFrom)
                    {
                        dtFrom = dtmin;
                        bIntervalChanged = true;
                    }
                    if (dtmax > dtTo)
                    {
                        dtTo = dtmax;
                        bIntervalChanged = true;
                    }

                    if (bIntervalChanged)
                    {

                        sql = "update dtUserInfo set DateIntervalFrom = #" + dtFrom.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) +
                            "#, DateIntervalTo = #" + dtTo.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# where UserID = '" + SqlEscape(m_CurrentUserID) + "'";
                        dq.updateSQL(sql);
                        OnUiThread(this, delegate { lbDateInterval.Text = dtFrom.ToShortDateString() + "     --------     " + dtTo.ToShortDateString(); });
                    }

                    DirtyAllView();

                    e.Result = true;
                }
            }

        }

        private void backWorkInsertData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if ((bool)e.Result)
            {
                currentViewMode = ViewMode.vmGrid;
                LoadGrid();
                UncheckAllViewBtn();
                btnViewGrid.CheckState = CheckState.Checked;
                ResetConnectedMeter();
            }

            formload.StopCopyData();
            EnDnAllReportBtn(true);
        }
        #endregion

        #region Bluetooth Functions

        private bool FindBluetoothCom()
        {
            m_nBTTotalCom = QueryBTSerial(m_BTComs);
            if (m_nBTTotalCom > 0)
                return true;
            else
                return false;
        }

        public void StartQueryBTComm()
        {
            if (m_nSpecialCommIndex != -1)
            {

                nComPort = m_BTComs[m_nSpecialCommIndex];

                fmb.lbStatus_set("COM" + nComPort.ToString() + " is Querying");
                m_MeterVersion = 0;
                int nret = SearchMeter(1, nComPort);
                if ((nret & 0x0F) == 3)
                {
                    m_MeterVersion = (nret & 0xF0) >> 4;

                    m_bNewUSBMeter = false;

                    m_bReadyForLoad = true;
                    m_uchDeviceType = QueryMeterModel();
                    if (m_MeterVersion == 1)
                    {
                        if (m_uchDeviceType == 0x95)
                            m_RecordThreshold = 500;
                        else
                            m_RecordThreshold = 300;
                    }
                    else
                    {
                        m_RecordIndex = 500;  // v2 不限制讀取
                    }
                    m_maxRecord = QueryMeterActualRecord();
                    m_RecordIndex = 0;
                    formload.label2_set(m_maxRecord - 1);
                    formload.label3_set(m_RecordIndex);

                    if (m_MeterVersion == 1)
                    {
                        DeviceLogo.Visible = true;
                        DeviceLogo.Image = imageDevices.Images[GetMeterTypePhotoIndex()];
                        DeviceLogo.ToolTipText = "[" + GetMeterTypeName() + "] Connected";
                        m_sUSBMeterType = GetMeterTypeName();
                        btnClear.Enabled = true;
                    }
                    else if (m_MeterVersion == 2)
                    {
                        byte[] tmp = new byte[64];
                        int nlen = (int)QueryMeterModelStr(tmp);
                        if (nlen > 0)
                        {
                            ASCIIEncoding asciiEncd = new ASCIIEncoding();
                            m_sUSBMeterType = asciiEncd.GetString(tmp, 0, nlen);
                        }

                        btnClear.Enabled = false;
                        DeviceLogo.Visible = true;
                        DeviceLogo.Image = imageDeviceV2.Images[GetMeterTypePhotoIndex()];
                        DeviceLogo.ToolTipText = "[" + m_sUSBMeterType + "] Connected";
                    }

                    fmb.lbStatus_set("COM" + nComPort.ToString() + " Connected");
                    fmb.button2_set("Close");
                }
                else
                {
                    fmb.lbStatus_set("Query Bluetooth failed");
                    fmb.button2_set("Close");
                }

            }
            else
            {
                fmb.button2_set("Cancel");
                nComPort = m_BTComs[m_nBTCurCom];
                fmb.lbStatus_set("COM" + nComPort.ToString() + " is Querying");
                timerEnumBluetooth.Enabled = true;

            }

        }

        public void StopQueryBTComm()
        {
            fmb.button2_set("Close");
            timerEnumBluetooth.Enabled = false;
        }

        private void OpenConnection()
        {
            if (m_bConnected)
            {
                serialPort1.Close();
                m_bConnected = false;
            }

            if (m_bReadyForLoad)
            {
                m_bReadyForLoad = false;
            }


            serialPort1.PortName = "COM" + nComPort.ToString();

            try
            {
                serialPort1.Open();

                System.Threading.Thread.Sleep(500); // 2010/1/13 firmware changed; should be the same one

                if (serialPort1.IsOpen)
                {
                    m_bConnected = true;
                    m_nStatus = COMMSTATUS.INITIAL;
                    timer1.Enabled = true;

                    if (System.Diagnostics.Debug.Listeners["Console"] == null)
                        System.Diagnostics.Debug.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(Console.Out, "Console"));
                    System.Diagnostics.Debug.AutoFlush = true;
                }
                else
                {
                    ShowPortErrorMessage();
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                ShowPortErrorMessage();
                Debug_Print(ex.ToString());
            }

        }

        private void timerEnumBluetooth_Tick(object sender, EventArgs e)
        {
            nComPort = m_BTComs[m_nBTCurCom++];
            fmb.lbStatus_set("COM" + nComPort.ToString() + " Queryed");
            m_MeterVersion = 0;
            int nret = SearchMeter(1, nComPort);
            if ((nret & 0x0F) == 3)
            {
                m_MeterVersion = (nret & 0xF0) >> 4;

                m_bNewUSBMeter = false;
                
                m_bReadyForLoad = true;
                m_uchDeviceType = QueryMeterModel();
                if (m_MeterVersion == 1)
                {
                    if (m_uchDeviceType == 0x95)
                        m_RecordThreshold = 500;
                    else
                        m_RecordThreshold = 300;
                }
                else
                {
                    m_RecordIndex = 500;  // v2 不限制讀取
                }
                m_maxRecord = QueryMeterActualRecord();
                m_RecordIndex = 0;
                formload.label2_set(m_maxRecord - 1);
                formload.label3_set(m_RecordIndex);

                if (m_MeterVersion == 1)
                {
                    DeviceLogo.Visible = true;
                    DeviceLogo.Image = imageDevices.Images[GetMeterTypePhotoIndex()];
                    DeviceLogo.ToolTipText = "[" + GetMeterTypeName() + "] Connected";
                    m_sUSBMeterType = GetMeterTypeName(); 
                    btnClear.Enabled = true;
                }
                else if (m_MeterVersion == 2)
                {
                    byte[] tmp = new byte[64];
                    int nlen = (int)QueryMeterModelStr(tmp);
                    if (nlen > 0)
                    {
                        ASCIIEncoding asciiEncd = new ASCIIEncoding();
                        m_sUSBMeterType = asciiEncd.GetString(tmp, 0, nlen);
                    }

                    btnClear.Enabled = false;
                    DeviceLogo.Visible = true;
                    DeviceLogo.Image = imageDeviceV2.Images[GetMeterTypePhotoIndex()];
                    DeviceLogo.ToolTipText = "[" + m_sUSBMeterType + "] Connected";
                }

                fmb.lbStatus_set("COM" + nComPort.ToString() + " Connected");
                fmb.button2_set("Close");
                StopQueryBTComm();
            }
            else
            {
                if (m_nBTCurCom == m_nBTTotalCom)
                {
                    fmb.lbStatus_set("Query Meter by Bluetooth failed");
                    StopQueryBTComm();
                }

            }

        }


        #endregion

        #region Debug Functions

        public void Debug_Db_Print(string message)
        {
#if DEBUG
            System.Diagnostics.Debug.WriteLine(message);
#endif
        }

        private void Debug_Print(string message)
        {
        }

        #endregion

        #region Communication Functions

        private int self_Write(byte[] buf, int offset, int count)
        {
            try
            {
                serialPort1.Write(buf, offset, count);
            }
            catch (Exception ex)
            {
                Debug_Print(ex.ToString());
                return 1;
            }
            finally
            {
                m_ErrorCount = 0;
                m_ReadTempBufCount = 0;
            }
            return 0;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_bConnected)
            {

                m_Mutex.WaitOne();
                switch (m_nStatus)
                {
                    case COMMSTATUS.INITIAL:
                        int nCount = 2;
                        byte[] nbuf1 = { 0x36, 0x0D };
                        self_Write(nbuf1, 0, nCount);
                        m_nStatus = COMMSTATUS.WAIT_06H;
                        Debug_Print("Timer: Current-> INITIALL,  Next->WAIT_06H\n");

                        break;
                    case COMMSTATUS.OK_06H:
                        int nCount2;
                        byte[] nbuf2;
                        if (m_bBlueTooth)
                        {
                            nCount2 = 2;
                            nbuf2 = new byte[] { 0x36, 0x0D };
                        }
                        else
                        {
                            nCount2 = 3;
                            nbuf2 = new byte[] { 0x32, 0x01, 0x0D };
                        }
                        self_Write(nbuf2, 0, nCount2);
                        m_nStatus = COMMSTATUS.WAIT_3206H;
                        Debug_Print("Timer: Current-> OK_06H,  Next->WAIT_3206H\n");

                        break;
                    case COMMSTATUS.OK_3206H:
                        int nCount3 = 4;
                        byte[] nbuf3 = { 0x5C, 0x06, 0x04, 0x0D };
                        self_Write(nbuf3, 0, nCount3);
                        m_nStatus = COMMSTATUS.WAIT_0604H;
                        Debug_Print("Timer: Current-> OK_3206H,  Next->WAIT_0604H\n");

                        break;

                    case COMMSTATUS.OK_0604H:
                        int nCount4 = 4;
                        byte[] nbuf4;
                        if (m_bBlueTooth)
                            nbuf4 = new byte[] { 0x53, 0x1F, 0x7C, 0x0D };  // 2012/12/31 必須送 CRC, firmware 更新過
                        else
                            nbuf4 = new byte[] { 0x53, 0x05, 0xED, 0x0D };
                        self_Write(nbuf4, 0, nCount4);
                        m_nStatus = COMMSTATUS.WAIT_05EDH;
                        Debug_Print("Timer: Current-> OK_0604H,  Next->WAIT_05EDH\n");

                        break;
                    case COMMSTATUS.NEED_05E6H:
                        int nCount5 = 4;
                        byte[] nbuf5;
                        if (m_bBlueTooth)
                            nbuf5 = new byte[] { 0x53, 0x1F, 0x75, 0x0D };
                        else
                            nbuf5 = new byte[] { 0x53, 0x05, 0xE6, 0x0D };
                        self_Write(nbuf5, 0, nCount5);
                        m_nStatus = COMMSTATUS.WAIT_05E6H;
                        Debug_Print("Timer: Current-> NEED_05E6H,  Next->WAIT_05E6H\n");

                        break;
                    case COMMSTATUS.NEED_05E7H:
                        int nCount6 = 4;
                        byte[] nbuf6;
                        if (m_bBlueTooth)
                            nbuf6 = new byte[] { 0x53, 0x1F, 0x76, 0x0D };
                        else
                            nbuf6 = new byte[] { 0x53, 0x05, 0xE7, 0x0D };
                        self_Write(nbuf6, 0, nCount6);
                        m_nStatus = COMMSTATUS.WAIT_05E7H;
                        Debug_Print("Timer: Current-> NEED_05E7H,  Next->WAIT_05E7H\n");

                        break;
                    case COMMSTATUS.START_DOWN:

                        if (m_PreRecIndex == m_RecordIndex)
                        {
                            m_ErrorCount = m_ErrorCount + 1;
                        }


                        if (m_RecordIndex >= m_maxRecord)
                        {
                            m_nStatus = COMMSTATUS.DOWN_COMPLETE;
                            Debug_Print("Timer: Current-> START_DOWN,  Next->DOWN_COMPLETE\n");
                        }
                        else
                        {
                            if (m_ErrorCount == (nMaxErrorCount / 2) || (m_PreRecIndex != m_RecordIndex))
                            {
                                int nCount7 = 4;
                                byte[] nbuf7 = new byte[8];

                                int nbufIndex = m_RecordIndex * 5;

                                nbuf7[0] = 0x5C;
                                if (m_bBlueTooth)
                                {
                                    // 2013~2014/2 -- some devices are wrong
                                    nbufIndex += 5;  // 2012/7/31 , 藍芽要求前一筆
                                    nbuf7[1] = (byte)((nbufIndex & 0xFF00) >> 8);
                                    nbuf7[2] = (byte)(nbufIndex & 0x00FF);
                                }
                                else
                                {
                                    if (m_RecordIndex >= 300) // firmware 寫入規則
                                    {
                                        nbufIndex = 2096 + (m_RecordIndex - 300) * 5; // new address from here to decode
                                        nbuf7[1] = (byte)((nbufIndex & 0xFF00) >> 8);
                                        nbuf7[2] = (byte)(nbufIndex & 0x00FF);
                                    }
                                    else
                                    {
                                        nbuf7[1] = (byte)((nbufIndex & 0xFF00) >> 8);
                                        nbuf7[2] = (byte)(nbufIndex & 0x00FF);
                                    }
                                }
                                nbuf7[3] = 0x0D;

                                if (m_bBlueTooth && m_PreRecIndex == m_RecordIndex)
                                {
                                    ResetCom();
                                }

                                self_Write(nbuf7, 0, nCount7);

                                if (m_PreRecIndex == m_RecordIndex)
                                {
                                    m_ErrorCount = (nMaxErrorCount / 2) + 1;
                                }

                                Debug_Print("Timer: Current-> START_DOWN,  Next->START_DOWN\n");
                            }
                        }

                        m_PreRecIndex = m_RecordIndex;

                        break;
                    case COMMSTATUS.DOWN_COMPLETE:

                        if (m_RecordIndex >= m_maxRecord)
                        {
                            formload.StartCopyData();
                            while (backWorkInsertData.IsBusy)
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(500);
                            }
                            backWorkInsertData.RunWorkerAsync();

                        }

                        m_ErrorCount = 0;
                        m_nStatus = COMMSTATUS.NEED_DOWN;

                        try
                        {
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug_Print(ex.Message);
                        }

                        Debug_Print("Timer: Current-> DOWN_COMPLETE,  Next->NEED_DOWN\n");
                        break;

                    case COMMSTATUS.START_ERASE:
                        int nCount8 = 2;
                        byte[] nbuf8 = new byte[8];
                        nbuf8[0] = 0xAC;
                        nbuf8[1] = 0x0D;
                        self_Write(nbuf8, 0, nCount8);
                        m_nStatus = COMMSTATUS.WAIT_ERASE;
                        Debug_Print("Timer: Current-> START_ERASE,  Next->WAIT_ERASE\n");

                        break;

                    case COMMSTATUS.WAIT_06H:

                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_06H,  error!\n");
                        break;

                    case COMMSTATUS.WAIT_3206H:
                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_3206H,  error!\n");
                        break;

                    case COMMSTATUS.WAIT_05EDH:
                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_05EDH,  error!\n");
                        break;

                    case COMMSTATUS.WAIT_05E6H:
                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_05E6H,  error!\n");
                        break;
                    case COMMSTATUS.WAIT_05E7H:
                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_05E7H,  error!\n");
                        break;
                    case COMMSTATUS.WAIT_ERASE:
                        m_ErrorCount += 1;
                        Debug_Print("Timer: Current-> WAIT_ERASE,  error!\n");
                        break;

                    default:
                        break;

                }

                if (m_ErrorCount == nMaxErrorCount)
                {
                    if (m_bWaitBTCommMessage)
                    {
                        m_nWaitBTErrorCount = nMaxWaitForBT;
                        m_ErrorCount = 0;
                        m_nStatus = COMMSTATUS.NEED_DOWN;
                        try
                        {
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug_Print(ex.Message);
                        }
                    }
                    else
                    {
                        formload.ButtonTxt_set("Close");
                        formload.Cursor_set(Cursors.Default);

                        m_ErrorCount = 0;
                        m_nStatus = COMMSTATUS.NEED_DOWN;
                        try
                        {
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug_Print(ex.Message);
                        }
                        FormMsg fmsg = new FormMsg("Information", "Error Communication with Device, read index=" + (m_RecordIndex + 1).ToString());
                        fmsg.ShowDialog();
                    }
                }




                m_Mutex.ReleaseMutex();

            }
        }

        private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort sp = (System.IO.Ports.SerialPort)sender;

            m_Mutex.WaitOne();

            byte[] byReadTempBuf = new byte[101];

            int wCount = sp.BytesToRead;
            sp.Read(byReadTempBuf, 0, wCount);

            if (wCount == 0)
            {
                Debug_Print("serialPort1_DataReceived: wCount == 0\n");
                m_Mutex.ReleaseMutex();
                return;
            }

            Debug_Print(string.Format("serialPort1_DataReceived:, count = {0:d}\n", wCount));

            int count = 0;
            switch (m_nStatus)
            {
                case COMMSTATUS.WAIT_06H:
                case COMMSTATUS.WAIT_3206H:
                case COMMSTATUS.WAIT_ERASE:
                    count = 1;
                    break;

                case COMMSTATUS.WAIT_05EDH:
                case COMMSTATUS.WAIT_05E6H:
                case COMMSTATUS.WAIT_05E7H:
                    count = 2;
                    break;

                case COMMSTATUS.WAIT_0604H:
                case COMMSTATUS.START_DOWN:
                    count = 6;
                    break;

                default:
                    count = 1;
                    break;
            }

            if (m_ReadTempBufCount + wCount < m_ReadTempBuf.Length)
            {
                Array.Copy(byReadTempBuf, 0, m_ReadTempBuf, m_ReadTempBufCount, wCount);
                m_ReadTempBufCount += wCount;
                if (m_ReadTempBufCount == count)
                {
                    AnalyzeRec();
                    m_ReadTempBufCount = 0;
                }
            }

            m_Mutex.ReleaseMutex();
        }

        #endregion
    }

}
