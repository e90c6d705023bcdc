// The generated SOAP proxy of the server web service, of which CompletedEventHandlers.cs is the
// surviving part: the methods the data layer calls, and the completed-event arguments that file
// names. Results of methods nothing here calls are kept as object.
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace JalvoBex.EvtaRioService {
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class Service : SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback SQLLoadDataOperationCompleted;

        public event SQLLoadDataCompletedEventHandler SQLLoadDataCompleted;

        [SoapDocumentMethod("http://tempuri.org/SQLLoadData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] SQLLoadData(byte[] query) {
            object[] results = this.Invoke("SQLLoadData", new object[] { query });
            return ((byte[])(results[0]));
        }

        public void SQLLoadDataAsync(byte[] query) {
            this.SQLLoadDataAsync(query, null);
        }

        public void SQLLoadDataAsync(byte[] query, object userState) {
            if ((this.SQLLoadDataOperationCompleted == null)) {
                this.SQLLoadDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSQLLoadDataOperationCompleted);
            }
            this.InvokeAsync("SQLLoadData", new object[] { query }, this.SQLLoadDataOperationCompleted, userState);
        }

        private void OnSQLLoadDataOperationCompleted(object arg) {
            if ((this.SQLLoadDataCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.SQLLoadDataCompleted(this, new SQLLoadDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethod("http://tempuri.org/SQLLoadDataCompressedXML", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] SQLLoadDataCompressedXML(byte[] query) {
            object[] results = this.Invoke("SQLLoadDataCompressedXML", new object[] { query });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/SQLRunCommand", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SQLRunCommand(byte[] query) {
            object[] results = this.Invoke("SQLRunCommand", new object[] { query });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DeletePicture", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeletePicture(string fileName) {
            object[] results = this.Invoke("DeletePicture", new object[] { fileName });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/UploadPicture", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UploadPicture(byte[] picture, string fileName) {
            object[] results = this.Invoke("UploadPicture", new object[] { picture, fileName });
            return ((bool)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/Download", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] Download(int organizationSys, string fileName) {
            object[] results = this.Invoke("Download", new object[] { organizationSys, fileName });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DownloadPictureEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadPictureEx(string fileName, int width, int height) {
            object[] results = this.Invoke("DownloadPictureEx", new object[] { fileName, width, height });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/DownloadPicturesEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadPicturesEx(string[] fileNames, int width, int height) {
            object[] results = this.Invoke("DownloadPicturesEx", new object[] { fileNames, width, height });
            return ((byte[])(results[0]));
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class CheckImageQualityCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CheckImageQualityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DeleteCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DeletePictureCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DeletePictureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadEncryptedSysCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadEncryptedSysCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadExCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadExsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadExsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadFileCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadPictureCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadPictureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadPictureExCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadPictureExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class DownloadPicturesExCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal DownloadPicturesExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class EnrollCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal EnrollCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetStatusesArrayTableCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetStatusesArrayTableCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetStatusesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetStatusesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUserFingerPrintImagesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUserFingerPrintImagesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUserStatusArrayTableCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUserStatusArrayTableCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUserStatusCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUserStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUsersArrayTableCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUsersArrayTableCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class GetUsersCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class IdentifyCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal IdentifyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class IsFingerPrintEnrolledCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal IsFingerPrintEnrolledCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class RemoveEnrollmentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RemoveEnrollmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class SQLLoadDataCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SQLLoadDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class SQLLoadDataCompressedCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SQLLoadDataCompressedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class SQLLoadDataCompressedXMLCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SQLLoadDataCompressedXMLCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class SQLRunCommandCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SQLRunCommandCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class UpdateUserStatusCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UpdateUserStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class UploadCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UploadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class UploadPictureCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UploadPictureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class VerifyCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal VerifyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public object Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object)(this.results[0]));
            }
        }
    }
}
