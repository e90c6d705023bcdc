using System.CodeDom.Compiler;
using System.ComponentModel;

namespace JalvoBex.EvtaRioService {
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void CheckImageQualityCompletedEventHandler(object sender, CheckImageQualityCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DeleteCompletedEventHandler(object sender, DeleteCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DeleteFileCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DeletePictureCompletedEventHandler(object sender, DeletePictureCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadCompletedEventHandler(object sender, DownloadCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadEncryptedSysCompletedEventHandler(object sender, DownloadEncryptedSysCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadExCompletedEventHandler(object sender, DownloadExCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadExsCompletedEventHandler(object sender, DownloadExsCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadFileCompletedEventHandler(object sender, DownloadFileCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadPictureCompletedEventHandler(object sender, DownloadPictureCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadPictureExCompletedEventHandler(object sender, DownloadPictureExCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void DownloadPicturesExCompletedEventHandler(object sender, DownloadPicturesExCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void EnrollCompletedEventHandler(object sender, EnrollCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetStatusesArrayTableCompletedEventHandler(object sender, GetStatusesArrayTableCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetStatusesCompletedEventHandler(object sender, GetStatusesCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetUserFingerPrintImagesCompletedEventHandler(object sender, GetUserFingerPrintImagesCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetUserStatusArrayTableCompletedEventHandler(object sender, GetUserStatusArrayTableCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetUserStatusCompletedEventHandler(object sender, GetUserStatusCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetUsersArrayTableCompletedEventHandler(object sender, GetUsersArrayTableCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void GetUsersCompletedEventHandler(object sender, GetUsersCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void IdentifyCompletedEventHandler(object sender, IdentifyCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void IsFingerPrintEnrolledCompletedEventHandler(object sender, IsFingerPrintEnrolledCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void RemoveEnrollmentCompletedEventHandler(object sender, RemoveEnrollmentCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void SQLLoadDataCompletedEventHandler(object sender, SQLLoadDataCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void SQLLoadDataCompressedCompletedEventHandler(object sender, SQLLoadDataCompressedCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void SQLLoadDataCompressedXMLCompletedEventHandler(object sender, SQLLoadDataCompressedXMLCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void SQLRunCommandCompletedEventHandler(object sender, SQLRunCommandCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void UpdateUserStatusCompletedEventHandler(object sender, UpdateUserStatusCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void UploadCompletedEventHandler(object sender, UploadCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void UploadPictureCompletedEventHandler(object sender, UploadPictureCompletedEventArgs e);
    [GeneratedCode("System.Web.Services", "4.8.9032.0")]
    public delegate void VerifyCompletedEventHandler(object sender, VerifyCompletedEventArgs e);
}
