namespace Ingress.FccWebService {
    [System.ServiceModel.MessageContractAttribute(WrapperName="WebServiceLogoutResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebServiceLogoutResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string WebServiceLogoutResult;
        
        public WebServiceLogoutResponse() {
        }
        
        public WebServiceLogoutResponse(string WebServiceLogoutResult) {
            this.WebServiceLogoutResult = WebServiceLogoutResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebServiceFCCAPISoapClient : System.ServiceModel.ClientBase<WebServiceFCCAPISoap>, WebServiceFCCAPISoap {
        
        public WebServiceFCCAPISoapClient() {
        }
        
        public WebServiceFCCAPISoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebServiceFCCAPISoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceFCCAPISoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebServiceFCCAPISoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string WebServiceLogin(string Username, string Password) {
            return base.Channel.WebServiceLogin(Username, Password);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCompanyIDResponse WebServiceFCCAPISoap.GetCompanyID(GetCompanyIDRequest request) {
            return base.Channel.GetCompanyID(request);
        }
        
        public string GetCompanyID(WebServiceSoapHeader WebServiceSoapHeader) {
            GetCompanyIDRequest inValue = new GetCompanyIDRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            GetCompanyIDResponse retVal = ((WebServiceFCCAPISoap)(this)).GetCompanyID(inValue);
            return retVal.GetCompanyIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTerminalInfoResponse WebServiceFCCAPISoap.GetTerminalInfo(GetTerminalInfoRequest request) {
            return base.Channel.GetTerminalInfo(request);
        }
        
        public string GetTerminalInfo(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string selectedSerialNo, string LimitStart, string LimitNumber) {
            GetTerminalInfoRequest inValue = new GetTerminalInfoRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.selectedSerialNo = selectedSerialNo;
            inValue.LimitStart = LimitStart;
            inValue.LimitNumber = LimitNumber;
            GetTerminalInfoResponse retVal = ((WebServiceFCCAPISoap)(this)).GetTerminalInfo(inValue);
            return retVal.GetTerminalInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllUserInfoResponse WebServiceFCCAPISoap.GetAllUserInfo(GetAllUserInfoRequest request) {
            return base.Channel.GetAllUserInfo(request);
        }
        
        public string GetAllUserInfo(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string selectedSerialNo, string LimitStart, string LimitNumber) {
            GetAllUserInfoRequest inValue = new GetAllUserInfoRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.selectedSerialNo = selectedSerialNo;
            inValue.LimitStart = LimitStart;
            inValue.LimitNumber = LimitNumber;
            GetAllUserInfoResponse retVal = ((WebServiceFCCAPISoap)(this)).GetAllUserInfo(inValue);
            return retVal.GetAllUserInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFingerprintResponse WebServiceFCCAPISoap.GetFingerprint(GetFingerprintRequest request) {
            return base.Channel.GetFingerprint(request);
        }
        
        public string GetFingerprint(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string UserID, string SerialNo, string AlgoVer) {
            GetFingerprintRequest inValue = new GetFingerprintRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.UserID = UserID;
            inValue.SerialNo = SerialNo;
            inValue.AlgoVer = AlgoVer;
            GetFingerprintResponse retVal = ((WebServiceFCCAPISoap)(this)).GetFingerprint(inValue);
            return retVal.GetFingerprintResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllTransactionResponse WebServiceFCCAPISoap.GetAllTransaction(GetAllTransactionRequest request) {
            return base.Channel.GetAllTransaction(request);
        }
        
        public string GetAllTransaction(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string CheckTimeFrom, string CheckTimeTo, string RecordStartFrom, string LimitRecordShow) {
            GetAllTransactionRequest inValue = new GetAllTransactionRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.CheckTimeFrom = CheckTimeFrom;
            inValue.CheckTimeTo = CheckTimeTo;
            inValue.RecordStartFrom = RecordStartFrom;
            inValue.LimitRecordShow = LimitRecordShow;
            GetAllTransactionResponse retVal = ((WebServiceFCCAPISoap)(this)).GetAllTransaction(inValue);
            return retVal.GetAllTransactionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTransactionByUserIDResponse WebServiceFCCAPISoap.GetTransactionByUserID(GetTransactionByUserIDRequest request) {
            return base.Channel.GetTransactionByUserID(request);
        }
        
        public string GetTransactionByUserID(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string UserID, string CheckTimeFrom, string CheckTimeTo, string RecordStartFrom, string LimitRecordShow) {
            GetTransactionByUserIDRequest inValue = new GetTransactionByUserIDRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.UserID = UserID;
            inValue.CheckTimeFrom = CheckTimeFrom;
            inValue.CheckTimeTo = CheckTimeTo;
            inValue.RecordStartFrom = RecordStartFrom;
            inValue.LimitRecordShow = LimitRecordShow;
            GetTransactionByUserIDResponse retVal = ((WebServiceFCCAPISoap)(this)).GetTransactionByUserID(inValue);
            return retVal.GetTransactionByUserIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTransactionByLogIDResponse WebServiceFCCAPISoap.GetTransactionByLogID(GetTransactionByLogIDRequest request) {
            return base.Channel.GetTransactionByLogID(request);
        }
        
        public string GetTransactionByLogID(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string LastLogID, string RecordStartFrom, string LimitRecordShow) {
            GetTransactionByLogIDRequest inValue = new GetTransactionByLogIDRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.CompanyID = CompanyID;
            inValue.LastLogID = LastLogID;
            inValue.RecordStartFrom = RecordStartFrom;
            inValue.LimitRecordShow = LimitRecordShow;
            GetTransactionByLogIDResponse retVal = ((WebServiceFCCAPISoap)(this)).GetTransactionByLogID(inValue);
            return retVal.GetTransactionByLogIDResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WebServiceLogoutResponse WebServiceFCCAPISoap.WebServiceLogout(WebServiceLogoutRequest request) {
            return base.Channel.WebServiceLogout(request);
        }
        
        public string WebServiceLogout(WebServiceSoapHeader WebServiceSoapHeader, string ST) {
            WebServiceLogoutRequest inValue = new WebServiceLogoutRequest();
            inValue.WebServiceSoapHeader = WebServiceSoapHeader;
            inValue.ST = ST;
            WebServiceLogoutResponse retVal = ((WebServiceFCCAPISoap)(this)).WebServiceLogout(inValue);
            return retVal.WebServiceLogoutResult;
        }
    }
}
