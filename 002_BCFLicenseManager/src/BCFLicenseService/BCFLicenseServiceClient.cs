// The client and data contracts of the service reference BCFLicenseService (Reference.cs holds its contract).
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BCFLicenseManager.BCFLicenseService {

    /// <summary>
    /// Status part of a service answer. ID and Message give the call's status as strings, while the
    /// three ID_ members carry the service's numeric status codes as ints.
    /// </summary>
    [DataContract]
    public class BCFLicenseService_StatusInfo {
        [DataMember] public string ID { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public int ID_OK { get; set; }
        [DataMember] public int ID_ERR_INVALID_LICENSE_KEY { get; set; }
        [DataMember] public int ID_ERR_ALL_LICENSES_IN_USE { get; set; }
    }

    /// <summary>
    /// Every member, dates and IsActive included, is a string; callers parse them, as
    /// ProductActivation does with ActivationEndDate under the invariant culture.
    /// </summary>
    [DataContract]
    public class BCFLicenseService_LicenseInfo {
        [DataMember] public string LicenseKey { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string MachineName { get; set; }
        [DataMember] public string ActivationStartDate { get; set; }
        [DataMember] public string ActivationEndDate { get; set; }
        [DataMember] public string LastActivationDate { get; set; }
        [DataMember] public string BCFManagerVersion { get; set; }
        [DataMember] public string SupportedPlatforms { get; set; }
        [DataMember] public string LicenseType { get; set; }
        [DataMember] public string IsActive { get; set; }
        [DataMember] public string CustomField01 { get; set; }
        [DataMember] public string CustomField02 { get; set; }
        [DataMember] public string CustomField03 { get; set; }
        [DataMember] public string CustomField04 { get; set; }
        [DataMember] public string CustomField05 { get; set; }
        [DataMember] public string CustomField06 { get; set; }
        [DataMember] public string CustomField07 { get; set; }
        [DataMember] public string CustomField08 { get; set; }
        [DataMember] public string CustomField09 { get; set; }
        [DataMember] public string CustomField10 { get; set; }
    }

    /// <summary>
    /// Answer of GetLicense. With DataContractSerializer, a part the service leaves out of its
    /// answer stays null here, so callers check both parts before use.
    /// </summary>
    [DataContract]
    public class BCFLicenseService_Return {
        [DataMember] public BCFLicenseService_StatusInfo StatusInfo { get; set; }
        [DataMember] public BCFLicenseService_LicenseInfo LicenseInfo { get; set; }
    }

    public partial class BCFLicenseServiceClient : ClientBase<IBCFLicenseService>, IBCFLicenseService {

        /// <summary>
        /// Binding and address are given in code, so no endpoint is read from the application's
        /// configuration file.
        /// </summary>
        public BCFLicenseServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        /// <summary>
        /// Each method forwards to the channel proxy and blocks until the service answers;
        /// communication failures and faults reach the caller as WCF exceptions.
        /// </summary>
        public string HelloServer(string Name) {
            return base.Channel.HelloServer(Name);
        }

        public string HelloDB() {
            return base.Channel.HelloDB();
        }

        /// <summary>
        /// The three strings are passed on unchanged and in this order.
        /// </summary>
        public BCFLicenseService_Return GetLicense(string sLicenseKey_Enc, string sMachineName_Enc, string sUsername_Enc) {
            return base.Channel.GetLicense(sLicenseKey_Enc, sMachineName_Enc, sUsername_Enc);
        }

        /// <summary>
        /// Unlike GetLicense, this returns only a status, without licence data. The fourteen
        /// strings are passed positionally, so their order must match the service contract.
        /// </summary>
        public BCFLicenseService_StatusInfo ActivateLicense(string sLicenseKey_Enc, string sMachineName_Enc, string sUserName_Enc, string sClientCurrentDate_Enc, string sCustomField01_Enc, string sCustomField02_Enc, string sCustomField03_Enc, string sCustomField04_Enc, string sCustomField05_Enc, string sCustomField06_Enc, string sCustomField07_Enc, string sCustomField08_Enc, string sCustomField09_Enc, string sCustomField10_Enc) {
            return base.Channel.ActivateLicense(sLicenseKey_Enc, sMachineName_Enc, sUserName_Enc, sClientCurrentDate_Enc, sCustomField01_Enc, sCustomField02_Enc, sCustomField03_Enc, sCustomField04_Enc, sCustomField05_Enc, sCustomField06_Enc, sCustomField07_Enc, sCustomField08_Enc, sCustomField09_Enc, sCustomField10_Enc);
        }
    }
}
