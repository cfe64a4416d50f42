using System.Linq;
using System.Windows.Forms;
using BCF_Manager;
using BCFManager.Example;
using Xunit;

namespace BCFManager.Tests
{
    [Collection("Globals")]
    public class HostVersionsTests
    {
        // The AutoCAD version's SHOW_BCF_MANAGER command builds its palette set with the main
        // window once, and shows that same window again when run a second time.
        [Fact]
        public void AutoCadCommandShowsTheMainWindowInOnePaletteSet()
        {
            Program.StartHost();
            var commands = new Commands();
            commands.ShowManager();
            Form palette = Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<DlgMain>().Any());
            palette.Visible = false;
            commands.ShowManager();
            Assert.True(palette.Visible);
            Assert.Same(palette, Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<DlgMain>().Any()));
            palette.Close();
        }
    }
}
