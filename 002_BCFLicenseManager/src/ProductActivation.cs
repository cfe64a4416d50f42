using System;
using System.Globalization;

namespace BCFLicenseManager
{
    // Asks the licence service (ControllerServiceCall) for the licence of this machine and user,
    // under the activation key kept in the registry. Without an answer it stays not activated.
    // sURL and sLanguage are the caller's web-service address and language; the licence service
    // is reached at the address of ControllerServiceCall, and its messages are in ModelStatusMessage.
    public class ProductActivation
    {
        public Boolean IsActivated { get; private set; }
        public String UserEmail { get; private set; }
        public DateTime ActivationEndDate { get; private set; }

        public ProductActivation(String sURL, String sVersion, String sLanguage)
        {
            ModelLicenseOnServer mLicense_DataToSend = new ModelLicenseOnServer();
            mLicense_DataToSend.LicenseKey = ControllerRegistry.GetRegistryValue(false, ControllerRegistry.REG_GENERAL_KEYNAME, ControllerRegistry.REG_KEY_LicenseKey) as String;
            mLicense_DataToSend.MachineName = Environment.MachineName;
            mLicense_DataToSend.UserName = Environment.UserName;
            mLicense_DataToSend.BCFManagerVersion = sVersion;

            Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_UNACTIVATED;
            ModelLicenseOnServer mLicense = new ControllerServiceCall().GetLicense(mLicense_DataToSend);

            if (mLicense != null && Controller.LICENSE_STATUS_CODE == Controller.LSCODE_ACTIVATED)
            {
                DateTime dEnd;
                if (DateTime.TryParse(mLicense.ActivationEndDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dEnd))
                {
                    ActivationEndDate = dEnd;
                    IsActivated = true;
                    UserEmail = mLicense.UserName;
                }
            }
        }
    }
}
