/*
 * Changes settings in the options dialog and checks their effects. Switching to mmol/L converts
 * the target labels and swaps the grid's value columns. Setting the post-breakfast clock to 7
 * moves a stored 07:30 reading from PreBr to PostBr. Moving the start of the date interval past
 * the reading drops it from the grid.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Report1.Tests
{
    public class OptionTests
    {
        [Fact]
        public void NewClocksRetrackReadingsAndNewUnitConvertsTargets()
        {
            using (MainWindow w = new MainWindow())
            {
                w.AddUser("Ann");
                MainWindow.Meter("meter 1 2 GL-1", "2026-03-02 07:30 180 0");
                w.Download();
                Assert.Equal("PreBr", MainWindow.Query("select cTrack from dtRawData").Rows[0][0]);

                w.Answer<FormOption>(option =>
                {
                    ((ComboBox)MainWindow.Control(option, "cbUnit")).SelectedItem = "mmol/L";
                    ((NumericUpDown)MainWindow.Control(option, "numClockPostbr")).Value = 7;
                    MainWindow.Click(option, "btnOK");
                });
                w.Get<Button>("btnOption").PerformClick();
                w.WaitIdle();

                // With post-breakfast starting at hour 7, the 07:30 reading now falls in PostBr.
                Assert.Equal("PostBr", MainWindow.Query("select cTrack from dtRawData").Rows[0][0]);
                // The Finnish culture set by MainWindow writes decimals with a comma; 70 and 120
                // mg/dL divided by 18 round to 3,9 and 6,7, and 180 gives 10.
                Assert.Equal("3,9 - 6,7 mmol/L", w.Get<Label>("lbPreMeal").Text);
                Assert.Equal("6,7 - 10 mmol/L", w.Get<Label>("lbPostMeal").Text);
                Assert.Equal(7, w.Form.ClockPostbr);
                DataGridView grid = w.Get<DataGridView>("dg1");
                Assert.True(grid.Columns["cMmolValue"].Visible);
                Assert.False(grid.Columns["cValue"].Visible);
                Assert.Equal(1, grid.Rows.Count);

                // A date interval that starts the day after the reading leaves it out.
                w.Answer<FormOption>(option =>
                {
                    ((DateTimePicker)MainWindow.Control(option, "dtpFrom")).Value = new DateTime(2026, 3, 3);
                    MainWindow.Click(option, "btnOK");
                });
                w.Get<Button>("btnOption").PerformClick();
                w.WaitIdle();
                Assert.Equal(0, grid.Rows.Count);
                Assert.StartsWith(new DateTime(2026, 3, 3).ToShortDateString(), w.Get<Label>("lbDateInterval").Text);
            }
        }
    }
}
