using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Report1;
using Report1.DataClass;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Report1.Tests
{
    /// <summary>
    /// Starts the program's main window on a new empty database and works it as a user does:
    /// clicks its buttons and answers its dialogs.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        public static readonly string Folder = Application.StartupPath;
        public readonly Form1 Form;
        /// <summary>
        /// The text of every FormMsg shown, in order.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        private readonly Queue<KeyValuePair<Type, Action<Form>>> answers = new Queue<KeyValuePair<Type, Action<Form>>>();
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public MainWindow()
        {
            // Finnish writes decimals with a comma and times with a dot, unlike the program's SQL.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
            File.Delete(Path.Combine(Folder, "report1.mdb"));
            Environment.SetEnvironmentVariable("METERUSB_MEMORY", null);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            timer.Interval = 50;
            timer.Tick += delegate { AnswerDialog(); };
            timer.Start();
            Form = new Form1();
            Form.Show();
            WaitIdle();
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        public object Call(string method, params object[] args)
        {
            return typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args);
        }

        /// <summary>
        /// Clicks a toolbar button or menu item of the main window and waits for its work.
        /// </summary>
        public void Click(string item)
        {
            Get<ToolStripItem>(item).PerformClick();
            WaitIdle();
        }

        /// <summary>
        /// The next dialog of type T is given to answer. Messages that no answer waits for are
        /// answered with Enter; other dialogs are closed.
        /// </summary>
        public void Answer<T>(Action<T> answer) where T : Form
        {
            answers.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => answer((T)f)));
        }

        public void WaitIdle()
        {
            string[] workers = { "backgroundWorker1", "backWorkInsertData", "backWorkRecordBuf" };
            DateTime deadline = DateTime.Now.AddSeconds(30);
            int idleRounds = 0;
            while (idleRounds < 5)
            {
                Application.DoEvents();
                Thread.Sleep(20);
                bool busy = Array.Exists(workers, w => Get<BackgroundWorker>(w).IsBusy);
                idleRounds = busy ? 0 : idleRounds + 1;
                Assert.True(DateTime.Now < deadline, "the program's workers did not finish");
            }
        }

        private void AnswerDialog()
        {
            Form top = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
            seen.RemoveWhere(f => !f.Visible);
            if (top == null || top == Form || !top.Visible || !seen.Add(top))
                return;
            if (top is FormMsg)
                Messages.Add(Control(top, "lbText").Text);
            Action<Form> answer = f => f.Close();
            if (answers.Count > 0 && answers.Peek().Key == top.GetType())
                answer = answers.Dequeue().Value;
            else if (top is FormMsg)
                answer = f => typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { Keys.Enter });
            // Answered from the message loop, not inside the timer's tick, so that the timer goes
            // on ticking for the dialogs that the answer itself opens.
            top.BeginInvoke(answer, top);
        }

        /// <summary>
        /// Adds a user through the user list; the first user becomes the current one.
        /// </summary>
        public void AddUser(string name)
        {
            Answer<FormUserList>(f =>
            {
                Control(f, "txtName").Text = name;
                Click(f, "btnAdd");
                Click(f, "btnClose");
            });
            Get<Button>("btnUser").PerformClick();
            WaitIdle();
        }

        /// <summary>
        /// Gives the meter stand-in a memory of "meter version type model" and the readings
        /// "yyyy-MM-dd HH:mm mg/dL meal", newest first; null takes the meter away.
        /// </summary>
        public static void Meter(string meterLine, params string[] readings)
        {
            string path = Path.Combine(Folder, "meter.txt");
            File.WriteAllText(path, meterLine + "\n" + string.Join("\n", readings) + "\n");
            Environment.SetEnvironmentVariable("METERUSB_MEMORY", meterLine == null ? null : path);
        }

        /// <summary>
        /// Connects the meter and loads its readings through the download dialog.
        /// </summary>
        public void Download()
        {
            Click("btnConnect");
            Answer<FormLoad>(f =>
            {
                Click(f, "button1");
                WaitIdle();
                Click(f, "button1");
            });
            Click("btnDownLoad");
        }

        public static Control Control(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static void Click(Form form, string button)
        {
            ((Button)Control(form, button)).PerformClick();
        }

        /// <summary>
        /// Rows of the program's database.
        /// </summary>
        public static DataTable Query(string sql, params object[] values)
        {
            return new dataQuery().getDataSet("t", sql, values).Tables[0];
        }

        public void Dispose()
        {
            timer.Stop();
            Form.Close();
            Form.Dispose();
            Application.DoEvents();
        }
    }
}
