/*
 * Wraps the Win32 service control manager API through advapi32 P/Invoke. Each public method opens
 * a manager handle, opens or creates the named service with only the rights it needs, makes one
 * native call and closes both handles in finally blocks. Most operations go through Use, which
 * turns a failed call into a Win32Exception built by Failure unless the error matches the one the
 * caller tolerates. That is how starting a running service or stopping a stopped one passes
 * quietly. The status queries return the SERVICE_STATUS or SERVICE_STATUS_PROCESS data that the
 * native call filled in.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Neurotec.LicenseCommon
{
	/// <summary>
	/// Installs, starts, stops, removes and queries services through the service control manager.
	/// Every failure throws a Win32Exception carrying the error the manager reported.
	/// </summary>
	public static class WindowsServices
	{
		#region Public types

		/// <summary>
		/// Values are the service manager's SERVICE_* states, so a queried state casts directly.
		/// </summary>
		public enum ServiceStatus
		{
			ServiceStopped = 0x00000001,
			ServiceStartPending = 0x00000002,
			ServiceStopPending = 0x00000003,
			ServiceRunning = 0x00000004,
			ServiceContinuePending = 0x00000005,
			ServicePausePending = 0x00000006,
			ServicePaused = 0x00000007
		}

		/// <summary>
		/// Layout of SERVICE_STATUS_PROCESS. ProcessId is 0 while the service has no process.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ServiceStatusProcess
		{
			/// <summary>
			/// Fields must keep the native order. The int-backed CurrentState enum is 4 bytes, the
			/// same size as the native DWORD.
			/// </summary>
			public uint ServiceType;
			public ServiceStatus CurrentState;
			public uint ControlsAccepted;
			public uint Win32ExitCode;
			public uint ServiceSpecificExitCode;
			public uint CheckPoint;
			public uint WaitHint;
			public uint ProcessId;
			public uint ServiceFlags;
		}

		#endregion

		#region Native

		/// <summary>
		/// Mirrors SERVICE_STATUS, which is the first seven fields of SERVICE_STATUS_PROCESS.
		/// ControlService and QueryServiceStatus take this shorter structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct ServiceStatusNative
		{
			public uint ServiceType;
			public ServiceStatus CurrentState;
			public uint ControlsAccepted;
			public uint Win32ExitCode;
			public uint ServiceSpecificExitCode;
			public uint CheckPoint;
			public uint WaitHint;
		}

		/// <summary>
		/// Each request below asks for only the access rights its native call needs.
		/// </summary>
		private const uint ScManagerConnect = 0x0001;
		private const uint ScManagerCreateService = 0x0002;
		private const uint ServiceQueryStatus = 0x0004;
		private const uint ServiceStart = 0x0010;
		private const uint ServiceStop = 0x0020;
		private const uint ServiceAllAccess = 0xF01FF;
		private const uint Delete = 0x10000;
		private const uint ServiceWin32OwnProcess = 0x00000010;
		private const uint ServiceAutoStart = 0x00000002;
		private const uint ServiceErrorNormal = 0x00000001;
		private const uint ServiceControlStop = 0x00000001;
		private const int ScStatusProcessInfo = 0;
		private const int ErrorServiceAlreadyRunning = 1056;
		private const int ErrorServiceDoesNotExist = 1060;
		private const int ErrorServiceNotActive = 1062;

		/// <summary>
		/// The A entry points with CharSet.Ansi marshal names as ANSI strings. SetLastError lets
		/// Marshal.GetLastWin32Error read the failure code afterwards.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "OpenSCManagerA", CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

		[DllImport("advapi32.dll", EntryPoint = "CreateServiceA", CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern IntPtr CreateService(IntPtr scManager, string serviceName, string displayName, uint desiredAccess,
			uint serviceType, uint startType, uint errorControl, string binaryPathName, string loadOrderGroup, IntPtr tagId,
			string dependencies, string serviceStartName, string password);

		[DllImport("advapi32.dll", EntryPoint = "OpenServiceA", CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern IntPtr OpenService(IntPtr scManager, string serviceName, uint desiredAccess);

		[DllImport("advapi32.dll", EntryPoint = "StartServiceA", CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern bool StartServiceNative(IntPtr service, uint numServiceArgs, string[] serviceArgVectors);

		[DllImport("advapi32.dll", EntryPoint = "ControlService", SetLastError = true)]
		private static extern bool ControlService(IntPtr service, uint control, ref ServiceStatusNative status);

		[DllImport("advapi32.dll", EntryPoint = "DeleteService", SetLastError = true)]
		private static extern bool DeleteService(IntPtr service);

		[DllImport("advapi32.dll", EntryPoint = "QueryServiceStatus", SetLastError = true)]
		private static extern bool QueryServiceStatusNative(IntPtr service, ref ServiceStatusNative status);

		[DllImport("advapi32.dll", EntryPoint = "QueryServiceStatusEx", SetLastError = true)]
		private static extern bool QueryServiceStatusEx(IntPtr service, int infoLevel, ref ServiceStatusProcess buffer, int bufferSize, out int bytesNeeded);

		[DllImport("advapi32.dll", EntryPoint = "CloseServiceHandle", SetLastError = true)]
		private static extern bool CloseServiceHandle(IntPtr handle);

		#endregion

		#region Public methods

		/// <summary>
		/// Query-status access is enough to prove that the service exists; the handle is not used
		/// for anything else.
		/// </summary>
		public static bool IsServiceInstalled(string name)
		{
			IntPtr scManager = OpenManager(ScManagerConnect);
			try
			{
				IntPtr service = OpenService(scManager, name, ServiceQueryStatus);
				if (service == IntPtr.Zero)
				{
					int error = Marshal.GetLastWin32Error();
					// Only "does not exist" means false. Other failures, such as missing rights,
					// throw.
					if (error == ErrorServiceDoesNotExist) return false;
					throw Failure("open", name, error);
				}
				CloseServiceHandle(service);
				return true;
			}
			finally
			{
				CloseServiceHandle(scManager);
			}
		}

		public static void InstallService(string name, string displayName, string path)
		{
			// Creating a service needs the create-service right on the manager as well as connect.
			IntPtr scManager = OpenManager(ScManagerConnect | ScManagerCreateService);
			// The call below passes null for group, dependencies and account. A null account name
			// makes the service run as LocalSystem.
			try
			{
				// The path is quoted so that folders with spaces are not split into arguments.
				IntPtr service = CreateService(scManager, name, displayName, ServiceAllAccess, ServiceWin32OwnProcess,
					ServiceAutoStart, ServiceErrorNormal, "\"" + path + "\"", null, IntPtr.Zero, null, null, null);
				// The handle is needed only to detect failure, so it is closed at once.
				if (service == IntPtr.Zero) throw Failure("install", name, Marshal.GetLastWin32Error());
				CloseServiceHandle(service);
			}
			finally
			{
				CloseServiceHandle(scManager);
			}
		}

		/// <summary>
		/// Zero arguments with a null vector starts the service without arguments.
		/// </summary>
		public static void StartService(string name)
		{
			// A service that already runs is left as it is.
			Use(name, ServiceStart, "start", service => StartServiceNative(service, 0, null), ErrorServiceAlreadyRunning);
		}

		/// <summary>
		/// The local status is captured by the lambda and receives the last status ControlService
		/// reports; it is not returned.
		/// </summary>
		public static void StopService(string name)
		{
			// A service that is not running counts as stopped.
			var status = new ServiceStatusNative();
			// ControlService returns once the stop request is delivered, so a caller that needs
			// the stopped state has to poll QueryServiceStatus.
			Use(name, ServiceStop, "stop", service => ControlService(service, ServiceControlStop, ref status), ErrorServiceNotActive);
		}

		/// <summary>
		/// DeleteService only marks the service for deletion; it goes away once it has stopped and
		/// its open handles are closed.
		/// </summary>
		public static void RemoveService(string name)
		{
			// The method group fits Func<IntPtr, bool> directly. Passing 0 as the tolerated error
			// means no failure code is tolerated.
			Use(name, Delete, "remove", DeleteService, 0);
		}

		public static ServiceStatus QueryServiceStatus(string name)
		{
			var status = new ServiceStatusNative();
			// The lambda writes into the captured local, which Use fills before it returns.
			// CurrentState then casts straight from the native value.
			Use(name, ServiceQueryStatus, "query", service => QueryServiceStatusNative(service, ref status), 0);
			return status.CurrentState;
		}

		public static void QueryServiceStatus(string name, out ServiceStatusProcess status)
		{
			// A lambda cannot capture an out parameter, so result collects the data and is copied
			// to status afterwards.
			var result = new ServiceStatusProcess();
			int needed;
			// The buffer size is Marshal.SizeOf of the nine-uint struct: 36 bytes, exactly one
			// SERVICE_STATUS_PROCESS.
			Use(name, ServiceQueryStatus, "query", service => QueryServiceStatusEx(service, ScStatusProcessInfo, ref result,
				Marshal.SizeOf(typeof(ServiceStatusProcess)), out needed), 0);
			status = result;
		}

		#endregion

		#region Private methods

		private static IntPtr OpenManager(uint access)
		{
			// Null machine and database names open the active service database of the local
			// computer.
			IntPtr scManager = OpenSCManager(null, null, access);
			if (scManager == IntPtr.Zero)
			{
				int error = Marshal.GetLastWin32Error();
				// The inner Win32Exception only supplies the system message for the code. The
				// thrown one carries the code as NativeErrorCode.
				throw new Win32Exception(error, string.Format("Failed to open the service manager: {0} (error {1})", new Win32Exception(error).Message, error));
			}
			return scManager;
		}

		/// <summary>
		/// Opens the service with the given access and runs call on it. A failing call throws unless its
		/// error is the tolerated one.
		/// </summary>
		private static void Use(string name, uint access, string operation, Func<IntPtr, bool> call, int toleratedError)
		{
			// The manager needs only connect here; the service access comes from the caller.
			IntPtr scManager = OpenManager(ScManagerConnect);
			try
			{
				IntPtr service = OpenService(scManager, name, access);
				// The error is read right after the failing OpenService, before CloseServiceHandle
				// in the finally can overwrite the last error.
				if (service == IntPtr.Zero) throw Failure(operation, name, Marshal.GetLastWin32Error());
				try
				{
					// A false result means failure. The code is read here, before the finally
					// blocks make more native calls.
					if (!call(service))
					{
						int error = Marshal.GetLastWin32Error();
						if (error != toleratedError) throw Failure(operation, name, error);
					}
				}
				finally
				{
					// Handles close in reverse order of opening, service first and then manager,
					// even when Failure throws.
					CloseServiceHandle(service);
				}
			}
			finally
			{
				CloseServiceHandle(scManager);
			}
		}

		/// <summary>
		/// Failure("stop", "svc", n) gives "Failed to stop service svc: " followed by the system
		/// text for n and " (error n)".
		/// </summary>
		private static Win32Exception Failure(string operation, string name, int error)
		{
			return new Win32Exception(error, string.Format("Failed to {0} service {1}: {2} (error {3})",
				operation, name, new Win32Exception(error).Message, error));
		}

		#endregion
	}
}
