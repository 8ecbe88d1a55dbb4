/*
 * Runs a download dialog whose single button first starts the load through the main form and then,
 * once StartLoad returns 1, turns into a Close button. The download workers call its public
 * setters to push progress text, the bar value, the cursor and the button state, and each setter
 * passes its change through Form1.OnUiThread with this form. StartCopyData and StopCopyData
 * bracket the storing phase: the first locks the button and the second releases it.
 */
using System;
using System.Windows.Forms;

namespace Report1
{
    /// <summary>
    /// The download dialog. Its setters are called from the download workers too.
    /// </summary>
    public partial class FormLoad : Form
    {
        /// <summary>
        /// The button's caption doubles as its state: button1_Click compares it with sClose to
        /// choose between closing and starting.
        /// </summary>
        private const string sStart = "Start";
        private const string sClose = "Close";

        public Form1 mainForm = null;

        public FormLoad(Form1 mf)
        {
            this.mainForm = mf;
            InitializeComponent();
        }

        private void FormLoad_VisibleChanged(object sender, EventArgs e)
        {
            // Resetting the caption each time the form becomes visible means a reused dialog never
            // opens as a Close button.
            if (Visible)
                button1.Text = sStart;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (button1.Text == sClose)
            {
                Close();
                return;
            }
            // After a successful start the button stays disabled until a worker re-enables it
            // through button1_enable or StopCopyData.
            button1.Enabled = false;
            Cursor = Cursors.WaitCursor;
            // Only a result of 1 keeps the dialog open. Any other result restores the cursor and
            // closes the dialog at once.
            if (mainForm.StartLoad() == 1)
            {
                button1.Text = sClose;
            }
            else
            {
                Cursor = Cursors.Default;
                Close();
            }
        }

        public void lbMeterType_set(string text)
        {
            Form1.OnUiThread(this, delegate { lbMeterType.Text = text; });
        }

        public void label2_set(int nLastIndex)
        {
            Form1.OnUiThread(this, delegate { label2.Text = nLastIndex.ToString(); });
        }

        /// <summary>
        /// The download stopped at readings already stored: only the nNewRecords before them are new.
        /// </summary>
        public void label2_new_set(int nNewRecords)
        {
            // For example, 5 new records show as 4.
            label2_set(nNewRecords - 1);
        }

        public void label3_set(int nIndex)
        {
            Form1.OnUiThread(this, delegate { label3.Text = nIndex.ToString(); });
        }

        public void label4_set(int nPercent)
        {
            Form1.OnUiThread(this, delegate { label4.Text = nPercent.ToString() + "%"; });
        }

        public void maximum_set(int nMaximum)
        {
            Form1.OnUiThread(this, delegate { progressBar1.Maximum = nMaximum; });
        }

        public void progressBar1_set(int nValue)
        {
            // ProgressBar throws when Value exceeds Maximum, so a count of 120 against a Maximum
            // of 100 is shown as 100.
            Form1.OnUiThread(this, delegate { progressBar1.Value = Math.Min(nValue, progressBar1.Maximum); });
        }

        public void button1_enable(bool bEnable)
        {
            Form1.OnUiThread(this, delegate { button1.Enabled = bEnable; });
        }

        public void ButtonTxt_set(string text)
        {
            Form1.OnUiThread(this, delegate { button1.Text = text; });
        }

        public void Cursor_set(Cursor cursor)
        {
            Form1.OnUiThread(this, delegate { Cursor = cursor; });
        }

        /// <summary>
        /// The readings are read; they are being stored.
        /// </summary>
        public void StartCopyData()
        {
            Cursor_set(Cursors.WaitCursor);
            button1_enable(false);
        }

        public void StopCopyData()
        {
            progressBar1_set(progressBar1.Maximum);
            label4_set(100);
            Cursor_set(Cursors.Default);
            // Re-enabling the button lets the user press it, and after a successful StartLoad it
            // reads Close.
            button1_enable(true);
        }
    }
}
