#pragma warning disable 1591

namespace EBInstaller.TrialWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ValidationServiceSoap", Namespace="http://trial-service.example/")]
    public class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ValidateKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidateKeyExOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddInstallStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddInstallStatusExOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateInstallStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateInstallMACStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateInstallMACStatusExOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTrialDaysLeftOperationCompleted;
        
        private System.Threading.SendOrPostCallback InsertUpdateTrialStatusOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ValidationService() {
            this.Url = global::EBInstaller.Properties.Settings.Default.EBInstaller_TrialWebService_ValidationService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event ValidateKeyCompletedEventHandler ValidateKeyCompleted;
        
        /// <remarks/>
        public event ValidateKeyExCompletedEventHandler ValidateKeyExCompleted;
        
        /// <remarks/>
        public event AddInstallStatusCompletedEventHandler AddInstallStatusCompleted;
        
        /// <remarks/>
        public event AddInstallStatusExCompletedEventHandler AddInstallStatusExCompleted;
        
        /// <remarks/>
        public event UpdateInstallStatusCompletedEventHandler UpdateInstallStatusCompleted;
        
        /// <remarks/>
        public event UpdateInstallMACStatusCompletedEventHandler UpdateInstallMACStatusCompleted;
        
        /// <remarks/>
        public event UpdateInstallMACStatusExCompletedEventHandler UpdateInstallMACStatusExCompleted;
        
        /// <remarks/>
        public event GetTrialDaysLeftCompletedEventHandler GetTrialDaysLeftCompleted;
        
        /// <remarks/>
        public event InsertUpdateTrialStatusCompletedEventHandler InsertUpdateTrialStatusCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/ValidateKey", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidateKey(string userData) {
            object[] results = this.Invoke("ValidateKey", new object[] {
                        userData});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateKeyAsync(string userData) {
            this.ValidateKeyAsync(userData, null);
        }
        
        /// <remarks/>
        public void ValidateKeyAsync(string userData, object userState) {
            if ((this.ValidateKeyOperationCompleted == null)) {
                this.ValidateKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateKeyOperationCompleted);
            }
            this.InvokeAsync("ValidateKey", new object[] {
                        userData}, this.ValidateKeyOperationCompleted, userState);
        }
        
        private void OnValidateKeyOperationCompleted(object arg) {
            if ((this.ValidateKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateKeyCompleted(this, new ValidateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/ValidateKeyEx", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidateKeyEx(string userData, int interfaceSys) {
            object[] results = this.Invoke("ValidateKeyEx", new object[] {
                        userData,
                        interfaceSys});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void ValidateKeyExAsync(string userData, int interfaceSys) {
            this.ValidateKeyExAsync(userData, interfaceSys, null);
        }
        
        /// <remarks/>
        public void ValidateKeyExAsync(string userData, int interfaceSys, object userState) {
            if ((this.ValidateKeyExOperationCompleted == null)) {
                this.ValidateKeyExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateKeyExOperationCompleted);
            }
            this.InvokeAsync("ValidateKeyEx", new object[] {
                        userData,
                        interfaceSys}, this.ValidateKeyExOperationCompleted, userState);
        }
        
        private void OnValidateKeyExOperationCompleted(object arg) {
            if ((this.ValidateKeyExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateKeyExCompleted(this, new ValidateKeyExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/AddInstallStatus", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long AddInstallStatus(string userData) {
            object[] results = this.Invoke("AddInstallStatus", new object[] {
                        userData});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void AddInstallStatusAsync(string userData) {
            this.AddInstallStatusAsync(userData, null);
        }
        
        /// <remarks/>
        public void AddInstallStatusAsync(string userData, object userState) {
            if ((this.AddInstallStatusOperationCompleted == null)) {
                this.AddInstallStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddInstallStatusOperationCompleted);
            }
            this.InvokeAsync("AddInstallStatus", new object[] {
                        userData}, this.AddInstallStatusOperationCompleted, userState);
        }
        
        private void OnAddInstallStatusOperationCompleted(object arg) {
            if ((this.AddInstallStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddInstallStatusCompleted(this, new AddInstallStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/AddInstallStatusEx", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long AddInstallStatusEx(string userData, int interfaceSys) {
            object[] results = this.Invoke("AddInstallStatusEx", new object[] {
                        userData,
                        interfaceSys});
            return ((long)(results[0]));
        }
        
        /// <remarks/>
        public void AddInstallStatusExAsync(string userData, int interfaceSys) {
            this.AddInstallStatusExAsync(userData, interfaceSys, null);
        }
        
        /// <remarks/>
        public void AddInstallStatusExAsync(string userData, int interfaceSys, object userState) {
            if ((this.AddInstallStatusExOperationCompleted == null)) {
                this.AddInstallStatusExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddInstallStatusExOperationCompleted);
            }
            this.InvokeAsync("AddInstallStatusEx", new object[] {
                        userData,
                        interfaceSys}, this.AddInstallStatusExOperationCompleted, userState);
        }
        
        private void OnAddInstallStatusExOperationCompleted(object arg) {
            if ((this.AddInstallStatusExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddInstallStatusExCompleted(this, new AddInstallStatusExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/UpdateInstallStatus", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateInstallStatus(string statusSys, string status) {
            this.Invoke("UpdateInstallStatus", new object[] {
                        statusSys,
                        status});
        }
        
        /// <remarks/>
        public void UpdateInstallStatusAsync(string statusSys, string status) {
            this.UpdateInstallStatusAsync(statusSys, status, null);
        }
        
        /// <remarks/>
        public void UpdateInstallStatusAsync(string statusSys, string status, object userState) {
            if ((this.UpdateInstallStatusOperationCompleted == null)) {
                this.UpdateInstallStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateInstallStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateInstallStatus", new object[] {
                        statusSys,
                        status}, this.UpdateInstallStatusOperationCompleted, userState);
        }
        
        private void OnUpdateInstallStatusOperationCompleted(object arg) {
            if ((this.UpdateInstallStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateInstallStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/UpdateInstallMACStatus", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateInstallMACStatus(string mac, string status) {
            this.Invoke("UpdateInstallMACStatus", new object[] {
                        mac,
                        status});
        }
        
        /// <remarks/>
        public void UpdateInstallMACStatusAsync(string mac, string status) {
            this.UpdateInstallMACStatusAsync(mac, status, null);
        }
        
        /// <remarks/>
        public void UpdateInstallMACStatusAsync(string mac, string status, object userState) {
            if ((this.UpdateInstallMACStatusOperationCompleted == null)) {
                this.UpdateInstallMACStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateInstallMACStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateInstallMACStatus", new object[] {
                        mac,
                        status}, this.UpdateInstallMACStatusOperationCompleted, userState);
        }
        
        private void OnUpdateInstallMACStatusOperationCompleted(object arg) {
            if ((this.UpdateInstallMACStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateInstallMACStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/UpdateInstallMACStatusEx", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateInstallMACStatusEx(string mac, string status, int interfaceSys) {
            this.Invoke("UpdateInstallMACStatusEx", new object[] {
                        mac,
                        status,
                        interfaceSys});
        }
        
        /// <remarks/>
        public void UpdateInstallMACStatusExAsync(string mac, string status, int interfaceSys) {
            this.UpdateInstallMACStatusExAsync(mac, status, interfaceSys, null);
        }
        
        /// <remarks/>
        public void UpdateInstallMACStatusExAsync(string mac, string status, int interfaceSys, object userState) {
            if ((this.UpdateInstallMACStatusExOperationCompleted == null)) {
                this.UpdateInstallMACStatusExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateInstallMACStatusExOperationCompleted);
            }
            this.InvokeAsync("UpdateInstallMACStatusEx", new object[] {
                        mac,
                        status,
                        interfaceSys}, this.UpdateInstallMACStatusExOperationCompleted, userState);
        }
        
        private void OnUpdateInstallMACStatusExOperationCompleted(object arg) {
            if ((this.UpdateInstallMACStatusExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateInstallMACStatusExCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/GetTrialDaysLeft", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTrialDaysLeft(string mac, int interfaceSys) {
            object[] results = this.Invoke("GetTrialDaysLeft", new object[] {
                        mac,
                        interfaceSys});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetTrialDaysLeftAsync(string mac, int interfaceSys) {
            this.GetTrialDaysLeftAsync(mac, interfaceSys, null);
        }
        
        /// <remarks/>
        public void GetTrialDaysLeftAsync(string mac, int interfaceSys, object userState) {
            if ((this.GetTrialDaysLeftOperationCompleted == null)) {
                this.GetTrialDaysLeftOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTrialDaysLeftOperationCompleted);
            }
            this.InvokeAsync("GetTrialDaysLeft", new object[] {
                        mac,
                        interfaceSys}, this.GetTrialDaysLeftOperationCompleted, userState);
        }
        
        private void OnGetTrialDaysLeftOperationCompleted(object arg) {
            if ((this.GetTrialDaysLeftCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTrialDaysLeftCompleted(this, new GetTrialDaysLeftCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://trial-service.example/InsertUpdateTrialStatus", RequestNamespace="http://trial-service.example/", ResponseNamespace="http://trial-service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string InsertUpdateTrialStatus(string userData, int interfaceSys, string installStatus) {
            object[] results = this.Invoke("InsertUpdateTrialStatus", new object[] {
                        userData,
                        interfaceSys,
                        installStatus});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void InsertUpdateTrialStatusAsync(string userData, int interfaceSys, string installStatus) {
            this.InsertUpdateTrialStatusAsync(userData, interfaceSys, installStatus, null);
        }
        
        /// <remarks/>
        public void InsertUpdateTrialStatusAsync(string userData, int interfaceSys, string installStatus, object userState) {
            if ((this.InsertUpdateTrialStatusOperationCompleted == null)) {
                this.InsertUpdateTrialStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInsertUpdateTrialStatusOperationCompleted);
            }
            this.InvokeAsync("InsertUpdateTrialStatus", new object[] {
                        userData,
                        interfaceSys,
                        installStatus}, this.InsertUpdateTrialStatusOperationCompleted, userState);
        }
        
        private void OnInsertUpdateTrialStatusOperationCompleted(object arg) {
            if ((this.InsertUpdateTrialStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InsertUpdateTrialStatusCompleted(this, new InsertUpdateTrialStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ValidateKeyCompletedEventHandler(object sender, ValidateKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ValidateKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ValidateKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ValidateKeyExCompletedEventHandler(object sender, ValidateKeyExCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ValidateKeyExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ValidateKeyExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void AddInstallStatusCompletedEventHandler(object sender, AddInstallStatusCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void AddInstallStatusExCompletedEventHandler(object sender, AddInstallStatusExCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void UpdateInstallStatusCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void UpdateInstallMACStatusCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void UpdateInstallMACStatusExCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetTrialDaysLeftCompletedEventHandler(object sender, GetTrialDaysLeftCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetTrialDaysLeftCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetTrialDaysLeftCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InsertUpdateTrialStatusCompletedEventHandler(object sender, InsertUpdateTrialStatusCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InsertUpdateTrialStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal InsertUpdateTrialStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddInstallStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal AddInstallStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddInstallStatusExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal AddInstallStatusExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public long Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
