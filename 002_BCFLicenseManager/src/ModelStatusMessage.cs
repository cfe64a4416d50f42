/*
 * User-facing message texts held as constants. ControllerServiceCall assigns the invalid-key and
 * all-in-use texts to Controller.STATUS_MESSAGE.
 */
using System;

namespace BCFLicenseManager
{
    public class ModelStatusMessage
    {
        /// <summary>
        /// The {0} placeholder must be filled through String.Format before display, or the braces
        /// appear literally.
        /// </summary>
        public const String LicenseFile_OK = "Your license of BCF Manager is activated and valid until {0}.";
        public const String LicenseFile_Err = "License file is missing or corrupted.";
        public const String LicenseFile_Err_Write = "Error while writing the License file.";
        public const String LicenseFile_Err_Expired = "The license is expired.";
        /// <summary>
        /// The "\n\n" puts a blank line before the final sentence when shown in a multi-line
        /// message area.
        /// </summary>
        public const String Service_Err_Binding = "The license-server is not responding. Check your internet connection and try again.\n\n If the problem remains please contact us.";
        public const String Service_Err_Security = "The data of your computer is not correct. Put your system-date on toady and try again.";
        public const String Activation_Err = "The license was not activated. Check the activation key and try again.";
        public const String Activation_Err_InvalidLicenseKey = "Not a valid activation key. Check the activation key and try again.";
        public const String Activation_Err_AllLicensesInUse = "All licenses on this activation key are already activated.";

        public const String Authentication_Err = "Not all of the user authentication parameters (MachineCode+MachineName+Username) can be obtained.";
    }
}
