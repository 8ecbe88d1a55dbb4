/*
 * Lists the main form's Bluetooth COM ports and starts or stops the main form's port search, which
 * reports back through lbStatus_set and button2_set.
 */
using System;
using System.Windows.Forms;

namespace Report1
{
    /// <summary>
    /// Searches the Bluetooth COM ports for a meter.
    /// </summary>
    public partial class FormBluetooth : Form
    {
        public Form1 mainForm = null;

        public FormBluetooth(Form1 mf)
        {
            this.mainForm = mf;
            InitializeComponent();
        }

        private void FormBluetooth_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            // The list is refilled each time the dialog is shown, so it reflects the main form's
            // current ports.
            cbPorts.Items.Clear();
            cbPorts.Items.Add("All Ports");
            for (int i = 0; i < mainForm.m_nBTTotalCom; i++)
                cbPorts.Items.Add("COM" + mainForm.m_BTComs[i].ToString());
            cbPorts.SelectedIndex = 0;
            lbStatus.Text = "";
            button2.Text = "Cancel";
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The first choice searches all ports.
            mainForm.m_nSpecialCommIndex = cbPorts.SelectedIndex - 1;
            // Index 0 becomes -1, and index k picks the port at k - 1 in m_BTComs. The search
            // restarts from its first port.
            mainForm.m_nBTCurCom = 0;
            mainForm.StartQueryBTComm();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            mainForm.StopQueryBTComm();
            Close();
        }

        public void lbStatus_set(string text)
        {
            // The search's thread can call this, because the text is posted to the dialog's
            // thread.
            Form1.OnUiThread(this, delegate { lbStatus.Text = text; });
        }

        public void button2_set(string text)
        {
            Form1.OnUiThread(this, delegate { button2.Text = text; });
        }
    }
}
