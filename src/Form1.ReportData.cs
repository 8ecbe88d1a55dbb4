/*
 * Turns byte replies from a glucose meter into record structs, then builds the per-user chart
 * tables for the reports from the stored readings. AnalyzeRec is a state machine driven by
 * m_nStatus: each reply shape (1, 2 or 6 bytes ending in 0x06) moves the status one step through
 * identification, record-count query and record download. Decoded records fill m_Infos at
 * m_RecordIndex and move the progress display on. The generator methods each delete the current
 * user's rows from one table and rebuild them from dtRawData. Each then clears its viewDirty slot,
 * which IsNeedUpdateView reads to decide whether the current view needs to be rebuilt.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Report1.DataClass;
using System.Threading;
using System.Data.OleDb;
using System.Data;
using System.IO.Ports;
using System.Globalization;

namespace Report1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Chart and grid views. Every value from vmPie upward maps to a viewDirty slot as value
        /// minus 2: vmPie uses slot 0, vmLine slot 2 (set by GenerateDaily), vmHourly 3, vmTestFreq
        /// 4, vmDistribution 5 and vmAvgSum 6.
        /// </summary>
        public enum ViewMode
        {
            non = 0,
            vmGrid = 1,
            vmPie = 2,
            vmAverage = 3,
            vmLine = 4,

            vmHourly = 5,
            vmTestFreq = 6,
            vmDistribution = 7,
            vmAvgSum = 8,
        };

        #region private method

        /// <summary>
        /// Reads the reply held in m_ReadTempBuf and m_ReadTempBufCount and acts only when the byte
        /// count, the final 0x06 byte and the current m_nStatus agree. Any other reply leaves the
        /// state unchanged, so the caller's wait or retry logic decides what follows.
        /// </summary>
        private void AnalyzeRec()
		{
			// Works through local copies of the buffer reference and count, so one whole reply is
			// checked against one count.
			byte[] tTempBuf = m_ReadTempBuf;
			int tTempBufCount = m_ReadTempBufCount;

			//-  ACK
			if ( tTempBufCount == 1 && tTempBuf[0] == 0x06 )
			{
				// Check ACK for 0x06H
				if ( m_nStatus == COMMSTATUS.WAIT_06H )
                {
                    // The OK_ states tell the sending side that its last command was acknowledged
                    // and the next one may go out.
                    m_nStatus = COMMSTATUS.OK_06H;
                    Debug_Print("Read: Current-> WAIT_06H,  Next->OK_06H\n");
                }
				else if ( m_nStatus == COMMSTATUS.WAIT_3206H )
                {
                    m_nStatus = COMMSTATUS.OK_3206H;
                    Debug_Print("Read: Current-> WAIT_3206H,  Next->OK_3206H\n");
                }
				else if ( m_nStatus == COMMSTATUS.WAIT_ERASE)
				{
					// An acknowledged erase resets the error counter and closes the port through
					// EndErase before the user is told.
					m_ErrorCount = 0;
					m_nStatus = COMMSTATUS.NEED_DOWN;
					Debug_Print("Read: Current-> WAIT_ERASE,  Next->NEED_DOWN\n");
					EndErase();

					// Cleared so no download begins after an erase.
					m_bReadyForLoad = false;
					FormMsg msg = new FormMsg("Notice", "Erase record completed.");
					msg.ShowDialog();
				}
			}


            //-- ACK 
			if ( tTempBufCount == 2 && tTempBuf[1] == 0x06 )
			{
				// Check ACK for 0x05EDH, 0x05E6H, 0x05E7H
				if ( m_nStatus == COMMSTATUS.WAIT_05EDH)
				{
                    // The high bit of the first byte picks the path. If it is clear, the record
                    // count is asked for in two more steps (05E6H, then 05E7H). If it is set,
                    // m_RecordThreshold is used as the count and the download starts at once.
                    if ((tTempBuf[0] & 0x80) == 0)
                    {
                        m_nStatus = COMMSTATUS.NEED_05E6H;
                        Debug_Print("Read: Current-> WAIT_05EDH,  Next->NEED_05E6H\n");
                    }
                    else
                    {
                        // On this path the count is not read from the meter, so the label shows
                        // m_RecordThreshold - 1 as the last record.
                        m_maxRecord = m_RecordThreshold;
                        m_RecordIndex = 0;
                        m_nStatus = COMMSTATUS.NEED_DOWN;

                        try
                        {
                            // The handshake is over, so the port is closed here. A close failure
                            // is only logged and does not stop the switch to NEED_DOWN.
                            serialPort1.Close();
                        }
                        catch (Exception e)
                        {
                            Debug_Print(e.Message);
                        }

                       
                        
                        formload.label2_set(m_maxRecord - 1);
                        formload.label3_set(m_RecordIndex);

                        DeviceLogo.Visible = true;
                        DeviceLogo.Image = imageDevices.Images[GetMeterTypePhotoIndex()];
                        DeviceLogo.ToolTipText = "[" + GetMeterTypeName() + "] Connected";

                        m_PreRecIndex = 999;
                        // Bluetooth connections remember the working port and become ready at
                        // once, with a higher error allowance (60). Cable connections allow 6
                        // errors and become ready only when the user confirms the dialog with OK.
                        if (m_bBlueTooth)
                        {
                            m_SuccessComPreTry = nComPort;
                            SavePortNumber();
                            m_bReadyForLoad = true;
                            nMaxErrorCount = 60;
                        }
                        else
                        {
                            nMaxErrorCount = 6;
                            string strMsg = string.Format("Connect with Device OK! Devie_Type=0x{0:x}", m_uchDeviceType);

                            FormMsg msg = new FormMsg("Information", strMsg);

                            if (msg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                m_bReadyForLoad = true;
                            }
                        }
                        Debug_Print("Read: Current-> WAIT_05EDH,  Next->NEED_DOWN\n");
                    }
 				}
				else if ( m_nStatus == COMMSTATUS.WAIT_05E6H)
				{
					// Low byte of the record count. The high byte arrives in the WAIT_05E7H reply
					// and is added there.
					m_maxRecord = tTempBuf[0];
					m_nStatus = COMMSTATUS.NEED_05E7H;
					Debug_Print("Read: Current-> WAIT_05E6H,  Next->NEED_05E7H\n");

					Debug_Print(string.Format("m_maxRecord = {0:d}\n", m_maxRecord));

				}
				else if ( m_nStatus == COMMSTATUS.WAIT_05E7H)
                {
 
                    // Adds the high byte. For example, a low byte of 0x2C (44) and a high byte of
                    // 0x01 give 44 + 256 = 300.
                    m_maxRecord += tTempBuf[0] << 8;

					Debug_Print(string.Format("fially m_maxRecord = {0:d}\n", m_maxRecord));

					// The count is reduced by one before capping, so 300 becomes 299 here.
					m_maxRecord--;
					// Caps the count at m_RecordThreshold (300 or 500, set on the 0604H reply).
					// When the count is not above the cap and m_bReadAllRecord is set, the full
					// threshold is read instead.
					if ( m_maxRecord > m_RecordThreshold )
					{
						m_maxRecord = m_RecordThreshold;
					}
					else if ( m_bReadAllRecord )
					{
						m_maxRecord = m_RecordThreshold;

						FormMsg msg = new FormMsg("Information", "DEBUG MODE: No records in Meter,DONWLOAD ALL EEPROM DATA 300");
						msg.ShowDialog();
					}	
					// The download always starts from slot 0 of m_Infos.
					m_RecordIndex = 0;

					formload.label2_set(m_maxRecord - 1);
					formload.label3_set(m_RecordIndex);


                    DeviceLogo.Visible = true;
                    DeviceLogo.Image = imageDevices.Images[GetMeterTypePhotoIndex()];
                    DeviceLogo.ToolTipText = "[" + GetMeterTypeName() + "] Connected";

					m_PreRecIndex = 999;
					m_nStatus = COMMSTATUS.NEED_DOWN;
					Debug_Print("Read: Current-> WAIT_05E7H,  Next->NEED_DOWN\n");

                    // As on the high-bit path, the port is closed after the count is known. The
                    // ready flag and error allowance follow the same Bluetooth or cable rule.
                    try
                    {
                        serialPort1.Close();
                    }
                    catch (Exception e)
                    {
                        Debug_Print(e.Message);
                    }

                    if (m_bBlueTooth)
                    {
                        m_SuccessComPreTry = nComPort;
                        SavePortNumber();
                        m_bReadyForLoad = true;
                        nMaxErrorCount = 60;
                    }
                    else
                    {
                        nMaxErrorCount = 6;
                        string strMsg = string.Format("Connect with Device OK! Devie_Type=0x{0:x}", m_uchDeviceType);

                        FormMsg msg = new FormMsg("Information", strMsg);

                        if (msg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            m_bReadyForLoad = true;
                        }
                    }
				}
			}


            //- Record
			if ( tTempBufCount == 6 && tTempBuf[5] == 0x06 )
			{
				// 0x0604H
				if ( m_nStatus == COMMSTATUS.WAIT_0604H)
				{
                    // The device type comes from the first byte, or from the third when the first
                    // is zero. Bluetooth links always get 0xFE.
                    if (m_bBlueTooth)
                    {
                        m_uchDeviceType = 0xFE;
                    }
                    else
                    {
                        if (tTempBuf[0] == 0)
                        {
                            m_uchDeviceType = tTempBuf[2];
                        }
                        else
                        {
                            m_uchDeviceType = tTempBuf[0];
                        }
                    }
					
                    m_nStatus = COMMSTATUS.OK_0604H;
					Debug_Print("Read: Current-> WAIT_0604H,  Next->OK_0604H\n");

                    // Sets how many records at most will be read: 500 for Bluetooth or device type
                    // 149, otherwise 300. The 05E7H step and the high-bit path use this cap.
                    if (m_bBlueTooth)
                    {
                        m_RecordThreshold = 500;
                    }
                    else
                    {
                        if (m_uchDeviceType == 149) m_RecordThreshold = 500;
                        else m_RecordThreshold = 300;
                    }
                    Debug_Print(string.Format("m_uchDeviceType = {0:x}\n", m_uchDeviceType));

		        }
				else // Then Record
				{
                    

                    // Any other six-byte reply is one packed record. The year is the low six bits
                    // of byte 0 added to a base, which is 2010 for Bluetooth and 2000 otherwise.
                    if (m_bBlueTooth)
                    {
                         m_Infos[m_RecordIndex].Year = (UInt16)((tTempBuf[0] & 0x3F) +2010);
                    }
                    else
                    {
                         m_Infos[m_RecordIndex].Year = (UInt16)((tTempBuf[0] & 0x3F) + 2000);
                    }
					// Month is the high nibble of byte 1.
					m_Infos[m_RecordIndex].Month = (UInt16)((tTempBuf[1] & 0xF0) >> 4);
					// Day is the low five bits of byte 2.
					m_Infos[m_RecordIndex].Day = (UInt16)( tTempBuf[2] & 0x1F );
					// Hour is the low nibble of byte 1, plus 16 when bit 7 of byte 2 is set. For
					// example, byte 1 = 0x3A and byte 2 = 0x0F give hour 10 and day 15.
					m_Infos[m_RecordIndex].Hour = (UInt16)(((tTempBuf[2] & 0x80 ) >> 3) + (tTempBuf[1] & 0x0F));

					// Minute is the top six bits of byte 4. For example, 0x9D gives 0x9C >> 2 =
					// 39.
					m_Infos[m_RecordIndex].Minute = (UInt16)((tTempBuf[4] & 0xFC ) >> 2);
					m_Infos[m_RecordIndex].Second = 0;
					m_Infos[m_RecordIndex].reserved1 = 0;
                    // The value has ten bits: byte 3, plus the low two bits of byte 4 as bits 8–9.
                    // Byte 3 = 0x78 with byte 4 = 0x9D gives 120 + 256 = 376, and the range is
                    // 0–1023.
                    m_Infos[m_RecordIndex].Value = (UInt16)(tTempBuf[3] + ((tTempBuf[4] & 0x3) << 8));

                    // The meal type is the top two bits of byte 0, giving a value from 0 to 3.
                    m_Infos[m_RecordIndex].MealType = (UInt16)((tTempBuf[0] & 0xC0) >> 6);

                    // An invalid date or time returns before the index moves on, so the next
                    // record overwrites this slot.
                    if (!CheckDateTimeValue())
                    {
                        return;
                    }

					// The label shows the index of the record just stored. The index then moves on
					// to the next free slot.
					formload.label3_set(m_RecordIndex);
					m_RecordIndex++;
					// Percent done, using integer division. With 150 records stored out of 300,
					// both the label and the bar get 50.
					formload.label4_set((m_RecordIndex * 100) / m_maxRecord);
					formload.progressBar1_set((m_RecordIndex * 100) / m_maxRecord);
				}
			}
        }

        /// <summary>
        /// Checks the record at m_RecordIndex field by field and returns false at the first value
        /// out of range. Allowed ranges: year 1900–3000, month 1–12, day 1–31, hour 0–23, minute
        /// and second 0–59. The day is not checked against the month's length.
        /// </summary>
        public Boolean CheckDateTimeValue()
        {
            if (m_Infos[m_RecordIndex].Year < 1900 || m_Infos[m_RecordIndex].Year > 3000)
            {
                return false;
            }
            if (m_Infos[m_RecordIndex].Month < 1 || m_Infos[m_RecordIndex].Month > 12)
            {
                return false;
            }
            if (m_Infos[m_RecordIndex].Day < 1 || m_Infos[m_RecordIndex].Day > 31)
            {
                return false;
            }
            if (m_Infos[m_RecordIndex].Hour < 0 || m_Infos[m_RecordIndex].Hour > 23)
            {
                if (m_Infos[m_RecordIndex].Hour == 24) m_Infos[m_RecordIndex].Hour = 0;
                return false;
            }
            if (m_Infos[m_RecordIndex].Minute < 0 || m_Infos[m_RecordIndex].Minute > 59)
            {
                return false;
            }
            if (m_Infos[m_RecordIndex].Second < 0 || m_Infos[m_RecordIndex].Second > 59)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the serial port if it is closed, otherwise closes and reopens it. Each step waits
        /// 500 ms. Failures are only logged, so callers must check serialPort1.IsOpen themselves.
        /// </summary>
        public void ResetCom()
        {
            try
            {
                if (!serialPort1.IsOpen)
                {
                    serialPort1.Open();
                    // The pause gives the port time to settle before its state is checked.
                    Thread.Sleep(500);
                    if (serialPort1.IsOpen)
                    {
                        return;
                    }

                }
                else
                {
                    serialPort1.Close();
                    Thread.Sleep(500);
                    serialPort1.Open();
                    Thread.Sleep(500);
                    if (serialPort1.IsOpen)
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug_Print(e.Message);
            }
        }

        /// <summary>
        /// Returns 1 when QueryStartDown reports 0 and the background record-buffer worker has been
        /// started. Otherwise it shows the notice, resets the connected meter and returns 0.
        /// </summary>
        public int StartLoad()
        {
            if (QueryStartDown() == 0)
            {
                backWorkRecordBuf.RunWorkerAsync();
                return 1;
            }
            else
            {
                FormMsg msg = new FormMsg("Notice", sMsgContent10);
                msg.ShowDialog();

                ResetConnectedMeter();
                return 0;
            }
        }


        /// <summary>
        /// Sends the stop request through QueryStopDown.
        /// </summary>
        public void CancelLoad()
        {
            if (QueryStopDown() == 1)
            {
            }
        }

        /// <summary>
        /// Puts the state machine back to NEED_DOWN and closes the port if it is open. AnalyzeRec
        /// calls this when an erase is acknowledged.
        /// </summary>
        public void EndErase()
        {
            m_nStatus = COMMSTATUS.NEED_DOWN;

            try
            {
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
            }
            catch (Exception e)
            {
                Debug_Print(e.Message);
            }

            
        }


        #endregion
        #region data generate
        /// <summary>
        /// Maps an hour of the day to one of the seven meal periods, using the Clock boundaries in
        /// ascending order from ClockPrebr to ClockBedti.
        /// </summary>
        private string GetTrack(int nHour)
        {
            // Bedtime wraps past midnight. For example, if ClockPrebr were 6 and ClockBedti 22,
            // hours 23 and 3 would both give sBedTi.
            if (nHour >= ClockBedti || nHour < ClockPrebr)
            {
                return sBedTi;
            }
            else if (nHour >= ClockPrebr && nHour < ClockPostbr)
            {
                return sPrebr;
            }
            else if (nHour >= ClockPostbr && nHour < ClockPrelu)
            {
                return sPostbr;
            }
            else if (nHour >= ClockPrelu && nHour < ClockPostlu)
            {
                return sPrelu;
            }
            else if (nHour >= ClockPostlu && nHour < ClockPredi)
            {
                return sPostlu;
            }
            else if (nHour >= ClockPredi && nHour < ClockPostdi)
            {
                return sPredi;
            }
            else if (nHour >= ClockPostdi && nHour < ClockBedti)
            {
                return sPostdi;
            }
            else
            {
                // Reached only if the boundaries are not in ascending order, leaving an hour that
                // no range covers.
                return "";
            }
        }

    

        /// <summary>
        /// Builds a WHERE fragment for the current user's used readings from dtFrom through dtTo,
        /// with dates written as # literals in the invariant culture.
        /// </summary>
        public string GetFilterString()
        {
            // The upper bound is the day after dtTo and is exclusive, so when dtTo is a midnight
            // date, every reading on dtTo itself is included.
            string strFilter = " uUserid='" + SqlEscape(m_CurrentUserID) + "' and uRealDateTime >= #" + dtFrom.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) +
                "# and uRealDateTime < #" + dtTo.AddDays(1).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and cIsUsed = true";
            return strFilter;
        }


        /// <summary>
        /// Like GetFilterString, but the window is NumOfDays long starting at dtStart. For example,
        /// a start of the 1st with NumOfDays = 7 covers readings before the 8th.
        /// </summary>
        public string GetIntervalFilterString()
        {
            DateTime dtEnd = dtStart.AddDays(NumOfDays);
            string strFilter = " uUserid='" + SqlEscape(m_CurrentUserID) + "' and uRealDateTime >= #" + this.dtStart.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) +
                "# and uRealDateTime < #" + dtEnd.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "# and cIsUsed = true";
            return strFilter;
        }

        /// <summary>
        /// Returns true when the current view's dirty flag is set or its table holds no rows for
        /// the user. The vmLine view is always reported as needing an update. Expects
        /// currentViewMode to be vmPie or higher, because the slot is the mode value minus 2.
        /// </summary>
        public Boolean IsNeedUpdateView()
        {
            Boolean bNeedUpdate = false;
            // For example, vmHourly (5) reads viewDirty[3], which GenerateHourly clears.
            if (viewDirty[(int)currentViewMode-2] == 1)   
            {
                bNeedUpdate = true;
            }
            else
            {
                string strTable = "";

                switch (currentViewMode)
                {
                    case ViewMode.vmPie: strTable = "dtPie"; break;
                    case ViewMode.vmAverage: strTable = "dtAverage"; break;
                    case ViewMode.vmLine:  return true; 
                    case ViewMode.vmHourly: strTable = "dtHourly"; break;
                    case ViewMode.vmTestFreq: strTable = "dtTestFreq"; break;
                    case ViewMode.vmDistribution: strTable = "dtDistribution"; break;
                    case ViewMode.vmAvgSum: strTable = "dtSumAverage"; break;

                }

                dataQuery dq = new dataQuery();

                // A clean flag alone is not enough: an empty table for this user still forces a
                // rebuild.
                string strSQL = "select count(uUserid) from "+ strTable + " where uUserid = '"+ SqlEscape(m_CurrentUserID) + "'";
                int nRecCount = 0;
                string strDBCount = dq.getOneRecord("s1", strSQL);
                // A result that does not parse leaves the count at 0, which counts as needing an
                // update.
                int.TryParse(strDBCount, out nRecCount);

                if (nRecCount <= 0)
                {
                    bNeedUpdate = true;
                }
            }

            return bNeedUpdate;
        }

        /// <summary>
        /// Rebuilds the table for the current view only when IsNeedUpdateView asks for it. Returns
        /// whether a rebuild ran, with the busy interface shown for its duration. For vmLine the
        /// switch does nothing, yet the method still returns true.
        /// </summary>
        private Boolean GenerateCurrentViewData()
        {
            if (!IsNeedUpdateView())
                return false;

            StartBusyInterface();

            switch (currentViewMode)
            {
                case ViewMode.vmPie: GeneratePie(); break;
                case ViewMode.vmAverage: GenerateAvg(); break;
                case ViewMode.vmLine: break;
                case ViewMode.vmHourly: GenerateHourly(); break;
                case ViewMode.vmTestFreq: GenerateTestFreq(); break;
                case ViewMode.vmDistribution: GenerateDistribution(); break;
                case ViewMode.vmAvgSum: GenerateSummary(); break;

            }

            EndBusyInterface();
            return true;
        }

        /// <summary>
        /// Unlike GenerateCurrentViewData, this runs every generator without checking flags, and it
        /// includes GenerateDaily.
        /// </summary>
        private void GenerateAnalyzeData()
        {
            //generate all tables needed for report,

            GeneratePie();
            GenerateAvg();
            GenerateDaily();
            GenerateHourly();
            GenerateTestFreq();
            GenerateDistribution();
            GenerateSummary();
            
        }

        /// <summary>
        /// Rebuilds three summary tables for the current user: dtSumAverage (through GenAvgItem),
        /// dtSumStatistics and dtSumRaw. It clears viewDirty[6] only if the dtSumRaw inserts
        /// succeed.
        /// </summary>
        private void GenerateSummary()
        {
            dataQuery dq1 = new dataQuery();
            string strSQL;

            strSQL = "delete * from dtSumAverage where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            string strFieldValue;
            string strFormat;
            string strInterval;

            int nChartType = 1;
            dq1.updateSQL(strSQL);
            // The unit decides which column is averaged and which interval is passed to
            // GenAvgItem for the per-period average rows.
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                strInterval = "2";
            }
            else
            {
                strFieldValue = "cValue";
                strInterval = "30";
            }

            // Each of the seven periods gets its own color from ColorsOf7Items, in the order used
            // by strTrack below.
            GenAvgItem(dq1, nChartType, strFieldValue, sPrebr, ColorsOf7Items[0], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sPostbr, ColorsOf7Items[1], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sPrelu, ColorsOf7Items[2], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sPostlu, ColorsOf7Items[3], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sPredi, ColorsOf7Items[4], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sPostdi, ColorsOf7Items[5], strInterval);
            GenAvgItem(dq1, nChartType, strFieldValue, sBedTi, ColorsOf7Items[6], strInterval);

            //-- summary statistics

            //-- total number: 
            // max 
            // min 
            // average 
            // standard deviation


           string [] strTrack =  new string[7]{sPrebr,sPostbr,sPrelu,sPostlu,sPredi,sPostdi,sBedTi};
            dataQuery dq2 = new dataQuery();
            strSQL = "";

            // dtSumStatistics gets five rows: Readings, Maximum, Minimum, Average and Standard
            // Dev. Each row has one column per period, in strTrack order.
            strSQL = "delete * from dtSumStatistics where uUserid='" + SqlEscape(m_CurrentUserID) + "'";

            dq2.updateSQL(strSQL);

            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                strFormat = "0.00";
            }
            else
            {
                strFieldValue = "cValue";
                strFormat = "0.0";
            }

            // The arrays stay 0 for a period with no readings, or when an aggregate comes back
            // empty. In both cases double.TryParse yields 0.
            double[] nCount = new double[7];
            double[] nMax = new double[7];
            double[] nMin =new double[7];
            double[] nAvg=new double[7];
            double[] nStdev = new double[7];

            for (int i = 0; i < 7; i++)
            {
                // One aggregate query per period over the NumOfDays window starting at dtStart.
                strSQL = "select count(*),Max(" + strFieldValue + "),Min(" + strFieldValue + "),avg(" + strFieldValue + "),stdev(" + strFieldValue + ")  from dtRawData where " +
                     GetIntervalFilterString() + " and cTrack ='" + strTrack[i] + "'";
                System.Data.DataSet ds = dq2.getDataSet("s1", strSQL);
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        double.TryParse(ds.Tables[0].Rows[0][0].ToString(), out nCount[i]);
                        double.TryParse(ds.Tables[0].Rows[0][1].ToString(), out nMax[i]);
                        double.TryParse(ds.Tables[0].Rows[0][2].ToString(), out nMin[i]);
                        double.TryParse(ds.Tables[0].Rows[0][3].ToString(), out nAvg[i]);
                        double.TryParse(ds.Tables[0].Rows[0][4].ToString(), out nStdev[i]);
                    }
                }
            }

            // Counts are written without decimals. The other statistics use two decimals for
            // mmol/L and one decimal otherwise, always with invariant formatting so the SQL
            // literal uses a dot.
            strSQL = "insert into dtSumStatistics (uUserid, TypeStat, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti, TypeDays)values('" + SqlEscape(m_CurrentUserID) + "', 'Readings', " + nCount[0].ToString("0") + "," + nCount[1].ToString("0") + "," + nCount[2].ToString("0") + "," + nCount[3].ToString("0") + "," + nCount[4].ToString("0") + "," + nCount[5].ToString("0") + "," + nCount[6].ToString("0") + ",'" + NumOfDays.ToString() + "Days Average Summary')";
            dq2.InsertRecord(strSQL);

            strSQL = "insert into dtSumStatistics (uUserid,TypeStat, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti, TypeDays)values('" + SqlEscape(m_CurrentUserID) + "','Maximum', " + nMax[0].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[1].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[2].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[3].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[4].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[5].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMax[6].ToString(strFormat, CultureInfo.InvariantCulture) + ",'"+NumOfDays.ToString()+"Days Average Summary')";
            dq2.InsertRecord(strSQL);

            strSQL = "insert into dtSumStatistics (uUserid, TypeStat, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti, TypeDays)values('" + SqlEscape(m_CurrentUserID) + "','Minimum', " + nMin[0].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[1].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[2].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[3].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[4].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[5].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nMin[6].ToString(strFormat, CultureInfo.InvariantCulture) + ",'" + NumOfDays.ToString() + "Days Average Summary')";
            dq2.InsertRecord(strSQL);

            strSQL = "insert into dtSumStatistics (uUserid,TypeStat, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti, TypeDays)values('" + SqlEscape(m_CurrentUserID) + "','Average', " + nAvg[0].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[1].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[2].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[3].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[4].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[5].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nAvg[6].ToString(strFormat, CultureInfo.InvariantCulture) + ",'" + NumOfDays.ToString() + "Days Average Summary')";
            dq2.InsertRecord(strSQL);

            strSQL = "insert into dtSumStatistics (uUserid,TypeStat, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti, TypeDays)values('" + SqlEscape(m_CurrentUserID) + "','Standard Dev', " + nStdev[0].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[1].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[2].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[3].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[4].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[5].ToString(strFormat, CultureInfo.InvariantCulture) + "," + nStdev[6].ToString(strFormat, CultureInfo.InvariantCulture) + ",'" + NumOfDays.ToString() + "Days Average Summary')";
            dq2.InsertRecord(strSQL);

            
            dataQuery dq3 = new dataQuery();
            strSQL = "";

            // dtSumRaw holds one row per day in the window, with each period's average for that
            // day.
            strSQL = "delete * from dtSumRaw where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            dq3.updateSQL(strSQL);
           
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                strFormat = "0.00";
            }
            else
            {
                strFieldValue = "cValue";
                strFormat = "0.0";
            }

            // One table per period, keyed by each day of the window and preset to 0.0, so days
            // without readings are written as 0. For example, NumOfDays = 3 gives keys for dtStart
            // and the next two days.
            System.Collections.Hashtable[] ht = new System.Collections.Hashtable[7];
            for (int i = 0; i < 7; i++)
            {
                ht[i] = new System.Collections.Hashtable();
                for (int j = 0; j < NumOfDays; j++)
                {
                    ht[i].Add(dtStart.AddDays(j), 0.0);
                }
            }

            for (int i = 0; i < 7;i++ )
            {
                // Averages are grouped by uRealDate. The query's end bound is one day past the
                // seeded keys, and rows whose date is not a key are dropped by the Contains check.
                strSQL = "select uRealDate, (avg("+strFieldValue+"))as AvgValue from dtRawData where " +
                    "uUserid ='" + SqlEscape(m_CurrentUserID) + "' and (uRealDateTime >=#" + dtStart.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + 
                    "# and uRealDateTime <#" + dtStart.AddDays(NumOfDays+1).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + 
                    "#) and cIsUsed =true and cTrack ='" + strTrack[i] + "' group by uRealDate";
                System.Data.DataSet ds = dq3.getDataSet("s1", strSQL);
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int kk = 0; kk < ds.Tables[0].Rows.Count; kk++)
                        {
                            DateTime dt;
                            // Only the date part is kept, so that it can match the keys.
                            DateTime.TryParse(ds.Tables[0].Rows[kk]["uRealDate"].ToString(), out dt);
                            dt = dt.Date;
                            // The grouping is by the reading's day, so each row is that day's
                            // average for the period.
                            if (ht[i].Contains(dt))
                            {
                                Double dd = 0.0;
                                Double.TryParse(ds.Tables[0].Rows[kk]["AvgValue"].ToString(), out dd);
                                ht[i][dt] = dd;
                            }
                        }
                    }
                }
                
                
            }
            
            // The inserts share a single open connection instead of going through dataQuery, and
            // the finally block closes it on every path.
            OleDbConnection myConn = null;
            try
            {
                myConn = new OleDbConnection(dataQuery.source);
                OleDbCommand cmd = new OleDbCommand("", myConn);
                myConn.Open();
                for (int i = 0; i < NumOfDays; i++)
                {
                    // Each row is keyed by the day and also stores its short date string. It then
                    // holds the seven period averages in strTrack order, all formatted with
                    // strFormat.
                    cmd.CommandText = "insert into dtSumRaw (uUserid, uRealDateTime,TypeDate, TypePrebr, TypePostbr, TypePrelu, TypePostlu, TypePredi, TypePostdi,TypeBedti)" 
                        + "values('" + SqlEscape(m_CurrentUserID) + "',#" + dtStart.AddDays(i).ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + "#, '"
                       + dtStart.AddDays(i).ToShortDateString() + "'," + ((Double)ht[0][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[1][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[2][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[3][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[4][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[5][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + "," 
                       + ((Double)ht[6][dtStart.AddDays(i)]).ToString(strFormat, CultureInfo.InvariantCulture) + ")";
                    cmd.ExecuteNonQuery();
                }
                myConn.Close();
            }
            catch (OleDbException)
            {
                // The view stays dirty, so it is made again the next time it is shown.
                return;
            }
            finally
            {
                if (myConn != null) myConn.Close();
            }

            // Reached only when every insert succeeded.
            viewDirty[6] = 0;
        }

        /// <summary>
        /// Sets the axis settings for the summary daily chart, but does not write to any table. The
        /// y range comes from the target limits, and the y step is 1 for mmol/L or 20 otherwise.
        /// </summary>
        public void GenerateSummaryDaily()
        {
            dataQuery dq = new dataQuery();
            
            string strSQL;

            string strFieldValue;
            string strIntervalValue;
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                strIntervalValue = "1";
            }
            else
            {
                strFieldValue = "cValue";
                strIntervalValue = "20";
            }
           

            // Counts the distinct reading days in the NumOfDays window, not in the dtFrom–dtTo
            // range.
            strSQL = "select distinct uRealDate from dtRawData where " + GetIntervalFilterString();

            System.Data.DataSet ds = dq.getDataSet("s1", strSQL);
            int nCount=0;
            if (ds.Tables.Count > 0)
            {
               nCount= ds.Tables[0].Rows.Count;
            }


            // The x-axis label step is one label per 15 days, using integer division. For example,
            // 40 days give 2, and fewer than 15 days give 0.
            nCount = nCount / 15;
            sSumDailyMin = TarPreMin.ToString("0.00", CultureInfo.InvariantCulture);
            sSumDailyMax = TarPostMax.ToString("0.00", CultureInfo.InvariantCulture);
            sSumDailyXinterval = nCount.ToString();
            sSumDailyYinterval = strIntervalValue;
            sSumDailyValueField = strFieldValue;
            sSumDailyUnit = "Glucose(" + Unit + ")";

        }

        /// <summary>
        /// Rebuilds dtDistribution with 12 value buckets for the current user. Buckets are 3 wide
        /// for mmol/L and 50 wide otherwise, so they cover up to 36 or 600. Readings above that
        /// range are not counted.
        /// </summary>
        private void GenerateDistribution()
        {
            dataQuery dq1 = new dataQuery();
            string strSQL = "";

            strSQL = "delete * from dtDistribution where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            dq1.updateSQL(strSQL);
            string strFieldValue;

            int span = 0;
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                span = 3;
            }
            else
            {
                strFieldValue = "cValue";
                span = 50;
            }

            for (int i = 0; i < 12; i++)
            {
                GenDisItem(dq1, strFieldValue, i, span);
            }
            // Slot 5 belongs to vmDistribution.
            viewDirty[5] = 0;

        }

        /// <summary>
        /// Counts the readings in the dtFrom–dtTo range that fall in bucket index and stores one
        /// row for it. The lower bound is exclusive and the upper bound inclusive: (index*step,
        /// (index+1)*step].
        /// </summary>
        private void GenDisItem(dataQuery dq1,string sField, int index, int step)
        {
            
            string strSQL="";
            string strValue = "";

            int nMin;
            int nMax;

            int nLabelMin;
            int nLabelMax;

            if (sField.ToUpper() == "CVALUE")
            {
                // On the cValue path, bucket 0 is labeled from 0 and later buckets from one above
                // the lower bound. With step 50, index 0 is labeled "0-50" and index 2 counts
                // values above 100 up to 150, labeled "101-150".
                if (index == 0)
                {
                    nMin = index * step;
                    nMax = (index + 1) * step;
                    nLabelMin = index * step;
                    nLabelMax = (index + 1) * step;

                }
                else
                {
                    nMin = index * step;
                    nMax = (index + 1) * step;
                    nLabelMin = index * step + 1;
                    nLabelMax =  (index + 1) * step;
                }

                strSQL = "select count(*) from dtRawData where " + GetFilterString() + " and (" + sField + " > " + nMin.ToString() + " and " + sField + " <= " + nMax.ToString() + ")";
            }
            else
            {
                // On the mmol path, every label starts at index*step + 1. With step 3, index 0
                // counts values above 0 up to 3 but is labeled "1-3".
                nMin = index * step ;
                nMax = (index + 1) * step;

                nLabelMin = index * step + 1;
                nLabelMax = (index + 1) * step;

                strSQL = "select count(*) from dtRawData where " + GetFilterString() + " and (" + sField + " > " + nMin.ToString() + " and " + sField + " <= " + nMax.ToString() + ")";
            }
            
            
            strValue = dq1.getOneRecord("s1", strSQL);
            // An empty count result is stored as 0, so the INSERT still has a numeric literal.
            if (strValue == "") strValue = "0";

            // Colors repeat every seven buckets (index % 7), so bucket 7 reuses the first color.
            strSQL = "insert into dtDistribution (uUserid, TypeIndex, TypeName, TypeValue, TypeColor,TypeUnit)" +
                "values('" + SqlEscape(m_CurrentUserID) + "'," + index.ToString() + ",'" + nLabelMin.ToString() + "-" + nLabelMax.ToString() + "', " + strValue + ", '" + ColorsOf7Items[index % 7] + "','Glucose(" + SqlEscape(Unit) + ")')";
            dq1.InsertRecord(strSQL);

        }
        /// <summary>
        /// Rebuilds dtTestFreq with one reading count per meal period. It then stores a shared axis
        /// interval of one tenth of the largest count on every row of the user.
        /// </summary>
        private void GenerateTestFreq()
        {
            dataQuery dq1 = new dataQuery();
            string strSQL = "";

            strSQL = "delete * from dtTestFreq where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            dq1.updateSQL(strSQL);

            GenTestFreq(dq1, sPrebr , ColorsOf7Items[0]);
            GenTestFreq(dq1, sPostbr, ColorsOf7Items[1]);
            GenTestFreq(dq1, sPrelu, ColorsOf7Items[2]);
            GenTestFreq(dq1, sPostlu, ColorsOf7Items[3]);
            GenTestFreq(dq1, sPredi, ColorsOf7Items[4]);
            GenTestFreq(dq1, sPostdi, ColorsOf7Items[5]);
            GenTestFreq(dq1, sBedTi, ColorsOf7Items[6]);

            strSQL = "select Max(TypeValue) from dtTestFreq where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            string strMax = dq1.getOneRecord("s1", strSQL);
            int nMax = 0;
            Int32.TryParse(strMax, out nMax);

            // Integer division: a highest count of 45 gives an interval of 4, and any count below
            // 10 gives 0.
            int nInterval = nMax / 10;

            strSQL = "update dtTestFreq set TypeInterval =" + nInterval.ToString() + " where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            dq1.updateSQL(strSQL);

            // Slot 4 belongs to vmTestFreq.
            viewDirty[4] = 0;

        }

        /// <summary>
        /// Inserts one dtTestFreq row with the number of readings in the dtFrom–dtTo range whose
        /// cTrack matches sX.
        /// </summary>
        private void GenTestFreq(dataQuery dq1, string sX, string sColor )
        {
            string strValue = "";
            string strSQL = "";
            
            strSQL = "select count(*) from dtRawData where " + GetFilterString() + " and cTrack = '" + sX + "'";

            strValue = dq1.getOneRecord("s1", strSQL);

            if (strValue == "")
            {
                strValue = "0";
            }

            // The period name and color go into the SQL as they are, without SqlEscape.
            strSQL = "insert into dtTestFreq (uUserid,TypeName, TypeValue,TypeColor) values('" + SqlEscape(m_CurrentUserID) + "','" + sX + "', " + strValue + ",'" + sColor + "')";
            dq1.InsertRecord(strSQL);
        }

        /// <summary>
        /// Rebuilds dtHourly with 24 rows, one per hour of the day. Each row has the average
        /// reading in the dtFrom–dtTo range for that hour, plus the target limits drawn on the
        /// chart.
        /// </summary>
        private void GenerateHourly()
        {
            dataQuery dq1 = new dataQuery();
            string strSQL = "";
            strSQL = "delete * from dtHourly where uUserid='" + SqlEscape(m_CurrentUserID) + "'";
            dq1.updateSQL(strSQL);

            string strFieldValue;
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
            }
            else
            {
                strFieldValue = "cValue";
            }
            // Hours 0 to 23 inclusive, matched against the hour part of uRealDateTime through
            // datepart('h').
            for (int i = 0; i <= 23;i++ )
            {
                DateTime dt;
                // The date in TypeTime is fixed, and only its hour varies from row to row.
                dt = new System.DateTime(2010, 1, 1, i, 0, 0);
                strSQL = "select avg(" + strFieldValue + ") from dtRawData where " + GetFilterString() + 
                    " and datepart('h',uRealDateTime) = " + i.ToString();
                string strValue = dq1.getOneRecord("s1", strSQL);
                // An hour with no readings is stored as 0.
                if (strValue == "") strValue = "0";
                strSQL = "insert into dtHourly(uUserid,TypeTime, TypeValue,TypeMin,TypeMax,TypeUnit)values('"
                    +SqlEscape(m_CurrentUserID)+"',#" + dt.ToString(sDateTimeFormatString, CultureInfo.InvariantCulture) + 
                    "#," + strValue + "," + 
                    TarPreMin.ToString("0.00", CultureInfo.InvariantCulture)+"," + TarPostMax.ToString("0.00", CultureInfo.InvariantCulture) +
                    ",'Glucose(" + SqlEscape(Unit) + ")')";
                dq1.InsertRecord(strSQL);
            }
            // Slot 3 belongs to vmHourly.
            viewDirty[3] = 0;
        }

        /// <summary>
        /// Sets the axis settings for the daily line chart from the reading days in the dtFrom–dtTo
        /// range, then clears slot 2 (vmLine). No table is written.
        /// </summary>
        public void GenerateDaily()
        {
            dataQuery dq1 = new dataQuery();

            string strSQL;

            string strFieldValue;
            string strIntervalValue;
            if (Unit.ToUpper() == "MMOL/L")
            {
                strFieldValue = "cMmolValue";
                strIntervalValue = "1";
            }
            else
            {
                strFieldValue = "cValue";
                strIntervalValue = "20";
            }


            // Counts distinct reading days, which sets how sparse the x-axis labels are.
            strSQL = "select distinct uRealDate from dtRawData where " + GetFilterString();
            
            System.Data.DataSet ds = dq1.getDataSet("s1", strSQL);
            int nCount = 0;
            if (ds.Tables.Count > 0)
            {
                nCount = ds.Tables[0].Rows.Count;
            }



            // One label per 12 days, using integer division. For example, 30 days give 2, and
            // fewer than 12 days give 0.
            nCount = nCount / 12;
            sDailyMin = TarPreMin.ToString("0.00", CultureInfo.InvariantCulture);
            sDailyMax = TarPostMax.ToString("0.00", CultureInfo.InvariantCulture);
            sDailyXinterval = nCount.ToString();
            sDailyYinterval = strIntervalValue;
            sDailyValueField = strFieldValue;
            sDailyUnit = "Glucose(" + Unit + ")";

            viewDirty[2] = 0;
        }
        #endregion

    }

}
