/*
 * Builds a plain-text diagnostic report and delivers it by SMTP email or the Windows clipboard.
 * The report holds an error message, an optional extra message and sections about the system,
 * network, application, environment, process and loaded modules. A ReportErrorMode bit mask, fixed
 * at construction, decides which sections appear. The system, network, application and environment
 * sections are captured once, on the first Body, Info, send or copy call; the process and module
 * sections are rebuilt on every Info read. SetCredential must run after the SMTP host and port are
 * configured, and the static ListToString overloads join list items with a separator.
 */
using System;
using System.Collections;
using System.Management;
using System.Diagnostics;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;


namespace HelperLibrary {
	public class ReportError {
		/// <summary>
		/// Shared format for every timestamp in the report: the capture time, the process start
		/// time and the module file times.
		/// </summary>
		private static string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Set at the start of Initialize and never cleared, so the four snapshot sections are
		/// gathered once per instance and later changes on the machine do not show up in them.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// Stays empty until Error receives a changed value, and Info leaves out the ID line while
		/// it is empty.
		/// </summary>
		private Guid id = Guid.Empty;
		/// <summary>
		/// Each section buffer stays null until its Initialize method runs; Info reads a buffer
		/// only when the matching mode bit is set, and that same bit is what caused it to be
		/// filled.
		/// </summary>
		private StringBuilder systemInfo;
		private StringBuilder networkInfo;
		private StringBuilder applicationInfo;
		private StringBuilder environmentInfo;
		private StringBuilder moduleInfo;
		private StringBuilder processInfo;
		/// <summary>
		/// Used by both send methods and reached through the SmtpClient property, where the caller
		/// sets host and port before calling SetCredential or sending.
		/// </summary>
		private SmtpClient smtpClient = new SmtpClient();
		/// <summary>
		/// Replaced by a fresh cache on each call of the three-argument SetCredential, so entries
		/// from an earlier call do not carry over.
		/// </summary>
		private CredentialCache credentialCache = new CredentialCache();
		private ReportErrorMode reportErrorMode;

		private string mainInfo;
		private string error;
		private string from;
		private string to;
		private string subject;

		private string credentialUserName;
		private string credentialPassword;
		private string credentialDomain;
		private Process currentProcess = null;
		/// <summary>
		/// Fetches the current process on first use and hands back the same instance afterwards;
		/// the process and module sections share it, and Refresh is never called on it here.
		/// </summary>
		protected Process CurrentProcess {
			get {
				if (currentProcess == null) {
					currentProcess = System.Diagnostics.Process.GetCurrentProcess();
				}
				return currentProcess;
			}
		}


		public CredentialCache CredentialCache {
			get { return credentialCache; }
		}

		public string CredentialDomain {
			get { return credentialDomain; }
		}

		public string CredentialPassword {
			get { return credentialPassword; }
		}

		public string CredentialUserName {
			get { return credentialUserName; }
		}

		public string Subject {
			get { return subject; }
			set { subject = value; }
		}

		public string To {
			get { return to; }
			set { to = value; }
		}

		public string From {
			get { return from; }
			set { from = value; }
		}

		public SmtpClient SmtpClient {
			get { return smtpClient; }
		}

		public ReportErrorMode ReportErrorMode {
			get { return reportErrorMode; }
		}

		/// <summary>
		/// This parameter is the messae or exception what ever you want to show.
		/// </summary>
		public string Error {
			get { return error; }
			// Only a changed value gets a new ID, so assigning the same text again keeps the old
			// one, while assigning null after a message counts as a change.
			set {
				if (error != value) {
					error = value;
					id = Guid.NewGuid();
				}
			}
		}

		/// <summary>
		/// This parameter use for any Additional message you want to add to the report.
		/// </summary>
		public string MainInfo {
			get { return mainInfo; }
			set { mainInfo = value; }
		}

		public string Body {
			// Puts the error text and a blank line ahead of Info; when Error is null the result is
			// just Info, and Trim removes any leading or trailing whitespace.
			get {
				StringBuilder stringBuilder = new StringBuilder();
				if (!initialized) { Initialize(); }

				if (Error != null) {
					stringBuilder.AppendLine(this.Error);
					stringBuilder.AppendLine();
				}
				stringBuilder.Append(Info);
				return stringBuilder.ToString().Trim();
			}
		}

		public string Info {
			// Sections come out in a fixed order: capture time, ID, MainInfo, then application,
			// environment, system, network, process and module. Each one is preceded by a blank
			// line, because the format puts a newline before the text and AppendLine adds another
			// after it. The capture time is read on every call, so two reads of Info can differ.
			get {
				StringBuilder stringBuilder = new StringBuilder();
				if (!initialized) { Initialize(); }

				stringBuilder.AppendLine(String.Format("CaptureDateTime: {0}", DateTime.Now.ToString(dateTimeFormat)));
				if (id != Guid.Empty) { stringBuilder.AppendLine(String.Format("{0}ID: {1}", Environment.NewLine, id.ToString().ToUpper())); }
				if (MainInfo != null) { stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, MainInfo)); }
				// The test (mode & flag) == flag holds only when that bit is set. For these four
				// sections Initialize tested the same bits, so the buffer being read is never
				// null.
				if ((reportErrorMode & ReportErrorMode.ApplicationInfo) == ReportErrorMode.ApplicationInfo) { stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, applicationInfo.ToString())); }
				if ((reportErrorMode & ReportErrorMode.EnvironmentInfo) == ReportErrorMode.EnvironmentInfo) { stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, environmentInfo.ToString())); }
				if ((reportErrorMode & ReportErrorMode.SystemInfo) == ReportErrorMode.SystemInfo) { stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, systemInfo.ToString())); }
				if ((reportErrorMode & ReportErrorMode.NetworkInfo) == ReportErrorMode.NetworkInfo) { stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, networkInfo.ToString())); }
				// Unlike the four sections above, the process and module sections are rebuilt here
				// on every read, so their figures are current as of this call.
				if ((reportErrorMode & ReportErrorMode.ProcessInfo) == ReportErrorMode.ProcessInfo) { InitializeProcessInfo(); stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, processInfo.ToString())); }
				if ((reportErrorMode & ReportErrorMode.ModuleInfo) == ReportErrorMode.ModuleInfo) { InitializeModuleInfo(); stringBuilder.AppendLine(String.Format("{0}{1}", Environment.NewLine, moduleInfo.ToString())); }

				return stringBuilder.ToString().Trim();
			}
		}


		public ReportError() {
			// Default mask is every section except ModuleInfo: 1 | 2 | 4 | 8 | 32 = 47.
			reportErrorMode = ReportErrorMode.SystemInfo | ReportErrorMode.NetworkInfo | ReportErrorMode.ApplicationInfo | ReportErrorMode.EnvironmentInfo | ReportErrorMode.ProcessInfo;
		}

		/// <summary>
		/// Any combination is accepted. A mask of 0 yields only the capture time, the ID and
		/// MainInfo, and ReportErrorMode.Full (63) adds the module listing as well.
		/// </summary>
		public ReportError(ReportErrorMode ReportErrorMode) {
			reportErrorMode = ReportErrorMode;
		}

		/// <summary>
		/// The returned Guid is the user token given to SendAsync, so a SendCompleted handler on
		/// SmtpClient can match a completion to this call through its UserState. The body is still
		/// built synchronously before the send starts.
		/// </summary>
		public object SendEmailAsync() {
			Guid myGuid = Guid.NewGuid();
			if (!initialized) { Initialize(); }
			// From and To must be set first, because the MailMessage constructor rejects null or
			// empty addresses.
			MailMessage mailMessage = new MailMessage(this.From, this.To, this.Subject, this.Body);
			smtpClient.SendAsync(mailMessage, myGuid);
			return myGuid;
		}

		/// <summary>
		/// Set SMTP (Simple Mail Transfer Protocol) to Null.
		/// </summary>
		public void SetCredential() {
			// Switches the client to the default credentials of the current user; the stored user
			// name, password and domain are left as they were.
			smtpClient.Credentials = null;
			smtpClient.UseDefaultCredentials = true;
		}

		/// <summary>
		/// Set SMTP (Simple Mail Transfer Protocol) Credentials.
		/// </summary>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <param name="domain"></param>
		public void SetCredential(string username, string password, string domain) {
			// The cache entries are keyed on host and port, so the host has to be set before this
			// call; changing the host or port afterwards leaves the entries under the old pair.
			if (smtpClient.Host == null || smtpClient.Host.Length == 0) {
				throw new PException("SMTP Host is invalid.");
			}

			credentialUserName = username;
			credentialPassword = password;
			credentialDomain = domain;

			credentialCache = new CredentialCache();
			// A Basic entry is always added, and a Digest entry only when a domain is supplied.
			credentialCache.Add(smtpClient.Host, smtpClient.Port, "Basic", new NetworkCredential(CredentialUserName, CredentialPassword));
			if (CredentialDomain != null) {
				credentialCache.Add(smtpClient.Host, smtpClient.Port, "Digest", new NetworkCredential(CredentialUserName, CredentialPassword, CredentialDomain));
			}
			smtpClient.UseDefaultCredentials = false;
			smtpClient.Credentials = credentialCache;
		}

		/// <summary>
		/// Set SMTP (Simple Mail Transfer Protocol) Credentials.
		/// </summary>
		/// <param name="username"></param>
		/// <param name="password"></param>
		public void SetCredential(string username, string password) {
			// Passing a null domain means only the Basic entry is added to the cache.
			SetCredential(username, password, null);
		}

		/// <summary>
		/// Sends synchronously; any failure from Send propagates to the caller.
		/// </summary>
		public void SendEmail() {
			if (!initialized) { Initialize(); }
			MailMessage mailMessage = new MailMessage(this.From, this.To, this.Subject, this.Body);
			smtpClient.Send(mailMessage);
		}

		/// <summary>
		/// Clipboard access needs an STA thread. From an MTA caller a new STA thread is started and
		/// never joined, so this method returns before the text is placed and a failure is never
		/// reported back.
		/// </summary>
		public void CopyToClipboard() {
			// Initialize if not Initialize.
			if (!initialized) { Initialize(); }

			// Check that we must use Another Thread.
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) {
				InternalCopyToClipboard();
			} else {
				Thread SetClipboardThread = new Thread(InternalCopyToClipboard);
				SetClipboardThread.SetApartmentState(ApartmentState.STA);
				SetClipboardThread.Start();
			}
		}

		/// <summary>
		/// Every exception is swallowed, so a failed copy is silent. Body always contains at least
		/// the capture time line, so SetText never receives an empty string.
		/// </summary>
		protected void InternalCopyToClipboard() {
			try {
				Clipboard.Clear();
				Clipboard.SetText(this.Body);
			} catch (System.Exception) {
			}
		}

		/// <summary>
		/// This function initialize all aditional information.
		/// </summary>
		protected void Initialize() {
			// Only the four snapshot sections are built here; the process and module sections are
			// built on demand inside Info.
			initialized = true;
			if ((reportErrorMode & ReportErrorMode.SystemInfo) == ReportErrorMode.SystemInfo) { InitializeSystemInfo(); }
			if ((reportErrorMode & ReportErrorMode.NetworkInfo) == ReportErrorMode.NetworkInfo) { InitializeNetworkInfo(); }
			if ((reportErrorMode & ReportErrorMode.ApplicationInfo) == ReportErrorMode.ApplicationInfo) { InitializeApplicationInfo(); }
			if ((reportErrorMode & ReportErrorMode.EnvironmentInfo) == ReportErrorMode.EnvironmentInfo) { InitializeEnvironmentInfo(); }
		}

		/// <summary>
		/// This function initialize System Information.
		/// </summary>
		protected void InitializeSystemInfo() {
			// Each section builder starts with a title line and an underline. Every entry is
			// appended with its newline in front, so the section has no trailing newline. If a
			// read throws, the lines gathered so far stay and an Exception entry is added after
			// them.
			systemInfo = new StringBuilder();
			systemInfo.AppendLine(String.Format("System Information{0}______________________", Environment.NewLine));
			try {
				systemInfo.Append(String.Format("{1}ComputerName: {0}", SystemInformation.ComputerName, Environment.NewLine));
				systemInfo.Append(String.Format("{1}UserName: {0}", SystemInformation.UserName, Environment.NewLine));
				systemInfo.Append(String.Format("{1}BootMode: {0}", SystemInformation.BootMode, Environment.NewLine));
				systemInfo.Append(String.Format("{1}MonitorCount: {0}", SystemInformation.MonitorCount, Environment.NewLine));
				systemInfo.Append(String.Format("{1}PowerLineStatus: {0}", SystemInformation.PowerStatus.PowerLineStatus, Environment.NewLine));
				systemInfo.Append(String.Format("{1}BatteryChargeStatus: {0}", SystemInformation.PowerStatus.BatteryChargeStatus, Environment.NewLine));
				systemInfo.Append(String.Format("{1}Secure: {0}", SystemInformation.Secure, Environment.NewLine));
				systemInfo.Append(String.Format("{1}TerminalServerSession: {0}", SystemInformation.TerminalServerSession, Environment.NewLine));
				systemInfo.Append(String.Format("{1}UserDomainName: {0}", SystemInformation.UserDomainName, Environment.NewLine));
				systemInfo.Append(String.Format("{1}UserInteractive: {0}", SystemInformation.UserInteractive, Environment.NewLine));
				systemInfo.Append(String.Format("{1}WorkingArea: {0}", SystemInformation.WorkingArea, Environment.NewLine));
			} catch (System.Exception e) {
				systemInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This function initialize Network information.
		/// </summary>
		protected void InitializeNetworkInfo() {
			networkInfo = new StringBuilder();
			networkInfo.AppendLine(String.Format("Network Information{0}______________________", Environment.NewLine));
			try {
				networkInfo.Append(String.Format("{1}HostName: {0}", System.Net.Dns.GetHostName(), Environment.NewLine));
				// Resolves addresses for the local host name. The IPAddress[] overload of
				// ListToString is chosen because it matches the argument type exactly, giving
				// output such as "a, b" for two addresses.
				System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
				networkInfo.Append(String.Format("{1}HostAddresses: {0}", ListToString(addresses, ", "), Environment.NewLine));

			} catch (System.Exception e) {
				networkInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This function initialize Application Information.
		/// </summary>
		protected void InitializeApplicationInfo() {
			applicationInfo = new StringBuilder();
			applicationInfo.AppendLine(String.Format("Application Information{0}______________________", Environment.NewLine));
			try {
				applicationInfo.Append(String.Format("{1}CompanyName: {0}", Application.CompanyName, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}ProductName: {0}", Application.ProductName, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}ProductVersion: {0}", Application.ProductVersion, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}CurrentCulture: {0}", Application.CurrentCulture, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}CurrentInputLanguage: {0}", Application.CurrentInputLanguage.LayoutName, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}ExecutablePath: {0}", Application.ExecutablePath, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}StartupPath: {0}", Application.StartupPath, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}UserAppDataPath: {0}", Application.UserAppDataPath, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}UserAppDataRegistry: {0}", Application.UserAppDataRegistry, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}LocalUserAppDataPath: {0}", Application.LocalUserAppDataPath, Environment.NewLine));
				applicationInfo.Append(String.Format("{1}CommonAppDataPath: {0}", Application.CommonAppDataPath, Environment.NewLine));
				// The inner catch handles only UnauthorizedAccessException and drops this one line
				// silently; any other exception falls through to the outer catch and ends the
				// section.
				try {
					applicationInfo.Append(String.Format("{1}CommonAppDataRegistry: {0}", Application.CommonAppDataRegistry, Environment.NewLine));
				} catch (UnauthorizedAccessException) {
					//CommonAppDataRegistry you must have an administrator privileges
				}
			} catch (System.Exception e) {
				applicationInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This function initialize Environment Information.
		/// </summary>
		protected void InitializeEnvironmentInfo() {
			environmentInfo = new StringBuilder();
			environmentInfo.AppendLine(String.Format("Environment Information{0}______________________", Environment.NewLine));
			try {
				environmentInfo.Append(String.Format("{1}OSVersion: {0}", Environment.OSVersion, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}SystemDirectory: {0}", Environment.SystemDirectory, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}.NetFrameworkVersion: {0}", Environment.Version, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}CurrentDirectory: {0}", Environment.CurrentDirectory, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}ProcessorCount: {0}", Environment.ProcessorCount, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}UserInteractive: {0}", Environment.UserInteractive, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}MachineName: {0}", Environment.MachineName, Environment.NewLine));
				environmentInfo.Append(String.Format("{1}UserName: {0}", Environment.UserName, Environment.NewLine));
			} catch (System.Exception e) {
				environmentInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This function initialize Process Information.
		/// </summary>
		protected void InitializeProcessInfo() {
			processInfo = new StringBuilder();
			processInfo.AppendLine(String.Format("Process Information{0}______________________", Environment.NewLine));
			try {
				processInfo.Append(String.Format("{1}ProcessName: {0}", CurrentProcess.ProcessName, Environment.NewLine));
				processInfo.Append(String.Format("{1}MainWindowTitle: {0}", CurrentProcess.MainWindowTitle, Environment.NewLine));
				processInfo.Append(String.Format("{1}BasePriority: {0}", CurrentProcess.BasePriority, Environment.NewLine));
				processInfo.Append(String.Format("{1}PriorityClass: {0}", CurrentProcess.PriorityClass, Environment.NewLine));
				// Only the start time goes through dateTimeFormat; the processor times use the
				// default TimeSpan text.
				processInfo.Append(String.Format("{1}StartTime: {0}", CurrentProcess.StartTime.ToString(dateTimeFormat), Environment.NewLine));
				processInfo.Append(String.Format("{1}TotalProcessorTime: {0}", CurrentProcess.TotalProcessorTime.ToString(), Environment.NewLine));
				processInfo.Append(String.Format("{1}UserProcessorTime: {0}", CurrentProcess.UserProcessorTime.ToString(), Environment.NewLine));
				// Integer division by 1048576 (2^20) truncates to whole megabytes: 52,428,800
				// bytes shows as 50 MB, and 1,048,575 bytes shows as 0 MB.
				processInfo.Append(String.Format("{1}PrivateMemorySize: {0} MB", CurrentProcess.PrivateMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}VirtualMemorySize: {0} MB", CurrentProcess.VirtualMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}WorkingSet: {0} MB", CurrentProcess.WorkingSet64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}PagedMemorySize: {0} MB", CurrentProcess.PagedMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}PagedSystemMemorySize: {0} MB", CurrentProcess.PagedSystemMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}NonpagedSystemMemorySize: {0} MB", CurrentProcess.NonpagedSystemMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}PeakPagedMemorySize: {0} MB", CurrentProcess.PeakPagedMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}PeakVirtualMemorySize: {0} MB", CurrentProcess.PeakVirtualMemorySize64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}PeakWorkingSet: {0} MB", CurrentProcess.PeakWorkingSet64 / (1048576), Environment.NewLine));
				processInfo.Append(String.Format("{1}Threads: {0}", CurrentProcess.Threads.Count, Environment.NewLine));
			} catch (System.Exception e) {
				processInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This function initialize Module Information.
		/// </summary>
		protected void InitializeModuleInfo() {
			moduleInfo = new StringBuilder();
			moduleInfo.AppendLine(String.Format("Module Information{0}______________________", Environment.NewLine));
			try {
				// The module count comes first, and the leading double newline sets each module
				// block apart as a paragraph.
				moduleInfo.Append(String.Format("{1}{1}Modules: {0} >>>", CurrentProcess.Modules.Count, Environment.NewLine));
				FileInfo fileInfo;
				foreach (ProcessModule processModule in CurrentProcess.Modules) {
					moduleInfo.Append(String.Format("{1}{1}ModuleName: {0}", processModule.ModuleName, Environment.NewLine));
					moduleInfo.Append(String.Format("{1}FileName: {0}", processModule.FileVersionInfo.FileName, Environment.NewLine));
					moduleInfo.Append(String.Format("{1}InternalName: {0}", processModule.FileVersionInfo.InternalName, Environment.NewLine));
					moduleInfo.Append(String.Format("{1}CompanyName: {0}", processModule.FileVersionInfo.CompanyName, Environment.NewLine));
					moduleInfo.Append(String.Format("{1}FileVersion: {0}", processModule.FileVersionInfo.FileVersion, Environment.NewLine));
					// Like the process figures, this truncates to whole megabytes, so most small
					// modules show 0 MB.
					moduleInfo.Append(String.Format("{1}ModuleMemorySize: {0} MB", processModule.ModuleMemorySize / (1048576), Environment.NewLine));
					// Creation time, last write time and length are added only when the module
					// file exists on disk; otherwise the block ends at ModuleMemorySize.
					fileInfo = new FileInfo(processModule.FileVersionInfo.FileName);
					if (fileInfo.Exists) {
						//CreationTime
						moduleInfo.Append(String.Format("{1}CreationTime: {0}", fileInfo.CreationTime.ToString(dateTimeFormat), Environment.NewLine));
						moduleInfo.Append(String.Format("{1}LastWriteTime: {0}", fileInfo.LastWriteTime.ToString(dateTimeFormat), Environment.NewLine));
						moduleInfo.Append(String.Format("{1}Length: {0} MB", fileInfo.Length / (1048576), Environment.NewLine));
					}
				}
			} catch (System.Exception e) {
				moduleInfo.AppendLine(String.Format("{1}Exception: {0}", AdvMessageBox.PrintExceptionRec(e), Environment.NewLine));
			}
		}

		/// <summary>
		/// This functio Convert0 a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(IEnumerable list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (object item in list) {
					String itemStr;
					// Convert.ToString turns both null and DBNull into an empty string, so such
					// items contribute no text.
					if (item == null || item is DBNull) {
						itemStr = Convert.ToString(item);
					} else {
						itemStr = item.ToString();
					}
					if (str.Length == 0) {
						str = itemStr;
					} else {
						str += String.Format("{0}{1}", SeparetedStr, itemStr);
					}
				}
			}
			return str;
		}

		/// <summary>
		/// This functio Convert0 a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(IPAddress[] list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (object item in list) {
					String itemStr;
					if (item == null) {
						itemStr = Convert.ToString(item);
					} else {
						itemStr = item.ToString();
					}
					if (str.Length == 0) {
						str = itemStr;
					} else {
						str += String.Format("{0}{1}", SeparetedStr, itemStr);
					}
				}
			}
			return str;
		}

		/// <summary>
		/// This fucntion Convert a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(object[] list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (object item in list) {
					String itemStr;
					if (item == null || item is DBNull) {
						itemStr = Convert.ToString(item);
					} else {
						itemStr = item.ToString();
					}
					if (str.Length == 0) {
						str = itemStr;
					} else {
						str += String.Format("{0}{1}", SeparetedStr, itemStr);
					}
				}
			}
			return str;
		}

		/// <summary>
		/// This fucntion convert a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(int[] list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (int item in list) {
					if (str.Length == 0) {
						str = item.ToString();
					} else {
						str += String.Format("{0}{1}", SeparetedStr, item.ToString());
					}
				}
			}
			return str;
		}

		/// <summary>
		/// This fucntion convert a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(bool[] list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (bool item in list) {
					if (str.Length == 0) {
						str = item.ToString();
					} else {
						str += String.Format("{0}{1}", SeparetedStr, item.ToString());
					}
				}
			}
			return str;
		}

		/// <summary>
		/// This fucntion convert a list to string with selected separator char.
		/// </summary>
		/// <param name="list"> The list</param>
		/// <returns> String of list items with selected separator.</returns>
		public static String ListToString(string[] list, string SeparetedStr) {
			String str = String.Empty;
			if (list != null) {
				foreach (string item in list) {
					if (str.Length == 0) {
						str = item;
					} else {
						str += String.Format("{0}{1}", SeparetedStr, item);
					}
				}
			}
			return str;
		}
	}

	/// <summary>
	/// ReportError-Mode. 
	/// </summary>
	public enum ReportErrorMode {
		SystemInfo = 1,
		NetworkInfo = 2,
		ApplicationInfo = 4,
		EnvironmentInfo = 8,
		ModuleInfo = 16,
		ProcessInfo = 32,
		Full = ReportErrorMode.SystemInfo | ReportErrorMode.NetworkInfo | ReportErrorMode.ApplicationInfo | ReportErrorMode.EnvironmentInfo | ReportErrorMode.ModuleInfo | ReportErrorMode.ProcessInfo
	}
}
