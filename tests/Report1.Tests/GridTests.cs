/*
 * Checks that a reading unticked in the grid stays in the database but drops out of the reports,
 * and that an edited note is stored. Two readings are loaded, 100 mg/dL at 07:30 and 200 at 09:00,
 * and the pie first counts both.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace Report1.Tests
{
    public class GridTests
    {
        [Fact]
        public void UntickedReadingIsStoredUnusedAndLeavesTheReports()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-02 09:00 200 0", "2026-03-02 07:30 100 0");
                w.Download();
                w.Click("btnViewPie");
                Assert.Equal(2, w.Form.WithinTotal + w.Form.AboveTotal);
                w.Click("btnViewGrid");

                DataGridView grid = w.Get<DataGridView>("dg1");
                // Row 0 is the 07:30 reading of 100, which is within target, as the later asserts
                // show: within falls to 0 and the pre-breakfast average to 0, while the 200 after
                // breakfast stays.
                grid.Rows[0].Cells["cIsUsed"].Value = false;
                grid.Rows[1].Cells["cOther"].Value = "after a run";
                w.WaitIdle();

                DataTable rows = MainWindow.Query("select cIsUsed, cOther from dtRawData order by cId");
                Assert.False((bool)rows.Rows[0]["cIsUsed"]);
                Assert.Equal("after a run", rows.Rows[1]["cOther"]);

                w.Click("btnViewPie");
                Assert.Equal(0, w.Form.WithinTotal);
                Assert.Equal(1, w.Form.AboveTotal);
                w.Click("btnViewAvg");
                DataTable avg = (DataTable)w.Get<ReportViewer>("reportViewer1").LocalReport.DataSources[0].Value;
                Assert.Equal(0.0, (double)avg.Select("TypeName = 'PreBr'")[0]["TypeValue"]);
                Assert.Equal(200.0, (double)avg.Select("TypeName = 'PostBr'")[0]["TypeValue"]);
            }
        }
    }
}
