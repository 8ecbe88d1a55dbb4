/*
 * Edits the current user's unit, glucose targets, seven meal-clock hours, date interval, summary
 * start and day count, all read from the main form when the dialog opens. Switching the unit
 * converts the shown targets between mg/dL and mmol/L by a factor of 18. On OK the dialog compares
 * every control with the main form's values. Only if something differs does it write them all in
 * one update of dtUserInfo for the current user and flag the main form to reload its view, and to
 * recalculate as well when a clock hour changed.
 */
using System;
using System.Windows.Forms;
using Report1.DataClass;

namespace Report1
{
    /// <summary>
    /// The current user's unit, targets, meal clocks, date interval and summary days.
    /// </summary>
    public partial class FormOption : Form
    {
        private const string sUnitMg = "mg/dL";
        private const string sUnitMmol = "mmol/L";
        /// <summary>
        /// 1 mmol/L is 18 mg/dL. The targets are stored in the user's unit.
        /// </summary>
        private const decimal MgPerMmol = 18;

        public Form1 mainForm = null;
        /// <summary>
        /// numTargets pairs by index with Targets(), and numClocks with Clocks(), in SetValues and
        /// SameValues, so each pair must keep the same order.
        /// </summary>
        private NumericUpDown[] numTargets;
        private NumericUpDown[] numClocks;

        public FormOption(Form1 mf)
        {
            this.mainForm = mf;
            InitializeComponent();
            numTargets = new NumericUpDown[] { numHypo, numPreMin, numPreMax, numPostMin, numPostMax };
            numClocks = new NumericUpDown[] { numClockPrebr, numClockPostbr, numClockPrelu, numClockPostlu, numClockPredi, numClockPostdi, numClockBedti };

            bool bMmol = mainForm.Unit.ToUpper() == "MMOL/L";
            foreach (NumericUpDown num in numTargets)
                num.DecimalPlaces = bMmol ? 1 : 0;
            cbUnit.Items.AddRange(new object[] { sUnitMg, sUnitMmol });
            // Selecting the index raises SelectedIndexChanged. Because DecimalPlaces already
            // matches the unit, that handler returns without converting anything.
            cbUnit.SelectedIndex = bMmol ? 1 : 0;
            // Each stored value must lie in its control's range, because NumericUpDown throws on
            // an out-of-range Value: targets 0 to 1000, clock hours 0 to 23, days 0 to 365.
            SetValues(numTargets, Targets());
            SetValues(numClocks, Clocks());
            dtpFrom.Value = mainForm.DtFrom_Get().Date;
            dtpTo.Value = mainForm.DtTo_Get().Date;
            dtpStart.Value = mainForm.dtStart;
            numDays.Value = mainForm.NumOfDays;
        }

        private decimal[] Targets()
        {
            return new decimal[] { (decimal)mainForm.TarUnder, (decimal)mainForm.TarPreMin, (decimal)mainForm.TarPreMax, (decimal)mainForm.TarPostMin, (decimal)mainForm.TarPostMax };
        }

        private decimal[] Clocks()
        {
            return new decimal[] { mainForm.ClockPrebr, mainForm.ClockPostbr, mainForm.ClockPrelu, mainForm.ClockPostlu, mainForm.ClockPredi, mainForm.ClockPostdi, mainForm.ClockBedti };
        }

        private static void SetValues(NumericUpDown[] nums, decimal[] values)
        {
            for (int i = 0; i < nums.Length; i++)
                nums[i].Value = values[i];
        }

        private static bool SameValues(NumericUpDown[] nums, decimal[] values)
        {
            for (int i = 0; i < nums.Length; i++)
            {
                if (nums[i].Value != values[i])
                    return false;
            }
            return true;
        }

        private void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The targets shown follow the unit: mg/dL in whole numbers, mmol/L to one decimal.
            bool bMmol = cbUnit.Text == sUnitMmol;
            // The handler returns when the shown decimals already match the chosen unit, so
            // targets are converted only on a real switch.
            if (bMmol == (numHypo.DecimalPlaces == 1))
                return;
            foreach (NumericUpDown num in numTargets)
            {
                num.DecimalPlaces = bMmol ? 1 : 0;
                // For example, 100 mg/dL becomes Math.Round(100 / 18, 1) = 5.6 mmol/L, and 5.6
                // mmol/L switched back becomes Math.Round(100.8) = 101 mg/dL.
                num.Value = bMmol ? Math.Round(num.Value / MgPerMmol, 1) : Math.Round(num.Value * MgPerMmol);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A clock change is checked on its own because only a clock change sets
            // bNeedReCalTrack.
            bool bClockChanged = !SameValues(numClocks, Clocks());
            // The interval dates are compared by day only, so a difference in time of day does not
            // count as a change.
            bool bChanged = bClockChanged || cbUnit.Text != mainForm.Unit || !SameValues(numTargets, Targets())
                || dtpFrom.Value.Date != mainForm.DtFrom_Get().Date || dtpTo.Value.Date != mainForm.DtTo_Get().Date
                || dtpStart.Value.Date != mainForm.dtStart || numDays.Value != mainForm.NumOfDays;

            if (bChanged)
            {
                dataQuery dq = new dataQuery();
                // The ? placeholders are positional, so the arguments must follow the column order
                // of the statement. Targets go in as double, clock hours and days as int, and
                // dates as date-only values.
                dq.updateSQL("update dtUserInfo set Unit = ?, TargetUnder = ?, TargetPremealMin = ?, TargetPremealMax = ?, "
                    + "TargetPostmealMin = ?, TargetPostmealMax = ?, ClockPrebr = ?, ClockPostbr = ?, ClockPrelu = ?, "
                    + "ClockPostlu = ?, ClockPredi = ?, ClockPostdi = ?, ClockBedti = ?, DateIntervalFrom = ?, "
                    + "DateIntervalTo = ?, StartDate = ?, NumberofDays = ? where UserID = ?",
                    cbUnit.Text, (double)numHypo.Value, (double)numPreMin.Value, (double)numPreMax.Value,
                    (double)numPostMin.Value, (double)numPostMax.Value, (int)numClockPrebr.Value, (int)numClockPostbr.Value,
                    (int)numClockPrelu.Value, (int)numClockPostlu.Value, (int)numClockPredi.Value, (int)numClockPostdi.Value,
                    (int)numClockBedti.Value, dtpFrom.Value.Date, dtpTo.Value.Date, dtpStart.Value.Date, (int)numDays.Value,
                    mainForm.m_CurrentUserID);
                // Both flags are set only inside this branch, so with no change they keep whatever
                // values they had.
                mainForm.bNeedReCalTrack = bClockChanged;
                mainForm.bNeedReloadView = true;
            }
            // Close runs on both paths, so pressing OK with nothing changed acts like Cancel.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
