using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace PrepareForGame
{
    /// <summary>
    /// Reads and changes the start mode of Windows services and stops them from the command line.
    /// The Win32 calls throw when they fail, so callers can fall back to the registry or to net.
    /// </summary>
    static class ServiceHelper
    {
        private const String CHAR_SPACE = " ";
        private const String CHAR_QUOTE = "\"";
        private const String CHAR_BACKSLASH = "\\";

        private const String STRING_ADVAPI32 = "advapi32.dll";
        private const String STRING_NET = "net";
        private const String STRING_STOP = "stop";
        private const String STRING_START = "Start";
        private const String STRING_SERVICES_KEY = "SYSTEM\\CurrentControlSet\\Services";

        // Leaves a setting of ChangeServiceConfig as it is.
        private const UInt32 SERVICE_NO_CHANGE = 0xFFFFFFFF;
        // QUERY_SERVICE_CONFIG starts with dwServiceType; dwStartType follows it.
        private const Int32 OFFSET_START_TYPE = 4;

        [DllImport(STRING_ADVAPI32, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean QueryServiceConfig(SafeHandle hService, IntPtr lpServiceConfig, Int32 cbBufSize, out Int32 pcbBytesNeeded);

        [DllImport(STRING_ADVAPI32, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern Boolean ChangeServiceConfig(SafeHandle hService, UInt32 nServiceType, UInt32 nStartType, UInt32 nErrorControl,
                                                          String lpBinaryPathName, String lpLoadOrderGroup, IntPtr lpdwTagId, String lpDependencies,
                                                          String lpServiceStartName, String lpPassword, String lpDisplayName);

        public static ServiceStartMode GetServiceStartMode(ServiceController Controller)
        {
            SafeHandle handle = Controller.ServiceHandle;
            Int32 needed = 0;
            // The first call only tells the size of the buffer it needs.
            QueryServiceConfig(handle, IntPtr.Zero, 0, out needed);
            IntPtr buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (!QueryServiceConfig(handle, buffer, needed, out needed))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                return (ServiceStartMode)Marshal.ReadInt32(buffer, OFFSET_START_TYPE);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                handle.Dispose();
            }
        }

        public static ServiceStartMode GetServiceStartModeFromRegistry(String ServiceName, out Boolean NotRead)
        {
            // The Start DWord holds the same numbers as ServiceStartMode.
            Int32 nStart = 0;
            String sStart = RegistryHelper.GetValue(RegistryHelper.RootKey.LocalMachine, STRING_SERVICES_KEY + CHAR_BACKSLASH + ServiceName, STRING_START);
            NotRead = RegistryHelper.ErrorOcurred || !Int32.TryParse(sStart, out nStart);
            return (ServiceStartMode)nStart;
        }

        public static void ChangeStartMode(ServiceController Controller, ServiceStartMode StartMode)
        {
            // Only the start type changes; every other setting is left as it is.
            using (SafeHandle handle = Controller.ServiceHandle)
            {
                if (!ChangeServiceConfig(handle, SERVICE_NO_CHANGE, (UInt32)StartMode, SERVICE_NO_CHANGE,
                                         null, null, IntPtr.Zero, null, null, null, null))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
        }

        public static void ExecuteNetCommand(String ServiceName, NetCommand Command)
        {
            Process netProcess = new Process();
            ProcessStartInfo netProcessStartInfo = new ProcessStartInfo();
            netProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden; //So no window must open
            netProcessStartInfo.FileName = STRING_NET;
            switch (Command)
            {
                case NetCommand.Stop:
                    netProcessStartInfo.Arguments = STRING_STOP;
                    break;
            }
            // For example, Stop on "Spooler" builds: stop "Spooler"
            netProcessStartInfo.Arguments += CHAR_SPACE + CHAR_QUOTE + ServiceName.Replace(CHAR_QUOTE, String.Empty) + CHAR_QUOTE;
            netProcess.StartInfo = netProcessStartInfo;
            // Started and not waited on.
            netProcess.Start();
        }

        public enum NetCommand
        {
            Stop
        }
    }
}
