/*
 * xUnit tests that drive the main window through the MainWindow helper: each test builds a window
 * in a using block, sends clicks, and checks control texts, report data sources and captured
 * messages. The PrintPreview helper registers a handler for the print dialog before clicking Print
 * and returns the preview text it read. The tests cover OEM texts read from an ini file with
 * fallback defaults, print preview contents, reuse of a built view until it is marked stale, and
 * refusing to close while work is running.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace Report1.Tests
{
    public class WindowTests
    {
        private static string PrintPreview(MainWindow w)
        {
            string shown = null;
            // The handler must be registered before the click, because the dialog opens during
            // Click. Closing the dialog lets the click return, and shown stays null if no
            // FormPrint appears.
            w.Answer<FormPrint>(print =>
            {
                shown = MainWindow.Control(print, "PrintView1").Text;
                print.Close();
            });
            w.Click("btnPrint");
            return shown;
        }

        [Fact]
        public void OemTextsComeFromTheIniFileElseTheDefaults()
        {
            string ini = Path.Combine(MainWindow.Folder, "res", "vercontent.ini");
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            // The ini file is written before the window is constructed, because the test expects
            // the window to have the OEM texts as soon as it is created.
            File.WriteAllText(ini, "[OEM]\nAppTitle=Sugar Log\nAboutTitle=About Sugar Log\nCopyright=Copyright 2026 Sugar\n");
            try
            {
                using (MainWindow w = new MainWindow())
                {
                    Assert.Equal("Sugar Log", w.Form.Text);
                    Assert.Equal("Copyright 2026 Sugar", w.Get<Label>("label10").Text);
                    w.AddUser("Ann");
                    Assert.StartsWith("Sugar Log Logbook Report", PrintPreview(w));

                    w.Click("menuAbout");
                    Assert.Equal("About Sugar Log\r\nVersion 1.0.0\r\nMeter SDK MeterUsb stand-in 1.0\r\nCopyright 2026 Sugar", w.Messages[0]);
                }
            }
            finally
            {
                // The finally block deletes the file even when an assertion fails, so the second
                // window below and other tests see the default texts.
                File.Delete(ini);
            }
            using (MainWindow w = new MainWindow())
            {
                Assert.Equal("Welvirel Link", w.Form.Text);
                Assert.Equal("Copyright © 2010 Example Medical, Inc.", w.Get<Label>("label10").Text);
            }
        }

        [Fact]
        public void PrintPreviewCarriesTheUsersInfoAndTheReport()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                // Meter is given a device line and one reading line before Download brings them
                // into the user's data.
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-02 07:30 100 0");
                w.Download();
                string grid = PrintPreview(w);
                Assert.Contains("Ann", grid);
                Assert.Contains("PreBr", grid);

                w.Click("btnViewPie");
                string pie = PrintPreview(w);
                Assert.Contains("Welvirel Link", pie);
                Assert.Contains("Ann", pie);
                Assert.Contains("Within", pie);
            }
        }

        [Fact]
        public void ViewIsReusedUntilItsDataIsStale()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-02 07:30 100 0");
                w.Download();
                w.Click("btnViewTestFreq");
                // This changes the stored table behind the already built test-frequency view
                // without marking the view stale.
                new DataClass.dataQuery().updateSQL("update dtTestFreq set TypeValue = 9");
                w.Click("btnViewGrid");
                w.Click("btnViewTestFreq");
                ReportViewer viewer = w.Get<ReportViewer>("reportViewer1");
                // The test expects 9 here: switching to the grid and back reuses the built view,
                // which shows the edited table.
                Assert.Equal(9L, ((System.Data.DataTable)viewer.LocalReport.DataSources[0].Value).Rows[0]["TypeValue"]);

                // After DirtyAllView, showing the view again rebuilds its data from the download,
                // so the edited 9 is replaced by 1.
                w.Call("DirtyAllView");
                w.Click("btnViewGrid");
                w.Click("btnViewTestFreq");
                Assert.Equal(1L, ((System.Data.DataTable)viewer.LocalReport.DataSources[0].Value).Rows[0]["TypeValue"]);
            }
        }

        [Fact]
        public void ClosingWhileAWorkerRunsIsRefused()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                // PerformClick starts the pie view's work, so Close is attempted while it runs.
                // WaitIdle lets that work finish before the form's visibility and the first
                // recorded message are checked.
                w.Get<ToolStripButton>("btnViewPie").PerformClick();
                w.Form.Close();
                w.WaitIdle();
                Assert.True(w.Form.Visible);
                Assert.Equal("System is processing Data from Meter,Please wait.", w.Messages[0]);
            }
        }
    }
}
