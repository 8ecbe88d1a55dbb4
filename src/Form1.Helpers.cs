/*
 * Helper members of the main window. They load the branding texts and the active user's targets,
 * meal clocks and date range into fields. They keep the per-view dirty flags in step with
 * dtUserInfo.DirtyValue, map meter type numbers to names and images, and rebuild the pie and
 * average tables that the reports read. Every database step here goes through dataQuery, and each
 * updateSQL or InsertRecord call commits on its own. LoadCurrentUserInfo has to run before the
 * report builders, because they read Unit, the targets and m_CurrentUserID from the fields it
 * sets.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Report1.DataClass;
using USBUtils;

namespace Report1
{
    public partial class Form1 : Form
    {
        public enum MessageBtn { MsgBtn_Ok, MsgBtn_OkCancel, MsgBtn_YesNo }
        public enum MessageIcon { MsgIcon_Information, MsgIcon_Question, MsgIcon_Error }

        /// <summary>
        /// Runs action on the thread that owns control: at once when called there, else posted to
        /// it. The background workers update the windows through this.
        /// </summary>
        internal static void OnUiThread(Control control, MethodInvoker action)
        {
            // BeginInvoke returns at once without waiting, so a posted action runs later and reads
            // the values its delegate captured at that time. A call made on the owning thread
            // finishes before OnUiThread returns.
            if (control.InvokeRequired)
                control.BeginInvoke(action);
            else
                action();
        }

        #region Main window

        private void LoadOemInfo()
        {
            // Keys missing from res\vercontent.ini, or the whole file, give the program's own texts.
            m_Oem_AppTitle = GetOemText("AppTitle", sWindowTitle);
            m_Oem_AboutTitle = GetOemText("AboutTitle", sWindowTitle);
            m_Oem_Copyright = GetOemText("Copyright", label10.Text);
            if (File.Exists(m_Oem_ImagePath))
                m_Oem_ImageLogo = Image.FromStream(File.OpenRead(m_Oem_ImagePath));
            else
                m_Oem_ImageLogo = Report1.Properties.Resources.Main;

            this.Text = m_Oem_AppTitle;
            label10.Text = m_Oem_Copyright;
        }

        private string GetOemText(string key, string defaultText)
        {
            // The Win32 GetPrivateProfileString reads key from the OEM section into this buffer. A
            // value longer than 256 characters comes back cut short, and a missing key or file
            // yields defaultText.
            StringBuilder sb = new StringBuilder(256);
            GetPrivateProfileString("OEM", key, defaultText, sb, sb.Capacity, m_Oem_FilePath);
            return sb.ToString();
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            FormMsg fmsg = new FormMsg("About", m_Oem_AboutTitle + "\r\nVersion " + Application.ProductVersion
                + "\r\nMeter SDK " + m_dllVersion + "\r\n" + m_Oem_Copyright);
            fmsg.picIcon.Image = m_Oem_ImageLogo;
            fmsg.ShowDialog();
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            // The designer's left margin of 293 px puts the meter logo at the right end of the
            // toolbar in the 788 px wide window; it grows and shrinks with the window.
            DeviceLogo.Margin = new Padding(Math.Max(0, 293 + ClientSize.Width - 788), 1, 0, 2);
            // Example: at 900 px wide the margin is 293 + 112 = 405 px; below 495 px it stays 0.
            // PerformLayout applies the new margin at once.
            toolStrip1.PerformLayout();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while either background worker is busy, and the early return also
            // skips saving the dirty flags.
            if (backWorkInsertData.IsBusy || backgroundWorker1.IsBusy)
            {
                e.Cancel = true;
                FormMsg fmsg = new FormMsg("Notice", sMsgContent3);
                fmsg.ShowDialog();
                return;
            }
            // Report tables that are still valid are reused at the next start.
            if (m_CurrentUserID != "")
                SaveDirtyValue();
        }

        /// <summary>
        /// Read access to the active user's date interval, as LoadCurrentUserInfo loaded it.
        /// </summary>
        public DateTime DtFrom_Get()
        {
            return dtFrom;
        }

        public DateTime DtTo_Get()
        {
            return dtTo;
        }

        #endregion

        #region Current user

        /// <summary>
        /// Loads the user whose Active column is 'Yes'; if several rows match, the first one
        /// returned wins. A database error gives a DataSet with no tables and is handled like no
        /// user: every label shows the placeholder and m_CurrentUserID becomes empty, which
        /// Form1_FormClosing checks before saving.
        /// </summary>
        private void LoadCurrentUserInfo()
        {
            dsUserInfo = dq.getDataSet("s1", "select * from dtUserInfo where Active = ?", "Yes");
            Label[] userLabels = { lbUserName, lbID, lbDateInterval, lbStartDate, lbNumberOfDays, lbHypo, lbPreMeal, lbPostMeal };
            if (dsUserInfo.Tables.Count == 0 || dsUserInfo.Tables[0].Rows.Count == 0)
            {
                m_CurrentUserID = "";
                foreach (Label lb in userLabels)
                    lb.Text = sNoUserDefaultText;
                picUser.Image = null;
                return;
            }

            DataRow row = dsUserInfo.Tables[0].Rows[0];
            m_CurrentUserID = row["UserID"].ToString();
            Unit = row["Unit"].ToString();
            // Convert throws on a null column, so each of these fields must hold a value for the
            // active user.
            TarUnder = Convert.ToDouble(row["TargetUnder"]);
            TarPreMin = Convert.ToDouble(row["TargetPremealMin"]);
            TarPreMax = Convert.ToDouble(row["TargetPremealMax"]);
            TarPostMin = Convert.ToDouble(row["TargetPostmealMin"]);
            TarPostMax = Convert.ToDouble(row["TargetPostmealMax"]);
            ClockPrebr = Convert.ToInt32(row["ClockPrebr"]);
            ClockPostbr = Convert.ToInt32(row["ClockPostbr"]);
            ClockPrelu = Convert.ToInt32(row["ClockPrelu"]);
            ClockPostlu = Convert.ToInt32(row["ClockPostlu"]);
            ClockPredi = Convert.ToInt32(row["ClockPredi"]);
            ClockPostdi = Convert.ToInt32(row["ClockPostdi"]);
            ClockBedti = Convert.ToInt32(row["ClockBedti"]);
            dtFrom = Convert.ToDateTime(row["DateIntervalFrom"]);
            dtTo = Convert.ToDateTime(row["DateIntervalTo"]);
            // StartDate is cut to midnight, while the interval bounds keep their time of day.
            dtStart = Convert.ToDateTime(row["StartDate"]).Date;
            NumOfDays = Convert.ToInt32(row["NumberofDays"]);

            lbUserName.Text = row["UserName"].ToString();
            lbID.Text = m_CurrentUserID;
            lbDateInterval.Text = dtFrom.ToShortDateString() + "     --------     " + dtTo.ToShortDateString();
            lbStartDate.Text = dtStart.ToShortDateString();
            lbNumberOfDays.Text = NumOfDays.ToString();
            lbHypo.Text = TarUnder.ToString() + " " + Unit;
            lbPreMeal.Text = TarPreMin.ToString() + " - " + TarPreMax.ToString() + " " + Unit;
            lbPostMeal.Text = TarPostMin.ToString() + " - " + TarPostMax.ToString() + " " + Unit;
            picUser.Image = imageUsers.Images[0];
        }

        /// <summary>
        /// dtUserInfo.DirtyValue holds viewDirty as bits: bit i is viewDirty[i].
        /// </summary>
        private void LoadDirtyValue()
        {
            int nDirty;
            // A DirtyValue that is null, not a number or not found reads as 127, with bits 0 to 6
            // set, which marks the first seven slots dirty. Example: 5 is binary 101, giving
            // viewDirty[0] = 1, [1] = 0, [2] = 1 and 0 for the rest.
            if (!int.TryParse(dq.getOneRecord("s1", "select DirtyValue from dtUserInfo where UserID = ?", m_CurrentUserID), out nDirty))
                nDirty = 127;
            for (int i = 0; i < viewDirty.Length; i++)
                viewDirty[i] = (nDirty >> i) & 1;
        }

        /// <summary>
        /// Packs the flags back into one integer, the inverse of LoadDirtyValue. Each slot must
        /// hold 0 or 1, because any other value would reach the neighbouring bits.
        /// </summary>
        private void SaveDirtyValue()
        {
            int nDirty = 0;
            for (int i = 0; i < viewDirty.Length; i++)
                nDirty |= viewDirty[i] << i;
            dq.updateSQL("update dtUserInfo set DirtyValue = ? where UserID = ?", nDirty, m_CurrentUserID);
        }

        /// <summary>
        /// Marks every view stale and stores that at once, so the flags survive a restart.
        /// </summary>
        private void DirtyAllView()
        {
            for (int i = 0; i < viewDirty.Length; i++)
                viewDirty[i] = 1;
            SaveDirtyValue();
        }

        /// <summary>
        /// After the meal clocks change, every reading of the current user gets the track of its
        /// hour again.
        /// </summary>
        private void ReCalTrack()
        {
            // Runs one update per hour from 0 to 23, matched on the hour that datepart('h', ...)
            // returns. Each update is its own transaction, so an hour that fails leaves the others
            // updated.
            for (int nHour = 0; nHour < 24; nHour++)
            {
                dq.updateSQL("update dtRawData set cTrack = ? where uUserid = ? and datepart('h', uRealDateTime) = ?",
                    GetTrack(nHour), m_CurrentUserID, nHour);
            }
            // The tracks feed every report, so all views are marked stale.
            DirtyAllView();
        }

        private void dg1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A ticked box reaches the cell value, and so dg1_CellValueChanged, once it is committed.
            if (e.RowIndex >= 0 && dg1.Columns[e.ColumnIndex].Name == "cIsUsed")
                dg1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dg1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            string sColumn = dg1.Columns[e.ColumnIndex].Name;
            // Header rows are ignored, and only the cIsUsed and cOther columns are written back.
            // The column name is spliced into the SQL, so it is limited to these two names.
            if (sColumn != "cIsUsed" && sColumn != "cOther")
                return;
            DataGridViewRow row = dg1.Rows[e.RowIndex];
            // The row is found by its uId cell, and the new cell value is bound as the parameter.
            dq.updateSQL("update dtRawData set " + sColumn + " = ? where uId = ?", row.Cells[sColumn].Value, row.Cells["uId"].Value);
            DirtyAllView();
        }

        #endregion

        #region Meter

        /// <summary>
        /// The version 1 meters are known by device type number, in the order of imageDevices
        /// (image 0 is the unknown meter); the version 2 meters by model text, in the order of
        /// imageDeviceV2.
        /// </summary>
        private void InitialTableProducts()
        {
            TableProducts = new Hashtable();
            // Type number i maps to image i, skipping image 0. The keys are boxed ints, so a
            // lookup must pass an int, as the casts of m_uchDeviceType do; a boxed byte would not
            // match.
            for (int i = 1; i < imageDevices.Images.Count; i++)
                TableProducts.Add(i, new ProductInfo(Path.GetFileNameWithoutExtension(imageDevices.Images.Keys[i]), i));

            // Version 2 models get photo indexes 1 to 4 in this order.
            string[] modelsV2 = { "AC500", "AC800", "GM100", "GM200" };
            TableProductV2 = new Hashtable();
            for (int i = 0; i < modelsV2.Length; i++)
                TableProductV2.Add(modelsV2[i], new ProductInfo(modelsV2[i], i + 1));
        }

        private string GetMeterTypeName()
        {
            // A Hashtable returns null for an absent key, so an unlisted type number gives
            // "Unknown" here and photo 0, the unknown meter, below.
            ProductInfo info = (ProductInfo)TableProducts[(int)m_uchDeviceType];
            return info == null ? "Unknown" : info.ProductName;
        }

        private int GetMeterTypePhotoIndex()
        {
            ProductInfo info = (ProductInfo)TableProducts[(int)m_uchDeviceType];
            return info == null ? 0 : info.ProductPhotoIndex;
        }

        /// <summary>
        /// After a download or a failed start the meter must be connected again.
        /// </summary>
        private void ResetConnectedMeter()
        {
            m_bReadyForLoad = false;
            DeviceLogo.Visible = false;
            DeviceLogo.ToolTipText = "No Meter Connected";
        }

        private void SavePortNumber()
        {
            dq.updateSQL("update dtUserInfo set PortNumber = ? where UserID = ?", m_SuccessComPreTry, m_CurrentUserID);
        }

        private void backWorkerInsertDataUSB_DoWork(object sender, DoWorkEventArgs e)
        {
            // The USB worker reuses backWorkInsertData's handlers, so both workers run the same
            // code.
            backWorkInsertData_DoWork(sender, e);
        }

        private void backWorkerInsertDataUSB_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            backWorkInsertData_RunWorkerCompleted(sender, e);
        }

        #endregion

        #region Reports

        private void GeneratePie()
        {
            string[] sTracks = { sPrebr, sPostbr, sPrelu, sPostlu, sPredi, sPostdi, sBedTi, "Total" };
            string[] sNames = { "Below", "Within", "Above" };
            string[] sColors = { "Gold", "LawnGreen", "OrangeRed" };
            string strFieldValue = Unit.ToUpper() == "MMOL/L" ? "cMmolValue" : "cValue";

            // nCount[track, 0 below / 1 within / 2 above target]; the last track is the total.
            int[,] nCount = new int[8, 3];
            DataSet ds = dq.getDataSet("s1", "select cTrack, " + strFieldValue + " from dtRawData where " + GetFilterString());
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // IndexOf searches only the first seven names, so rows whose track is "Total"
                    // or none of the seven periods are skipped.
                    int i = Array.IndexOf(sTracks, row[0].ToString(), 0, 7);
                    if (i < 0)
                        continue;
                    // The pre-meal periods are PreBr, PreLu and PreDi; the others use the post-meal target.
                    bool bPre = i == 0 || i == 2 || i == 4;
                    double dValue = Convert.ToDouble(row[1]);
                    // Values equal to a bound count as within. Example: with a pre-meal target of
                    // 80 to 130, 79 gives 0 (below), 80 and 130 give 1 (within), and 131 gives 2
                    // (above).
                    int k = dValue < (bPre ? TarPreMin : TarPostMin) ? 0 : (dValue > (bPre ? TarPreMax : TarPostMax) ? 2 : 1);
                    // Each reading counts once in its own track and once in the total row.
                    nCount[i, k]++;
                    nCount[7, k]++;
                }
            }
            BelowTotal = nCount[7, 0];
            WithinTotal = nCount[7, 1];
            AboveTotal = nCount[7, 2];

            // The user's old pie rows are deleted, then 24 rows are written, 8 tracks by 3 bands.
            // Each insert is its own transaction, so one that fails leaves only that row out.
            dq.updateSQL("delete from dtPie where uUserid = ?", m_CurrentUserID);
            for (int i = 0; i < 8; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    dq.InsertRecord("insert into dtPie (uUserid, Type, TypeName, TypeValue, TypeColor) values (?, ?, ?, ?, ?)",
                        m_CurrentUserID, sTracks[i], sNames[k], nCount[i, k], sColors[k]);
                }
            }
            // viewDirty slot 0 belongs to vmPie (2 - 2).
            viewDirty[0] = 0;
        }

        private void GenerateAvg()
        {
            // This is a separate dataQuery, but source is static, so it reaches the same database
            // as dq.
            dataQuery dq1 = new dataQuery();
            dq1.updateSQL("delete from dtAverage where uUserid = ?", m_CurrentUserID);

            string strFieldValue;
            string strInterval;
            // TypeInterval is 2 for mmol/L and 30 otherwise, and it is stored as an integer with
            // each row.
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

            string[] sTracks = { sPrebr, sPostbr, sPrelu, sPostlu, sPredi, sPostdi, sBedTi };
            for (int i = 0; i < 7; i++)
                GenAvgItem(dq1, 0, strFieldValue, sTracks[i], ColorsOf7Items[i], strInterval);

            // One row per day of the week, named as cWD holds it.
            for (int i = 0; i < 7; i++)
            {
                // DayOfWeek runs from 0 for Sunday to 6 for Saturday, so cWD is matched against
                // the English day names, and weekday i takes colour i.
                InsertAvgRow(dq1, "dtAverage", "WeekAvg", GetFilterString() + " and cWD = ?", ((DayOfWeek)i).ToString(),
                    strFieldValue, ColorsOf7Items[i], strInterval);
            }
            // viewDirty slot 1 belongs to vmAverage (3 - 2).
            viewDirty[1] = 0;
        }

        /// <summary>
        /// One period's average of field over the readings in use: nChartType 0 writes the average
        /// view's dtAverage over the date interval, 1 the summary's dtSumAverage over its days.
        /// </summary>
        private void GenAvgItem(dataQuery dq1, int nChartType, string sField, string sTrack, string sColor, string sInterval)
        {
            if (nChartType == 0)
                InsertAvgRow(dq1, "dtAverage", "Avg", GetFilterString() + " and cTrack = ?", sTrack, sField, sColor, sInterval);
            else
                InsertAvgRow(dq1, "dtSumAverage", "Avg", GetIntervalFilterString() + " and cTrack = ?", sTrack, sField, sColor, sInterval);
        }

        /// <summary>
        /// Writes the average of sField over the readings that sWhere, with sName for its ?,
        /// selects; 0 when there are none.
        /// </summary>
        private void InsertAvgRow(dataQuery dq1, string sTable, string sType, string sWhere, string sName, string sField, string sColor, string sInterval)
        {
            double dAvg;
            // getOneRecord formats with the invariant culture, so parsing with it too reads "5.5"
            // as 5.5 even where the comma is the decimal mark. An avg over no rows is null, which
            // comes back as "" and fails the parse, leaving dAvg at 0.
            double.TryParse(dq1.getOneRecord("s1", "select avg(" + sField + ") from dtRawData where " + sWhere, sName), NumberStyles.Float, CultureInfo.InvariantCulture, out dAvg);
            // int.Parse needs sInterval to be an integer string, as GenerateAvg's "2" and "30"
            // are. TypeUnit is Unit wrapped in "Glucose(...)".
            dq1.InsertRecord("insert into " + sTable + " (uUserid, Type, TypeName, TypeValue, TypeColor, TypeInterval, TypeUnit) values (?, ?, ?, ?, ?, ?, ?)",
                m_CurrentUserID, sType, sName, dAvg, sColor, int.Parse(sInterval), "Glucose(" + Unit + ")");
        }

        private void UncheckAllViewBtn()
        {
            foreach (ToolStripButton btn in new ToolStripButton[] { btnViewGrid, btnViewPie, btnViewAvg, btnViewDayLine,
                btnViewHourly, btnViewTestFreq, btnViewDistribution, btnViewSummary })
            {
                btn.CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Turns the view and print buttons and their menu items off while a worker runs,
        /// and on again after it.
        /// </summary>
        private void EnDnAllReportBtn(bool bEnable)
        {
            // Workers call this method, so the changes are posted through OnUiThread.
            OnUiThread(this, delegate
            {
                foreach (ToolStripItem item in new ToolStripItem[] { btnViewGrid, btnViewPie, btnViewAvg, btnViewDayLine,
                    btnViewHourly, btnViewTestFreq, btnViewDistribution, btnViewSummary, btnPrint, menuViewGrid, menuViewPie,
                    menuViewAvg, menuLine, menuHourly, menuTestFreq, menuDistribution, menuAvgSummary, menuPrintPrev })
                {
                    item.Enabled = bEnable;
                }
            });
        }

        private void StartBusyInterface()
        {
            OnUiThread(this, delegate
            {
                Cursor = Cursors.WaitCursor;
                // The title saved here is restored by EndBusyInterface, so the two calls must be
                // paired. A second start before an end would save the busy text and later restore
                // that text.
                sBackupOfTitle = Text;
                Text = sMsgContent4;
            });
        }

        private void EndBusyInterface()
        {
            OnUiThread(this, delegate
            {
                Cursor = Cursors.Default;
                Text = sBackupOfTitle;
            });
        }

        private void reportViewer1_RenderingBegin(object sender, CancelEventArgs e)
        {
            // IsReportviewerBusy stays true from the report viewer's rendering begin event until
            // its rendering complete event.
            IsReportviewerBusy = true;
        }

        private void reportViewer1_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            IsReportviewerBusy = false;
        }

        #endregion
    }
}
