/*
 * Manages users through the user list dialog, whose answers MainWindow takes from a queue in the
 * order the dialogs appear. One test adds two users, makes the second current and deletes the
 * first after confirming. The other opens a view with no user and expects a prompt followed by the
 * user list.
 */
using System.Windows.Forms;
using Xunit;

namespace Report1.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Makes the row with the given name current; with no match the current cell is left
        /// unchanged, and with several matches the last one wins.
        /// </summary>
        private static void SelectUser(Form list, string name)
        {
            DataGridView users = (DataGridView)MainWindow.Control(list, "dgUsers");
            foreach (DataGridViewRow row in users.Rows)
            {
                if ((string)row.Cells["UserName"].Value == name)
                    users.CurrentCell = row.Cells["UserName"];
            }
        }

        [Fact]
        public void AddsTwoUsersChoosesTheSecondAndDeletesTheFirst()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                Assert.Equal("Ann", w.Get<Label>("lbUserName").Text);

                w.Answer<FormUserList>(list =>
                {
                    MainWindow.Control(list, "txtName").Text = "Bob";
                    MainWindow.Click(list, "btnAdd");
                    SelectUser(list, "Bob");
                    MainWindow.Click(list, "btnSelect");
                    MainWindow.Click(list, "btnClose");
                });
                w.Get<Button>("btnUser").PerformClick();
                w.WaitIdle();
                Assert.Equal("Bob", w.Get<Label>("lbUserName").Text);
                // A newly added user shows the default pre-meal target.
                Assert.Equal("70 - 120 mg/dL", w.Get<Label>("lbPreMeal").Text);
                Assert.Equal(1, MainWindow.Query("select * from dtUserInfo where Active = 'Yes'").Rows.Count);

                w.Answer<FormUserList>(list =>
                {
                    SelectUser(list, "Ann");
                    MainWindow.Click(list, "btnDelete");
                    MainWindow.Click(list, "btnClose");
                });
                // Queued after the list's answer because the question appears only while the list
                // is open, from its delete button; MainWindow answers a dialog from the queue only
                // when its type matches the head of the queue.
                w.Answer<FormMsg>(question => MainWindow.Click(question, "button1"));
                w.Get<Button>("btnUser").PerformClick();
                w.WaitIdle();
                Assert.Equal("Bob", (string)MainWindow.Query("select UserName from dtUserInfo").Rows[0][0]);
                Assert.Equal(1, MainWindow.Query("select * from dtUserInfo").Rows.Count);
            }
        }

        [Fact]
        public void ViewWithoutUserOpensTheUserList()
        {
            using (MainWindow w = new MainWindow())
            {
                bool listShown = false;
                w.Answer<FormUserList>(list =>
                {
                    listShown = list is FormUserList;
                    list.Close();
                });
                w.Click("btnViewPie");
                Assert.True(listShown);
                // The prompt has no queued answer, since the head of the queue is a FormUserList,
                // so MainWindow presses Enter on it.
                Assert.Equal(new[] { "Please add new User Infomation at first." }, w.Messages);
            }
        }
    }
}
