using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Report1.Tests
{
    public class MeterTests
    {
        [Fact]
        public void ConnectsVersion1AndVersion2MetersAndFindsNoneWithoutOne()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                ToolStripButton logo = w.Get<ToolStripButton>("DeviceLogo");

                MainWindow.Meter("meter 1 2 GL-1");
                w.Click("btnConnect");
                Assert.Equal("[ES603] Connected", logo.ToolTipText);
                Assert.True(w.Get<ToolStripButton>("btnClear").Enabled);
                // The logo keeps to the right end of the toolbar as the window grows.
                w.Form.Width += 100;
                // Once the window is widened, the logo sits 39 pixels in from the client area's
                // right edge as a 37 by 37 square at y 1; a client width of 600 would put it at x
                // 561.
                Assert.Equal(new Rectangle(w.Form.ClientSize.Width - 39, 1, 37, 37), logo.Bounds);

                MainWindow.Meter("meter 2 0 GM100");
                w.Click("btnConnect");
                Assert.Equal("[GM100] Connected", logo.ToolTipText);
                // A version 2 meter turns the clear button off, and switching to the pie view does
                // not turn it back on.
                Assert.False(w.Get<ToolStripButton>("btnClear").Enabled);
                w.Click("btnViewPie");
                Assert.False(w.Get<ToolStripButton>("btnClear").Enabled);

                MainWindow.Meter(null);
                w.Click("btnConnect");
                // Each connect attempt shows a message, which MainWindow answers with Enter, and
                // Messages keeps their texts in order.
                Assert.Equal(new[] { "Connect with Device GL-1 OK!", "Connect with Device GM100 OK!", "No Meter Found." }, w.Messages);
            }
        }

        [Fact]
        public void LoadsNewReadingsOnlyAndWidensTheDateInterval()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                w.Click("btnDownLoad");
                // MainWindow's constructor clears the meter variable, so no meter is connected
                // yet.
                Assert.Equal("No Glucose Meter connected", w.Messages[0]);

                MainWindow.Meter("meter 1 2 GL-1", "2026-03-04 21:41 300 2", "2026-03-03 12:05 90 1", "2026-03-02 07:30 180 0");
                w.Download();
                DataGridView grid = w.Get<DataGridView>("dg1");
                Assert.Equal(3, grid.Rows.Count);
                // The memory lists readings newest first, but the grid shows them oldest first, so
                // row 0 is the 07:30 reading of 180 with id 1.
                DataGridViewRow first = grid.Rows[0];
                Assert.Equal(1, Convert.ToInt32(first.Cells["cId"].Value));
                Assert.Equal("PreBr", first.Cells["cTrack"].Value);
                // 180 mg/dL shows as 10 mmol/L, which is 180 divided by 18.
                Assert.Equal(10.0, (double)first.Cells["cMmolValue"].Value);
                // The last field of a reading sets the event: 0 leaves it empty, 1 gives Pre-meal
                // and 2 gives Post-meal.
                Assert.Equal("", first.Cells["cEvent"].Value);
                DataGridViewRow last = grid.Rows[2];
                Assert.Equal("BedTi", last.Cells["cTrack"].Value);
                Assert.Equal(300.0, (double)last.Cells["cValue"].Value);
                Assert.Equal("Post-meal", last.Cells["cEvent"].Value);
                Assert.Equal("Pre-meal", grid.Rows[1].Cells["cEvent"].Value);
                Assert.StartsWith(new DateTime(2026, 3, 2).ToShortDateString() + "     --------     ", w.Get<Label>("lbDateInterval").Text);
                Assert.Equal(new DateTime(2026, 3, 2, 7, 30, 0), (DateTime)MainWindow.Query("select DateIntervalFrom from dtUserInfo").Rows[0][0]);

                // The memory holds the three loaded readings again plus a newer one; only the
                // newer one becomes a fourth row, and its id continues at 4.
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-05 08:00 120 1", "2026-03-04 21:41 300 2", "2026-03-03 12:05 90 1", "2026-03-02 07:30 180 0");
                w.Download();
                Assert.Equal(4, grid.Rows.Count);
                Assert.Equal(new DateTime(2026, 3, 5, 8, 0, 0), (DateTime)grid.Rows[3].Cells["uRealDateTime"].Value);
                Assert.Equal(4, Convert.ToInt32(grid.Rows[3].Cells["cId"].Value));
                Assert.Equal(4, MainWindow.Query("select * from dtRawData").Rows.Count);
            }
        }

        [Fact]
        public void ClearsVersion1MemoryOnlyAfterOk()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-04 21:41 300 2");
                w.Click("btnConnect");
                string memory = Environment.GetEnvironmentVariable("METERUSB_MEMORY");

                // button2 declines the erase question, so the reading stays in memory.
                w.Answer<FormMsg>(question => MainWindow.Click(question, "button2"));
                w.Click("btnClear");
                Assert.Contains("2026-03-04 21:41 300 2", File.ReadAllText(memory));

                // Enter answers the question with its default button, Cancel.
                w.Click("btnClear");
                Assert.Contains("2026-03-04 21:41 300 2", File.ReadAllText(memory));

                // button1 confirms, after which the reading is gone and a completion message
                // follows.
                w.Answer<FormMsg>(question => MainWindow.Click(question, "button1"));
                w.Click("btnClear");
                Assert.DoesNotContain("2026-03-04", File.ReadAllText(memory));
                Assert.Equal("Erase record completed.", w.Messages[w.Messages.Count - 1]);
            }
        }
    }
}
