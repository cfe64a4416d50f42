/*
 * Calls the license web service over basic HTTP and reports each outcome both as a return value
 * and through the shared static fields Controller.LICENSE_STATUS_CODE and
 * Controller.STATUS_MESSAGE, which callers read afterwards. Each public call builds a new client
 * and replaces null fields of the outgoing model with empty strings. It then hex-encrypts every
 * field into a second model, sends only the fields the operation takes, and decrypts the reply.
 * The order matters: CheckLicenseInfo rejects any null field, so encryption must follow the
 * empty-fill. Reply status IDs arrive as encrypted text and are decrypted, parsed to Int32 and
 * compared with the ID fields carried in the same reply.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Security;

using BCFLicenseManager.BCFLicenseService;
using BCF_Manager;

namespace BCFLicenseManager
{
    public class ControllerServiceCall
    {
        private const String sPassword = "YOUR_PASSWORD_HERE";

        /// <summary>
        /// The URL comes from the application setting, whose default is empty. A null or empty
        /// setting falls back to the built-in endpoint. The binding is a default BasicHttpBinding.
        /// Any exception while building the endpoint, such as a malformed URL, is not caught here
        /// and reaches the caller.
        /// </summary>
        private BCFLicenseServiceClient GetServiceClient()
        {
            String sURL = Properties.Settings.Default.BCFLicenseServiceURL;
            EndpointAddress Endpoint = new EndpointAddress(String.IsNullOrEmpty(sURL) ? "http://licenseserver.example:81/BCFLicenseServer/BCFLicenseService.svc" : sURL);

            BasicHttpBinding Binding = new BasicHttpBinding();
            return new BCFLicenseServiceClient(Binding, Endpoint);
       }

        /// <summary>
        /// Calls HelloServer and then HelloDB and discards both results. Returns true only if
        /// building the client and both calls finish without an exception; any exception gives
        /// false. It does not touch the Controller status fields.
        /// </summary>
        public Boolean TestConnection()
        {
            Boolean returnbool = true;

            try
            {
                BCFLicenseServiceClient client = GetServiceClient();
                Object test = client.HelloServer("");
                test = client.HelloDB();
            }
            catch (Exception)
            {
                returnbool = false;
            }

            return returnbool;
        }

        /// <summary>
        /// Returns true only when the decrypted reply ID equals ID_OK, in which case the status
        /// becomes LSCODE_ACTIVATED. Every other path returns false and leaves its reason in
        /// Controller.LICENSE_STATUS_CODE. Only the invalid-key and all-in-use replies also set
        /// STATUS_MESSAGE.
        /// </summary>
        public Boolean Activate(ModelLicenseOnServer mLicense_DataToSend)
        {
            Boolean bActivate = false;

            BCFLicenseServiceClient client = GetServiceClient();

            if (client != null)
            {
                // The ref applies to this method's parameter variable, so a null argument is
                // replaced only locally. A non-null caller object is changed in place, with its
                // null fields set to "".
                SetLicenseInfoEmptyData(ref mLicense_DataToSend);

                ModelLicenseOnServer mLicense_DataToSend_Enc;
                // On false nothing is sent and the status code is left untouched, so the method
                // returns false without setting a new status.
                Boolean bEncryption = EncryptLicenseInfo(mLicense_DataToSend, out mLicense_DataToSend_Enc);
                if (bEncryption == true)
                {
                    BCFLicenseService_StatusInfo returnInfo = null;

                    // The catch clauses run from derived to base types, since the compiler rejects
                    // a derived exception type caught after its base. Both security exceptions map
                    // to LSCODE_ERR_ClientSecurity; any other exception, including
                    // non-communication ones, maps to LSCODE_ERR_BindingLost.
                    try
                    {
                        returnInfo = client.ActivateLicense(mLicense_DataToSend_Enc.LicenseKey,
                                                 mLicense_DataToSend_Enc.MachineName, mLicense_DataToSend_Enc.UserName, mLicense_DataToSend_Enc.ClientCurrentDate,
                                                 mLicense_DataToSend_Enc.CustomField01, mLicense_DataToSend_Enc.CustomField02, mLicense_DataToSend_Enc.CustomField03, mLicense_DataToSend_Enc.CustomField04, mLicense_DataToSend_Enc.CustomField05,
                                                 mLicense_DataToSend_Enc.CustomField06, mLicense_DataToSend_Enc.CustomField07, mLicense_DataToSend_Enc.CustomField08, mLicense_DataToSend_Enc.CustomField09, mLicense_DataToSend_Enc.CustomField10);
                    }
                    catch (MessageSecurityException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_ClientSecurity; }
                    catch (EndpointNotFoundException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (SecurityNegotiationException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_ClientSecurity; }
                    catch (CommunicationObjectFaultedException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (CommunicationException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (Exception) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }

                    // After any caught exception returnInfo is still null, so the status code set
                    // in the catch clause stands.
                    if (returnInfo != null)
                    {
                        String sReturnID = Decrypt(returnInfo.ID);
                        Int32 iID = 0;
                        // A decrypted ID that is not a number, for example "", leaves iID at 0.
                        // That 0 is then compared with the reply's ID fields like any other value.
                        Int32.TryParse(sReturnID, out iID);

                        if (iID == returnInfo.ID_OK)
                        {
                            Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ACTIVATED;
                            bActivate = true;
                        }
                        else if (iID == returnInfo.ID_ERR_INVALID_LICENSE_KEY)
                        {
                            Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_UNACTIVATED;
                            Controller.STATUS_MESSAGE = ModelStatusMessage.Activation_Err_InvalidLicenseKey;
                        }
                        else if (iID == returnInfo.ID_ERR_ALL_LICENSES_IN_USE)
                        {
                            Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_UNACTIVATED;
                            Controller.STATUS_MESSAGE = ModelStatusMessage.Activation_Err_AllLicensesInUse;
                        }
                        else
                        {
                            // An ID matching none of the three known values sets the code to -1
                            // and leaves STATUS_MESSAGE as it was.
                            Controller.LICENSE_STATUS_CODE = -1;
                        }
                    }
                }
            }
            else
            {
                Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost;
            }

            return bActivate;
        }

        /// <summary>
        /// Sends only the key, machine name and user name. On success it returns the decrypted
        /// license and sets LSCODE_ACTIVATED. If the reply carries no license data, the decrypt
        /// helper still hands back a new empty model, so a non-null result does not by itself mean
        /// activation. Callers should check LICENSE_STATUS_CODE.
        /// </summary>
        public ModelLicenseOnServer GetLicense(ModelLicenseOnServer mLicense_DataToSend)
        {
            ModelLicenseOnServer mLicense = null;

            BCFLicenseServiceClient client = GetServiceClient();

            if (client != null)
            {
                SetLicenseInfoEmptyData(ref mLicense_DataToSend);

                ModelLicenseOnServer mLicense_DataToSend_Enc;
                Boolean bEncryption = EncryptLicenseInfo(mLicense_DataToSend, out mLicense_DataToSend_Enc);
                if (bEncryption == true)
                {
                    BCFLicenseService_Return returnLicenseInfo = null;

                    try
                    {
                        returnLicenseInfo = client.GetLicense(mLicense_DataToSend_Enc.LicenseKey, mLicense_DataToSend_Enc.MachineName, mLicense_DataToSend_Enc.UserName);
                    }
                    catch (MessageSecurityException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_ClientSecurity; }
                    catch (EndpointNotFoundException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (SecurityNegotiationException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_ClientSecurity; }
                    catch (CommunicationObjectFaultedException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (CommunicationException) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }
                    catch (Exception) { Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_BindingLost; }

                    if (returnLicenseInfo != null)
                    {
                        String sReturnID = Decrypt(returnLicenseInfo.StatusInfo.ID);
                        Int32 iID = 0;
                        Int32.TryParse(sReturnID, out iID);

                        if (iID == returnLicenseInfo.StatusInfo.ID_OK)
                        {
                            Boolean bDecryption = DecryptLicenseInfo(returnLicenseInfo.LicenseInfo, out mLicense);
                            if (bDecryption == true)
                            {
                                Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ACTIVATED;
                            }
                        }
                        else
                        {
                            Controller.LICENSE_STATUS_CODE = Controller.LSCODE_ERR_UNACTIVATED;
                            // Unlike Activate, which uses fixed texts, a non-OK reply here takes
                            // its user message from the server, decrypted.
                            Controller.STATUS_MESSAGE = Decrypt(returnLicenseInfo.StatusInfo.Message);
                        }
                    }
                }
            }

            return mLicense;
        }

        /// <summary>
        /// Null becomes "" before encryption, so each field is encrypted from a string value.
        /// </summary>
        private String Encrypt(String s)
        {
            if (s == null) { s = ""; }
            return (Encryption_Simple.EncryptHex(s));
        }

        /// <summary>
        /// The out model is always assigned, even when the method returns false. The final check
        /// runs on the encrypted copy, so false here means the input was null or some encrypted
        /// field came back null.
        /// </summary>
        private Boolean EncryptLicenseInfo(ModelLicenseOnServer mLicense, out ModelLicenseOnServer mLicense_Enc)
        {
            mLicense_Enc = new ModelLicenseOnServer();
            if (mLicense == null) { return false; }

            mLicense_Enc.LicenseKey = Encrypt(mLicense.LicenseKey);
            mLicense_Enc.UserName = Encrypt(mLicense.UserName);
            mLicense_Enc.MachineName = Encrypt(mLicense.MachineName);
            mLicense_Enc.ActivationStartDate = Encrypt(mLicense.ActivationStartDate);
            mLicense_Enc.ActivationEndDate = Encrypt(mLicense.ActivationEndDate);
            mLicense_Enc.LastActivationDate = Encrypt(mLicense.LastActivationDate);
            mLicense_Enc.BCFManagerVersion = Encrypt(mLicense.BCFManagerVersion);
            mLicense_Enc.SupportedPlatforms = Encrypt(mLicense.SupportedPlatforms);
            mLicense_Enc.LicenseType = Encrypt(mLicense.LicenseType);
            mLicense_Enc.IsActive = Encrypt(mLicense.IsActive);
            mLicense_Enc.CustomField01 = Encrypt(mLicense.CustomField01);
            mLicense_Enc.CustomField02 = Encrypt(mLicense.CustomField02);
            mLicense_Enc.CustomField03 = Encrypt(mLicense.CustomField03);
            mLicense_Enc.CustomField04 = Encrypt(mLicense.CustomField04);
            mLicense_Enc.CustomField05 = Encrypt(mLicense.CustomField05);
            mLicense_Enc.CustomField06 = Encrypt(mLicense.CustomField06);
            mLicense_Enc.CustomField07 = Encrypt(mLicense.CustomField07);
            mLicense_Enc.CustomField08 = Encrypt(mLicense.CustomField08);
            mLicense_Enc.CustomField09 = Encrypt(mLicense.CustomField09);
            mLicense_Enc.CustomField10 = Encrypt(mLicense.CustomField10);
            mLicense_Enc.ClientCurrentDate = Encrypt(mLicense.ClientCurrentDate);

            return CheckLicenseInfo(mLicense_Enc);
        }

        /// <summary>
        /// Null becomes "" before decryption, so a field missing from the reply is decrypted from
        /// an empty string.
        /// </summary>
        private String Decrypt(String s)
        {
            if (s == null) { s = ""; }
            return (Encryption_Simple.DecryptHex(s));
        }

        /// <summary>
        /// Reverses EncryptLicenseInfo field for field, including ClientCurrentDate. Like the
        /// encrypt helper, it always assigns the out model and ends with the null check.
        /// </summary>
        private Boolean DecryptLicenseInfo(ModelLicenseOnServer mLicense_Enc, out ModelLicenseOnServer mLicense)
        {
            mLicense = new ModelLicenseOnServer();
            if (mLicense_Enc == null) { return false; }

            mLicense.LicenseKey = Decrypt(mLicense_Enc.LicenseKey);
            mLicense.UserName = Decrypt(mLicense_Enc.UserName);
            mLicense.MachineName = Decrypt(mLicense_Enc.MachineName);
            mLicense.ActivationStartDate = Decrypt(mLicense_Enc.ActivationStartDate);
            mLicense.ActivationEndDate = Decrypt(mLicense_Enc.ActivationEndDate);
            mLicense.LastActivationDate = Decrypt(mLicense_Enc.LastActivationDate);
            mLicense.BCFManagerVersion = Decrypt(mLicense_Enc.BCFManagerVersion);
            mLicense.SupportedPlatforms = Decrypt(mLicense_Enc.SupportedPlatforms);
            mLicense.LicenseType = Decrypt(mLicense_Enc.LicenseType);
            mLicense.IsActive = Decrypt(mLicense_Enc.IsActive);
            mLicense.CustomField01 = Decrypt(mLicense_Enc.CustomField01);
            mLicense.CustomField02 = Decrypt(mLicense_Enc.CustomField02);
            mLicense.CustomField03 = Decrypt(mLicense_Enc.CustomField03);
            mLicense.CustomField04 = Decrypt(mLicense_Enc.CustomField04);
            mLicense.CustomField05 = Decrypt(mLicense_Enc.CustomField05);
            mLicense.CustomField06 = Decrypt(mLicense_Enc.CustomField06);
            mLicense.CustomField07 = Decrypt(mLicense_Enc.CustomField07);
            mLicense.CustomField08 = Decrypt(mLicense_Enc.CustomField08);
            mLicense.CustomField09 = Decrypt(mLicense_Enc.CustomField09);
            mLicense.CustomField10 = Decrypt(mLicense_Enc.CustomField10);
            mLicense.ClientCurrentDate = Decrypt(mLicense_Enc.ClientCurrentDate);

            return CheckLicenseInfo(mLicense);
        }

        /// <summary>
        /// Maps the service's license type into the client model. Here ClientCurrentDate is set to
        /// "" and not decrypted. Without that assignment it would stay null, CheckLicenseInfo would
        /// fail, and GetLicense would never set LSCODE_ACTIVATED.
        /// </summary>
        private Boolean DecryptLicenseInfo(BCFLicenseService_LicenseInfo mLicense_Enc, out ModelLicenseOnServer mLicense)
        {
            mLicense = new ModelLicenseOnServer();
            if (mLicense_Enc == null) { return false; }

            mLicense.LicenseKey = Decrypt(mLicense_Enc.LicenseKey);
            mLicense.UserName = Decrypt(mLicense_Enc.UserName);
            mLicense.MachineName = Decrypt(mLicense_Enc.MachineName);
            mLicense.ActivationStartDate = Decrypt(mLicense_Enc.ActivationStartDate);
            mLicense.ActivationEndDate = Decrypt(mLicense_Enc.ActivationEndDate);
            mLicense.LastActivationDate = Decrypt(mLicense_Enc.LastActivationDate);
            mLicense.BCFManagerVersion = Decrypt(mLicense_Enc.BCFManagerVersion);
            mLicense.SupportedPlatforms = Decrypt(mLicense_Enc.SupportedPlatforms);
            mLicense.LicenseType = Decrypt(mLicense_Enc.LicenseType);
            mLicense.IsActive = Decrypt(mLicense_Enc.IsActive);
            mLicense.CustomField01 = Decrypt(mLicense_Enc.CustomField01);
            mLicense.CustomField02 = Decrypt(mLicense_Enc.CustomField02);
            mLicense.CustomField03 = Decrypt(mLicense_Enc.CustomField03);
            mLicense.CustomField04 = Decrypt(mLicense_Enc.CustomField04);
            mLicense.CustomField05 = Decrypt(mLicense_Enc.CustomField05);
            mLicense.CustomField06 = Decrypt(mLicense_Enc.CustomField06);
            mLicense.CustomField07 = Decrypt(mLicense_Enc.CustomField07);
            mLicense.CustomField08 = Decrypt(mLicense_Enc.CustomField08);
            mLicense.CustomField09 = Decrypt(mLicense_Enc.CustomField09);
            mLicense.CustomField10 = Decrypt(mLicense_Enc.CustomField10);
            mLicense.ClientCurrentDate = "";

            return CheckLicenseInfo(mLicense);
        }

        /// <summary>
        /// True only when the model and all 21 of its string fields are non-null. Empty strings
        /// pass. The else-if chain stops at the first null it finds.
        /// </summary>
        private Boolean CheckLicenseInfo(ModelLicenseOnServer mLicense)
        {
            Boolean bReturn = true;

            if (mLicense == null) { bReturn = false; }
            else if (mLicense.LicenseKey == null) { bReturn = false; }
            else if (mLicense.UserName == null) { bReturn = false; }
            else if (mLicense.MachineName == null) { bReturn = false; }
            else if (mLicense.ActivationStartDate == null) { bReturn = false; }
            else if (mLicense.ActivationEndDate == null) { bReturn = false; }
            else if (mLicense.LastActivationDate == null) { bReturn = false; }
            else if (mLicense.BCFManagerVersion == null) { bReturn = false; }
            else if (mLicense.SupportedPlatforms == null) { bReturn = false; }
            else if (mLicense.LicenseType == null) { bReturn = false; }
            else if (mLicense.IsActive == null) { bReturn = false; }
            else if (mLicense.CustomField01 == null) { bReturn = false; }
            else if (mLicense.CustomField02 == null) { bReturn = false; }
            else if (mLicense.CustomField03 == null) { bReturn = false; }
            else if (mLicense.CustomField04 == null) { bReturn = false; }
            else if (mLicense.CustomField05 == null) { bReturn = false; }
            else if (mLicense.CustomField06 == null) { bReturn = false; }
            else if (mLicense.CustomField07 == null) { bReturn = false; }
            else if (mLicense.CustomField08 == null) { bReturn = false; }
            else if (mLicense.CustomField09 == null) { bReturn = false; }
            else if (mLicense.CustomField10 == null) { bReturn = false; }
            else if (mLicense.ClientCurrentDate == null) { bReturn = false; }

            return bReturn;            
        }

        /// <summary>
        /// Fills only null fields with "" and keeps values already set. After this, a check of the
        /// plain model always passes, so any later failure comes from encryption.
        /// </summary>
        private void SetLicenseInfoEmptyData(ref ModelLicenseOnServer mLicense)
        {
            if (mLicense == null) { mLicense = new ModelLicenseOnServer(); }

            if (mLicense.LicenseKey == null) { mLicense.LicenseKey = ""; }
            if (mLicense.UserName == null) { mLicense.UserName = ""; }
            if (mLicense.MachineName == null) { mLicense.MachineName = ""; }
            if (mLicense.ActivationStartDate == null) { mLicense.ActivationStartDate = ""; }
            if (mLicense.ActivationEndDate == null) { mLicense.ActivationEndDate = ""; }
            if (mLicense.LastActivationDate == null) { mLicense.LastActivationDate = ""; }
            if (mLicense.BCFManagerVersion == null) { mLicense.BCFManagerVersion = ""; }
            if (mLicense.SupportedPlatforms == null) { mLicense.SupportedPlatforms = ""; }
            if (mLicense.LicenseType == null) { mLicense.LicenseType = ""; }
            if (mLicense.IsActive == null) { mLicense.IsActive = ""; }
            if (mLicense.CustomField01 == null) { mLicense.CustomField01 = ""; }
            if (mLicense.CustomField02 == null) { mLicense.CustomField02 = ""; }
            if (mLicense.CustomField03 == null) { mLicense.CustomField03 = ""; }
            if (mLicense.CustomField04 == null) { mLicense.CustomField04 = ""; }
            if (mLicense.CustomField05 == null) { mLicense.CustomField05 = ""; }
            if (mLicense.CustomField06 == null) { mLicense.CustomField06 = ""; }
            if (mLicense.CustomField07 == null) { mLicense.CustomField07 = ""; }
            if (mLicense.CustomField08 == null) { mLicense.CustomField08 = ""; }
            if (mLicense.CustomField09 == null) { mLicense.CustomField09 = ""; }
            if (mLicense.CustomField10 == null) { mLicense.CustomField10 = ""; }
            if (mLicense.ClientCurrentDate == null) { mLicense.ClientCurrentDate = ""; }
        }
    }
}
