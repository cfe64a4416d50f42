using System;
using BCFLicenseManager;

namespace BCF_Manager
{
    internal partial class Globals
    {
        // Asks the licence service for this machine's licence (BCFLicenseManager.ProductActivation).
        // bForce asks again even when an answer is already held; the int argument is not used.
        public static void Do_Activation(bool bForce, int iMode)
        {
            if (!bForce && _activation != null)
                return;

            ProductActivation activation = new ProductActivation(mWS_Params.WS_URL, sDisplayVersion, sLanguage);
            _activation = activation;
            LICENSE_END_DATE = activation.ActivationEndDate;
            bLicenseCheckedAndValid = activation.IsActivated;
        }

        public static bool IsActivated()
        {
            Do_Activation(false, 0);
            return bLicenseCheckedAndValid;
        }

        // The licence is valid through its end date; without a licence the end date is DateTime.MinValue.
        public static bool IsExpired()
        {
            Do_Activation(false, 0);
            return DateTime.Today > LICENSE_END_DATE;
        }
    }
}
