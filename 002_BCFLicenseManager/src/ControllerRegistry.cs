/*
 * Reads, writes and deletes one named value under a registry subkey, in either the local-machine
 * hive or the current-user hive depending on the Boolean flag. None of the methods throw: any
 * exception becomes false for set and delete, or null for get. The two constants give the subkey
 * path and the value name under which the activation key is stored.
 */
using System;


using Microsoft.Win32;

namespace BCFLicenseManager
{
    static class ControllerRegistry
    {
        public const String REG_GENERAL_KEYNAME = @"Software\Privivex\BCF Manager";
        public const String REG_KEY_LicenseKey = "ActivationKey";

        /// <summary>
        /// Opens the subkey for writing and creates it when it is missing, so a first write on a
        /// clean machine still succeeds. Returns true only when SetValue completes; a failure such
        /// as missing write access to the local-machine hive comes back as false.
        /// </summary>
        public static Boolean SetRegistryValue(Boolean bLocalMachine, String sSubKeyName, String sKeyName, Object oValue)
        {
            Boolean bReturn = false;
            try
            {
                RegistryKey key;

                if (bLocalMachine) { key = Microsoft.Win32.Registry.LocalMachine; }
                else { key = Microsoft.Win32.Registry.CurrentUser; }

                RegistryKey subkey = key.OpenSubKey(sSubKeyName, true);

                if (subkey == null)
                {
                    subkey = key.CreateSubKey(sSubKeyName);
                }

                subkey.SetValue(sKeyName, oValue);
                
                bReturn = true;
            }
            catch (Exception)
            {
                bReturn = false;
            }
    
            return bReturn;
        }

        public static Object GetRegistryValue(Boolean bLocalMachine, String sSubKey, String sKey)
        {
            Object oReturn = null;
            try
            {
                RegistryKey key;

                // Opened read-only. A missing subkey leaves key null, and an absent value name
                // makes GetValue return null, so the caller cannot tell these cases apart.
                if (bLocalMachine) { key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sSubKey); }
                else { key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sSubKey); }

                if (key != null)
                {
                    oReturn = key.GetValue(sKey);
                }
            }
            catch (Exception)
            {
                oReturn = null;
            }

            return oReturn;
        }

        public static Boolean DeleteRegistryValue(Boolean bLocalMachine, String sSubKey, String sKey)
        {
            Boolean bReturn = false;
            try
            {
                RegistryKey key;

                if (bLocalMachine) { key = Microsoft.Win32.Registry.LocalMachine; }
                else { key = Microsoft.Win32.Registry.CurrentUser; }

                RegistryKey subkey = key.OpenSubKey(sSubKey, true);
                // A missing subkey counts as success and returns true. A missing value makes the
                // one-argument DeleteValue throw, which is caught and returns false.
                if (subkey != null)
                {
                    subkey.DeleteValue(sKey);
                }

                bReturn = true;
            }
            catch (Exception)
            {
                bReturn = false;
            }

            return bReturn;
        }
    }
}
