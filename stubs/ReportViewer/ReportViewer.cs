// Stand-in for the report viewer control, written for running the program where the control is
// not to be had. It shows a report's layout and data as plain text in a read-only text box; no
// page is laid out and no chart is drawn.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }

    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public class RenderingCompleteEventArgs : EventArgs
    {
    }

    public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);

    public class ReportViewer : Control
    {
        private LocalReport localReport = new LocalReport();
        private readonly TextBox textBox = new TextBox();

        public ReportViewer()
        {
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.WordWrap = false;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
        }

        public event CancelEventHandler RenderingBegin;

        public event RenderingCompleteEventHandler RenderingComplete;

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public ZoomMode ZoomMode { get; set; }

        public bool ShowContextMenu { get; set; }

        public bool ShowCredentialPrompts { get; set; }

        public bool ShowProgress { get; set; }

        public bool ShowToolBar { get; set; }

        public bool ShowDocumentMapButton { get; set; }

        public bool ShowFindControls { get; set; }

        /// <summary>
        /// The mode is ignored here; the real control switches between its normal view and its
        /// print layout view.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode)
        {
        }

        public void Reset()
        {
            localReport = new LocalReport();
            OnUiThread(delegate { ShowText(""); });
        }

        public void RefreshReport()
        {
            bool ok;
            // Rendering runs at once on the calling thread here, while the real control processes
            // the report in the background and raises RenderingComplete later.
            string text = localReport.Render(out ok);
            if (text == null)
            {
                OnUiThread(delegate { ShowText(""); });
                return;
            }
            if (ok && RenderingBegin != null)
            {
                CancelEventArgs args = new CancelEventArgs();
                RenderingBegin(this, args);
                if (args.Cancel)
                {
                    return;
                }
            }
            OnUiThread(delegate
            {
                ShowText(text);
                if (RenderingComplete != null)
                {
                    RenderingComplete(this, new RenderingCompleteEventArgs());
                }
            });
        }

        private void ShowText(string text)
        {
            textBox.Text = text;
            Text = text;
        }

        private void OnUiThread(MethodInvoker action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
