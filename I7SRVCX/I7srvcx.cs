/*
 * Console tool that installs or removes a Windows service through the service control manager
 * functions in ADVAPI32. Main takes the mode, the executable path and the service name from its
 * arguments; with no arguments it asks for the mode on the console and waits for Enter at the end.
 * It opens the manager, hands that handle to add or remove, and closes it afterwards. Each step
 * prints its outcome, and the process exits with 0 on success or 9 on failure.
 */
using System;
using System.Runtime.InteropServices;

class I7srvcx
{
	/// <summary>
	/// Mirrors the seven 32-bit fields that ControlService fills in. It is passed by ref only in
	/// remove, and its contents are not read afterwards.
	/// </summary>
	struct SERVICE_STATUS
	{
		int	dwServiceType;
		int	dwCurrentState;
		int	dwControlsAccepted;
		int	dwWin32ExitCode;
		int	dwServiceSpecificExitCode;
		int	dwCheckPoint;
		int	dwWaitHint;
	}

	[DllImport("ADVAPI32.dll")]
	static extern int OpenSCManager(
			string lpMachineName,
			string lpDatabaseName,
			int	dwDesiredAccess
		);

	[DllImport("ADVAPI32.dll")]
	static extern int CreateService(
			int		hSCManager,		//OpenSCManager()
			string	lpServiceName,
			string	lpDisplayName,
			int		dwDesiredAccess,//SERVICE_ALL_ACCESS 大文字
			int		dwServiceType,	//SERVICE_WIN32_OWN_PROCESS 大文字
			int		dwStartType,	//サービスを開始する方法,
									//SERVICE_AUTO_START=2
									//SERVICE_DISABLED=4
									//SERVICE_DEMAND_START=3
									//SERVICE_BOOT_START=0
									//SERVICE_SYSTEM_START=1
			int		dwErrorControl,	//アプリケーションで起動時にエラーが発生した場合の対処
									//SERVICE_ERROR_NORMAL=1
									//SERVICE_ERROR_CRITICAL=3
									//SERVICE_ERROR_IGNORE=0
									//SERVICE_ERROR_SEVERE=2
			string	lpBinaryPathName,	//実行モジュールのファイル名("c:\\windows\\i7srvcw.exe")
			string	lpLoadOrderGroup,	//0
			int		lpdwTagId,	//0
			string	lpDependencies,	//null
			string	lpServiceStartName,	//アカウント名  null
			string	lpPassword		//null
		);

	[DllImport("ADVAPI32.dll")]
	static extern int OpenService(
			int		hSCManager,		//OpenSCManager()
			string	lpServiceName,
			int		dwDesiredAccess
		);

	[DllImport("ADVAPI32.dll")]
	static extern bool StartService(
			int		hService,		//OpenService()
			int		dwNumServiceArgs,	//0
			ref	string	lpServiceArgVectors	//引数列 null
		);

	[DllImport("ADVAPI32.dll")]
	static extern bool DeleteService(
			int		hService		//OpenService()
		);

	[DllImport("ADVAPI32.dll")]
	static extern void CloseServiceHandle(
			int		hSCManager		//OpenSCManager()
		);

	[DllImport("ADVAPI32.dll")]
	static extern bool ControlService(
			int		hService,		//OpenService()
			int		dwControl,		//SERVICE_CONTROL_STOP
			ref SERVICE_STATUS	lpServiceStatus
		);

	[DllImport("kernel32.dll")]
	static extern int GetLastError();

	/// <summary>
	/// Empty suffix inserted into the default program name and into the banner.
	/// </summary>
	static readonly string	framework_s = "";

	static int STANDARD_RIGHTS_REQUIRED	=   0xF0000;
	static int SERVICE_WIN32_OWN_PROCESS	=	0x00000010;
	
	static int SERVICE_QUERY_CONFIG		=	0x00000001;
	static int SERVICE_CHANGE_CONFIG		=	0x00000002;
	static int SERVICE_QUERY_STATUS		=	0x00000004;
	static int SERVICE_ENUMERATE_DEPENDENTS	=	0x00000008;
	static int SERVICE_START				=	0x00000010;
	static int SERVICE_STOP				=	0x00000020;
	static int SERVICE_PAUSE_CONTINUE	=	0x00000040;
	static int SERVICE_INTERROGATE		=	0x00000080;
	static int SERVICE_USER_DEFINED_CONTROL =0x00000100;

	/// <summary>
	/// Evaluates to 0xF0000 | 0x1FF = 0xF01FF, the standard required rights plus all nine service
	/// bits. Every CreateService and OpenService call here uses it.
	/// </summary>
	static int SERVICE_ALL_ACCESS =
		STANDARD_RIGHTS_REQUIRED |
		SERVICE_QUERY_CONFIG |
		SERVICE_CHANGE_CONFIG |
		SERVICE_QUERY_STATUS |
		SERVICE_ENUMERATE_DEPENDENTS |
		SERVICE_START |
		SERVICE_STOP |
		SERVICE_PAUSE_CONTINUE |
		SERVICE_INTERROGATE |
		SERVICE_USER_DEFINED_CONTROL;

	static int Main(string[] arg_sx)
	{
		int		hSCManager;
		int		result = 0;
		int		SC_MANAGER_CONNECT =			1;//0x00000001
		int		SC_MANAGER_CREATE_SERVICE =			2;//0x00000002
		int		SC_MANAGER_ENUMERATE_SERVICE =			4;//0x00000004;
		int		SC_MANAGER_LOCK =	8;//0x00000008;
		int		SC_MANAGER_QUERY_LOCK_STATUS =					16;//0x00000010;
		int		SC_MANAGER_MODIFY_BOOT_CONFIG =					32;//	0x00000020;
		int		SC_MANAGER_ALL_ACCESS;
		ic_z	z = new ic_z();
		string	mode_s;	//"REMOVE","ADD"
		string	file_s;
		string	service_s;

		// Evaluates to 0xF0000 | 0x3F = 0xF003F, the six manager bits plus the standard required
		// rights.
		SC_MANAGER_ALL_ACCESS =
			STANDARD_RIGHTS_REQUIRED |
			SC_MANAGER_CONNECT |
			SC_MANAGER_CREATE_SERVICE |
			SC_MANAGER_ENUMERATE_SERVICE |
			SC_MANAGER_LOCK |
			SC_MANAGER_QUERY_LOCK_STATUS |
			SC_MANAGER_MODIFY_BOOT_CONFIG;

		// Arguments are positional: [0] is the mode, [1] the executable path (upper-cased) and [2]
		// the service name, which defaults to I7SRVC.
		if(2 < arg_sx.Length)
			service_s = arg_sx[2];
		else	service_s = "I7SRVC";

		// The default path is z.os_drive_s followed by the folders I, FILE and SERVICE and the
		// file I7SRVCW.EXE, all joined with z.DIR_S.
		if(1 < arg_sx.Length)
			file_s = arg_sx[1].ToUpper();
		else	file_s = z.os_drive_s + z.DIR_S + "I" + z.DIR_S +
				 "FILE" + z.DIR_S + "SERVICE" + z.DIR_S +
				 "I7SRVCW" + framework_s + ".EXE";

		// When the mode is typed at the console, any answer other than ADD or REMOVE gives result
		// 9 without touching any service.
		if(0 < arg_sx.Length)
			mode_s = arg_sx[0].ToUpper();
		else	{
				Console.WriteLine("I7SRVCXW" + framework_s +
					" service=(" + service_s +
					") program=[" + file_s + "]");
				Console.WriteLine(	"[ADD,REMOVE]");
				mode_s = Console.ReadLine().ToUpper();
			}

		hSCManager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);

		if(0 == hSCManager)
			{
				Console.WriteLine("Error OpenSCManager()=" + GetLastError());
				return	9;
			}

		if("REMOVE" == mode_s)	result = remove(hSCManager,service_s,mode_s);
		else
		if("ADD" == mode_s)		result = add(hSCManager,service_s,file_s);
		else			result = 9;

		CloseServiceHandle(hSCManager);

		// The program waits for Enter only in interactive mode, so the printed messages stay
		// visible.
		if(0 == arg_sx.Length)
			{
				Console.WriteLine("PAUSE");
				mode_s = Console.ReadLine();
			}

		return	result;
	}

	/// <summary>
	/// Creates an own-process, auto-start service with normal error control that runs file_s under
	/// the default account. If creation fails, it opens an existing service of that name instead,
	/// then starts it.
	/// </summary>
	static int add(int hSCManager,
				   string service_s,
				   string file_s)
	{
		int		result = 0;
		int		hService;
		int		dwServiceType = SERVICE_WIN32_OWN_PROCESS;
		int		dwStartType =2;	//サービスを開始する方法,
										//SERVICE_AUTO_START=2
										//SERVICE_DISABLED=4
										//SERVICE_DEMAND_START=3
										//SERVICE_BOOT_START=0
										//SERVICE_SYSTEM_START=1
		int		dwErrorControl = 1;	//アプリケーションで起動時にエラーが発生した場合の対処
										//SERVICE_ERROR_NORMAL=1
										//SERVICE_ERROR_CRITICAL=3
										//SERVICE_ERROR_IGNORE=0
										//SERVICE_ERROR_SEVERE=2
		string	lpServiceArgVectors;

		hService = CreateService(
				hSCManager,		//OpenSCManager()
				service_s,
				service_s,
				SERVICE_ALL_ACCESS,//SERVICE_ALL_ACCESS 大文字
				dwServiceType,	//SERVICE_WIN32_OWN_PROCESS 大文字
				dwStartType,
				dwErrorControl,
				file_s,	//実行モジュールのファイル名("c:\\windows\\i7srvcw.exe")
				null,	//0
				0,	//0
				null,	//null
				null,	//アカウント名  null
				null		//null
			);

		if(0 == hService)
			{
				// Error 1073 is printed as "already exists". Whatever the code, any creation
				// failure still falls through to OpenService.
				if(1073 == GetLastError())
					Console.WriteLine("CreateService("
						+ service_s + ") Allready");

				hService = OpenService(hSCManager,
					service_s,
					SERVICE_ALL_ACCESS);

				if(0 == hService)
					{
						Console.WriteLine("Error OpenService("
							+ service_s +")==" + GetLastError());
						return	9;
					}
			}

			lpServiceArgVectors = null;

			// A start failure with error 1056 is printed as "already running" and keeps result 0;
			// any other start failure sets 9.
			if(true != StartService(hService,0,ref lpServiceArgVectors))
				if(1056 == GetLastError())
					Console.WriteLine("StartService("
						+ service_s + ") Allready");
				else	{
							Console.WriteLine("Error StartService("
								+ service_s +")=" + GetLastError());
							result = 9;
						}
			else	Console.WriteLine("StartService("
					+ service_s + ")[" + file_s + "] OK");

		CloseServiceHandle(hService);

		return	result;
	}

	/// <summary>
	/// Sends a stop control and then deletes the service. The stop outcome is not examined, so
	/// deletion is attempted even when stopping fails.
	/// </summary>
	static int remove(int hSCManager,
					  string service_s,
					  string file_s)
	{
		int		SERVICE_CONTROL_STOP =	1;
		int		hService;
		int		result = 0;
		SERVICE_STATUS	lpServiceStatus = new SERVICE_STATUS();

		hService = OpenService(hSCManager,
								service_s,
								SERVICE_ALL_ACCESS);
		if(0 == hService)
			if(1060 == GetLastError())
				{
					Console.WriteLine("StartService("+ service_s + ") Not Found");
					return	9;
				}
			else	{
						Console.WriteLine("Error1 OpenService("
							+ service_s +")==" + GetLastError());
						return	9;
					}

		ControlService(hService,
					   SERVICE_CONTROL_STOP,
						ref lpServiceStatus
					  );

		// The handle used for the stop is closed, and a fresh one is opened for DeleteService.
		CloseServiceHandle(hService);

		hService = OpenService(hSCManager,
								service_s,
								SERVICE_ALL_ACCESS);
		if(0 == hService)
			{
				Console.WriteLine("Error2 OpenService("
					+ service_s +")==" + GetLastError());
				return	9;
			}

		if(true != DeleteService(hService))
			{
				Console.WriteLine("Error DeleteService("
					+ service_s +")==" + GetLastError());
				result = 9;
			}
		else	Console.WriteLine("DeleteService("
				+ service_s + ") OK");

		CloseServiceHandle(hService);

		return	result;
	}
}
