using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BCF_Manager;
using Xunit;

namespace BCFManager.Tests
{
    [Collection("Globals")]
    public class HostVersionsTests
    {
        // The AutoCAD version's SHOW_BCF_MANAGER command, run without the Revit start, builds its
        // palette set with the main window once, in the language of the settings, and shows that
        // same window again when run a second time.
        [Fact]
        public void AutoCadCommandShowsTheMainWindowInOnePaletteSet()
        {
            Globals.bAllowStatisticsTracking = false;
            Globals.SaveSettings();
            // No language loaded yet, as in a host that has not started the Revit version.
            foreach (string field in new[] { "texts", "defaultTexts" })
                typeof(PRIVIVEX.Localization).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, string>());
            var commands = new Commands();
            commands.ShowManager();
            Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<DlgMain>().Any());
            var grid = (DataGridView)palette.Controls.Find("dgvIssues", true).Single();
            Assert.Equal("Nr.", grid.Columns[Globals.ISSUE_COLUMNNAME_NR].HeaderText);
            Assert.Equal("No issue selected", palette.Controls.Find("ucIssuesTitle", true).Single().Controls[0].Text);
            palette.Visible = false;
            commands.ShowManager();
            Assert.True(palette.Visible);
            Assert.Same(palette, Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<DlgMain>().Any()));
            palette.Close();
        }
    }
}
