/*
 * Checks the main window on a fresh database: no user name, the grid view chosen and empty, and no
 * message shown.
 */
using System.Windows.Forms;
using Xunit;

namespace Report1.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnEmptyDatabaseWithNoUserAndEmptyGrid()
        {
            using (MainWindow w = new MainWindow())
            {
                Assert.Equal("  ------  ", w.Get<Label>("lbUserName").Text);
                Assert.Equal(CheckState.Checked, w.Get<ToolStripButton>("btnViewGrid").CheckState);
                DataGridView grid = w.Get<DataGridView>("dg1");
                Assert.True(grid.Visible);
                Assert.Equal(0, grid.Rows.Count);
                Assert.Empty(w.Messages);
            }
        }
    }
}
