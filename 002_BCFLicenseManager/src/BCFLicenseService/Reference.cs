namespace BCFLicenseManager.BCFLicenseService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="BCFLicenseService.IBCFLicenseService")]
    public interface IBCFLicenseService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBCFLicenseService/HelloServer", ReplyAction="http://tempuri.org/IBCFLicenseService/HelloServerResponse")]
        string HelloServer(string Name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBCFLicenseService/HelloDB", ReplyAction="http://tempuri.org/IBCFLicenseService/HelloDBResponse")]
        string HelloDB();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBCFLicenseService/GetLicense", ReplyAction="http://tempuri.org/IBCFLicenseService/GetLicenseResponse")]
        BCFLicenseManager.BCFLicenseService.BCFLicenseService_Return GetLicense(string sLicenseKey_Enc, string sMachineName_Enc, string sUsername_Enc);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IBCFLicenseService/ActivateLicense", ReplyAction="http://tempuri.org/IBCFLicenseService/ActivateLicenseResponse")]
        BCFLicenseManager.BCFLicenseService.BCFLicenseService_StatusInfo ActivateLicense(string sLicenseKey_Enc, string sMachineName_Enc, string sUserName_Enc, string sClientCurrentDate_Enc, string sCustomField01_Enc, string sCustomField02_Enc, string sCustomField03_Enc, string sCustomField04_Enc, string sCustomField05_Enc, string sCustomField06_Enc, string sCustomField07_Enc, string sCustomField08_Enc, string sCustomField09_Enc, string sCustomField10_Enc);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IBCFLicenseServiceChannel : BCFLicenseManager.BCFLicenseService.IBCFLicenseService, System.ServiceModel.IClientChannel {
    }
}
