namespace TORVIVO.Bidder.QualaFen.BraletorWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ToolWebGLDServiceSoap", Namespace="http://tempuri.org/")]
    public partial class ToolWebGLDService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetAllQyInfoOperationCompleted;
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
        public event GetAllQyInfoCompletedEventHandler GetAllQyInfoCompleted;
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllQyInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAllQyInfo(string MiYao, string SoftName, string SecId, string SN, string LoginId, string FilterDanWeiType) {
            object[] results = this.Invoke("GetAllQyInfo", new object[] {
                        MiYao,
                        SoftName,
                        SecId,
                        SN,
                        LoginId,
                        FilterDanWeiType});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
        public System.IAsyncResult BeginGetAllQyInfo(string MiYao, string SoftName, string SecId, string SN, string LoginId, string FilterDanWeiType, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllQyInfo", new object[] {
                        MiYao,
                        SoftName,
                        SecId,
                        SN,
                        LoginId,
                        FilterDanWeiType}, callback, asyncState);
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
        public string EndGetAllQyInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    public delegate void GetAllQyInfoCompletedEventHandler(object sender, GetAllQyInfoCompletedEventArgs e);
}
