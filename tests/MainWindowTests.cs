/*
 * Checks that a fresh FMain shows five top menus, with the ampersands removed, and the resource
 * text of the empty-tree hint. Parallel runs are off for the whole assembly because the forms
 * tests share static vibSIMData state.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace vibSIM.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowShowsFiveMenusAndTheEmptyTreeHint()
        {
            using (FMain F = new FMain())
            {
                Assert.Equal(new[] { "File", "Edit", "Calculate", "Results", "Help" },
                    F.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));
                Assert.Equal(vibSIMData.Resources.NoSelection2, F.Controls.Find("LNoSelection", true)[0].Text);
            }
        }
    }
}
