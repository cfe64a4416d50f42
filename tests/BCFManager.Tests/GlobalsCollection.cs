using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace BCFManager.Tests
{
    // The tests that share Globals, the project manager and the window run one after the other,
    // from the settings of a first start: what earlier runs left in the registry and in the
    // per-user settings folder is removed first.
    [CollectionDefinition("Globals")]
    public class GlobalsCollection : ICollectionFixture<FirstStartSettings> { }

    public class FirstStartSettings
    {
        public FirstStartSettings()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Privivex", false);
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Privivex");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            // Mono's file dialogs open in the desktop folder, which a fresh machine may lack.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
        }
    }
}
