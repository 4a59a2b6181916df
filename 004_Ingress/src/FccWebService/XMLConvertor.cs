using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ingress.FccWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WebServiceSoapHeader : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string wSUsernameField;
        
        private string wSPasswordField;
        
        private string securityTokenField;
        
        private System.Xml.XmlAttribute[] anyAttrField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string WSUsername {
            get {
                return this.wSUsernameField;
            }
            set {
                this.wSUsernameField = value;
                this.RaisePropertyChanged("WSUsername");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string WSPassword {
            get {
                return this.wSPasswordField;
            }
            set {
                this.wSPasswordField = value;
                this.RaisePropertyChanged("WSPassword");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string SecurityToken {
            get {
                return this.securityTokenField;
            }
            set {
                this.securityTokenField = value;
                this.RaisePropertyChanged("SecurityToken");
            }
        }
        
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
                this.RaisePropertyChanged("AnyAttr");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCompanyID", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetCompanyIDRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        public GetCompanyIDRequest() {
        }
        
        public GetCompanyIDRequest(WebServiceSoapHeader WebServiceSoapHeader) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCompanyIDResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetCompanyIDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetCompanyIDResult;
        
        public GetCompanyIDResponse() {
        }
        
        public GetCompanyIDResponse(string GetCompanyIDResult) {
            this.GetCompanyIDResult = GetCompanyIDResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTerminalInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTerminalInfoRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string selectedSerialNo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string LimitStart;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string LimitNumber;
        
        public GetTerminalInfoRequest() {
        }
        
        public GetTerminalInfoRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string selectedSerialNo, string LimitStart, string LimitNumber) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.selectedSerialNo = selectedSerialNo;
            this.LimitStart = LimitStart;
            this.LimitNumber = LimitNumber;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTerminalInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTerminalInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetTerminalInfoResult;
        
        public GetTerminalInfoResponse() {
        }
        
        public GetTerminalInfoResponse(string GetTerminalInfoResult) {
            this.GetTerminalInfoResult = GetTerminalInfoResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllUserInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAllUserInfoRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string selectedSerialNo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string LimitStart;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string LimitNumber;
        
        public GetAllUserInfoRequest() {
        }
        
        public GetAllUserInfoRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string selectedSerialNo, string LimitStart, string LimitNumber) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.selectedSerialNo = selectedSerialNo;
            this.LimitStart = LimitStart;
            this.LimitNumber = LimitNumber;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllUserInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAllUserInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetAllUserInfoResult;
        
        public GetAllUserInfoResponse() {
        }
        
        public GetAllUserInfoResponse(string GetAllUserInfoResult) {
            this.GetAllUserInfoResult = GetAllUserInfoResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFingerprint", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetFingerprintRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string UserID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SerialNo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string AlgoVer;
        
        public GetFingerprintRequest() {
        }
        
        public GetFingerprintRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string UserID, string SerialNo, string AlgoVer) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.UserID = UserID;
            this.SerialNo = SerialNo;
            this.AlgoVer = AlgoVer;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFingerprintResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetFingerprintResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetFingerprintResult;
        
        public GetFingerprintResponse() {
        }
        
        public GetFingerprintResponse(string GetFingerprintResult) {
            this.GetFingerprintResult = GetFingerprintResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllTransaction", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAllTransactionRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CheckTimeFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string CheckTimeTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string RecordStartFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string LimitRecordShow;
        
        public GetAllTransactionRequest() {
        }
        
        public GetAllTransactionRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string CheckTimeFrom, string CheckTimeTo, string RecordStartFrom, string LimitRecordShow) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.CheckTimeFrom = CheckTimeFrom;
            this.CheckTimeTo = CheckTimeTo;
            this.RecordStartFrom = RecordStartFrom;
            this.LimitRecordShow = LimitRecordShow;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllTransactionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetAllTransactionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetAllTransactionResult;
        
        public GetAllTransactionResponse() {
        }
        
        public GetAllTransactionResponse(string GetAllTransactionResult) {
            this.GetAllTransactionResult = GetAllTransactionResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTransactionByUserID", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTransactionByUserIDRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string UserID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string CheckTimeFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string CheckTimeTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string RecordStartFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string LimitRecordShow;
        
        public GetTransactionByUserIDRequest() {
        }
        
        public GetTransactionByUserIDRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string UserID, string CheckTimeFrom, string CheckTimeTo, string RecordStartFrom, string LimitRecordShow) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.UserID = UserID;
            this.CheckTimeFrom = CheckTimeFrom;
            this.CheckTimeTo = CheckTimeTo;
            this.RecordStartFrom = RecordStartFrom;
            this.LimitRecordShow = LimitRecordShow;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTransactionByUserIDResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTransactionByUserIDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetTransactionByUserIDResult;
        
        public GetTransactionByUserIDResponse() {
        }
        
        public GetTransactionByUserIDResponse(string GetTransactionByUserIDResult) {
            this.GetTransactionByUserIDResult = GetTransactionByUserIDResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTransactionByLogID", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTransactionByLogIDRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CompanyID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string LastLogID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string RecordStartFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string LimitRecordShow;
        
        public GetTransactionByLogIDRequest() {
        }
        
        public GetTransactionByLogIDRequest(WebServiceSoapHeader WebServiceSoapHeader, string CompanyID, string LastLogID, string RecordStartFrom, string LimitRecordShow) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.CompanyID = CompanyID;
            this.LastLogID = LastLogID;
            this.RecordStartFrom = RecordStartFrom;
            this.LimitRecordShow = LimitRecordShow;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetTransactionByLogIDResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetTransactionByLogIDResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GetTransactionByLogIDResult;
        
        public GetTransactionByLogIDResponse() {
        }
        
        public GetTransactionByLogIDResponse(string GetTransactionByLogIDResult) {
            this.GetTransactionByLogIDResult = GetTransactionByLogIDResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="WebServiceLogout", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class WebServiceLogoutRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public WebServiceSoapHeader WebServiceSoapHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ST;
        
        public WebServiceLogoutRequest() {
        }
        
        public WebServiceLogoutRequest(WebServiceSoapHeader WebServiceSoapHeader, string ST) {
            this.WebServiceSoapHeader = WebServiceSoapHeader;
            this.ST = ST;
        }
    }
}
