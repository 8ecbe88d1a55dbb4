using System;
using System.Data;
using System.Windows.Forms;
using Report1.DataClass;

namespace Report1
{
    /// <summary>
    /// The users: add, edit, delete, and choose the current one.
    /// </summary>
    public partial class FormUserList : Form
    {
        private const string sActiveYes = "Yes";
        private const string sActiveNo = "No";

        public Form1 mainForm = null;
        private dataQuery dq = new dataQuery();
        private Random prng = new Random();

        public FormUserList(Form1 mf)
        {
            this.mainForm = mf;
            InitializeComponent();
            cbSex.Items.AddRange(new object[] { "Male", "Female" });
            LoadUsers();
        }

        private void LoadUsers()
        {
            DataSet ds = dq.getDataSet("dtUserInfo", "select UserID, UserName, UserSex, UserAge, UserAddress, UserTelephone, Active from dtUserInfo order by UserID");
            dgUsers.DataSource = ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        private string SelectedUserID()
        {
            return dgUsers.CurrentRow == null ? "" : dgUsers.CurrentRow.Cells["UserID"].Value.ToString();
        }

        private void dgUsers_SelectionChanged(object sender, EventArgs e)
        {
            if (dgUsers.CurrentRow == null)
                return;
            DataGridViewCellCollection cells = dgUsers.CurrentRow.Cells;
            txtName.Text = cells["UserName"].Value.ToString();
            cbSex.Text = cells["UserSex"].Value.ToString();
            txtAge.Text = cells["UserAge"].Value.ToString();
            txtAddress.Text = cells["UserAddress"].Value.ToString();
            txtTelephone.Text = cells["UserTelephone"].Value.ToString();
        }

        private int AgeValue()
        {
            int nAge;
            int.TryParse(txtAge.Text, out nAge);
            return nAge;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The ID is yyMMddHH of now and four random digits, as the test data generator makes it.
            string sPrefix = DateTime.Now.ToString("yyMMddHH");
            string sNewId;
            do
            {
                sNewId = sPrefix + prng.Next(9999).ToString("0000");
            } while (mainForm.IsDuplicateUserID(sNewId));

            // The first user becomes the current one.
            string sActive = dq.getOneRecord("s1", "select count(UserID) from dtUserInfo") == "0" ? sActiveYes : sActiveNo;
            DateTime dtToday = DateTime.Today;
            dq.InsertRecord("insert into dtUserInfo (UserID, UserName, UserSex, UserAge, UserAddress, UserTelephone, "
                + "DateIntervalFrom, DateIntervalTo, StartDate, NumberofDays, Unit, TargetUnder, TargetPremealMin, "
                + "TargetPremealMax, TargetPostmealMin, TargetPostmealMax, ClockPrebr, ClockPostbr, ClockPrelu, ClockPostlu, "
                + "ClockPredi, ClockPostdi, ClockBedti, Active, DirtyValue, PortNumber) "
                + "values (?, ?, ?, ?, ?, ?, ?, ?, ?, 14, 'mg/dL', 70, 70, 120, 120, 180, 5, 8, 11, 14, 17, 20, 21, ?, 127, 0)",
                sNewId, txtName.Text, cbSex.Text, AgeValue(), txtAddress.Text, txtTelephone.Text, dtToday, dtToday, dtToday, sActive);
            if (sActive == sActiveYes)
                mainForm.bNeedReloadView = true;
            LoadUsers();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            string sUserID = SelectedUserID();
            if (sUserID == "")
                return;
            dq.updateSQL("update dtUserInfo set UserName = ?, UserSex = ?, UserAge = ?, UserAddress = ?, UserTelephone = ? where UserID = ?",
                txtName.Text, cbSex.Text, AgeValue(), txtAddress.Text, txtTelephone.Text, sUserID);
            if (sUserID == mainForm.m_CurrentUserID)
                mainForm.bNeedReloadView = true;
            LoadUsers();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            string sUserID = SelectedUserID();
            if (sUserID == "")
                return;
            FormMsg fmsg = new FormMsg("Question", "Delete the user " + txtName.Text + " and all his readings?",
                Form1.MessageBtn.MsgBtn_YesNo, Form1.MessageIcon.MsgIcon_Question, 2);
            if (fmsg.ShowDialog() != DialogResult.Yes)
                return;

            dq.updateSQL("delete from dtUserInfo where UserID = ?", sUserID);
            foreach (string sTable in new string[] { "dtRawData", "dtPie", "dtAverage", "dtSumAverage", "dtHourly", "dtTestFreq", "dtDistribution", "dtSumStatistics", "dtSumRaw" })
                dq.updateSQL("delete from " + sTable + " where uUserid = ?", sUserID);
            if (sUserID == mainForm.m_CurrentUserID)
                mainForm.bNeedReloadView = true;
            LoadUsers();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            string sUserID = SelectedUserID();
            if (sUserID == "")
                return;
            dq.updateSQL("update dtUserInfo set Active = ?", sActiveNo);
            dq.updateSQL("update dtUserInfo set Active = ? where UserID = ?", sActiveYes, sUserID);
            if (sUserID != mainForm.m_CurrentUserID)
                mainForm.bNeedReloadView = true;
            LoadUsers();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
