namespace Ingress.FccWebService {
    
    // The service contract of the FCC web service, which its client (Reference.cs) implements:
    // the login and the wrapped operations, as the client calls them.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FccWebService.WebServiceFCCAPISoap")]
    public interface WebServiceFCCAPISoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WebServiceLogin", ReplyAction="*")]
        string WebServiceLogin(string Username, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetCompanyID", ReplyAction="*")]
        GetCompanyIDResponse GetCompanyID(GetCompanyIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTerminalInfo", ReplyAction="*")]
        GetTerminalInfoResponse GetTerminalInfo(GetTerminalInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAllUserInfo", ReplyAction="*")]
        GetAllUserInfoResponse GetAllUserInfo(GetAllUserInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetFingerprint", ReplyAction="*")]
        GetFingerprintResponse GetFingerprint(GetFingerprintRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetAllTransaction", ReplyAction="*")]
        GetAllTransactionResponse GetAllTransaction(GetAllTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTransactionByUserID", ReplyAction="*")]
        GetTransactionByUserIDResponse GetTransactionByUserID(GetTransactionByUserIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetTransactionByLogID", ReplyAction="*")]
        GetTransactionByLogIDResponse GetTransactionByLogID(GetTransactionByLogIDRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/WebServiceLogout", ReplyAction="*")]
        WebServiceLogoutResponse WebServiceLogout(WebServiceLogoutRequest request);
    }
}
