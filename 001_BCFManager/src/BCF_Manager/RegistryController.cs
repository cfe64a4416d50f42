/*
 * Looks up an installed program's folder in the machine-wide uninstall entries of the Windows
 * registry. IsInstalled searches the WOW6432Node path first and tries the native path only when
 * that gives nothing. FindInRegistry returns the InstallLocation of the first subkey whose
 * DisplayName starts with the given name, compared case-sensitively.
 */
using Microsoft.Win32;

namespace BCF_Manager {

    class RegistryController {

        private const string DISPLAY_NAME = "DisplayName";
        private const string INSTALL_LOCATION = "InstallLocation";
        private const string REG_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string REG_PATH_WOW64 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

        public bool IsInstalled(string registryName, ref string installedLocation ) {
            installedLocation = FindInRegistry( registryName, REG_PATH_WOW64 );

            if (string.IsNullOrEmpty(installedLocation)) {
                installedLocation = FindInRegistry(registryName, REG_PATH);
            }
            
            return !string.IsNullOrEmpty(installedLocation);
        }

        private string FindInRegistry(string registryName, string registryPath) {
            var registry = Registry.LocalMachine.OpenSubKey( registryPath );
            var subkeys = registry?.GetSubKeyNames();

            if ( subkeys == null ) {
                return "";
            }

            foreach ( var subkey in subkeys ) {
                var subRegistry = Registry.LocalMachine.OpenSubKey( registryPath + subkey );
                var subRegName = subRegistry?.GetValue( DISPLAY_NAME )?.ToString();
                if ( subRegName != null ) {
                    if ( subRegName.StartsWith( registryName ) ) {
                        // A matching entry without InstallLocation yields null and ends the search
                        // of this path; IsInstalled treats that as not found.
                        return Registry.LocalMachine.OpenSubKey( registryPath + subkey )?.GetValue(INSTALL_LOCATION)?.ToString();
                    }
                }
            }
            return "";
        }
    }
}
