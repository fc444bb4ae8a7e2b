// Stand-in for Windows' service control manager, as System.ServiceProcess shows it, with only the
// members the program uses: Mono's System.ServiceProcess throws NotImplementedException on Linux.
// The service database of the stand-in machine is HKLM\SYSTEM\CurrentControlSet\Services. There is
// no manager to give a handle, so the members that need one throw, as Windows does when it refuses
// access, and the program takes its own fallbacks (the registry, net stop).
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    public enum ServiceStartMode
    {
        Boot = 0, System = 1, Automatic = 2, Manual = 3, Disabled = 4
    }

    public enum ServiceControllerStatus
    {
        Stopped = 1, Running = 4
    }

    public class ServiceController
    {
        private const String STRING_SERVICES_KEY = "SYSTEM\\CurrentControlSet\\Services";
        // Windows' ERROR_ACCESS_DENIED.
        private const Int32 ERROR_ACCESS_DENIED = 5;

        public ServiceController(String Name)
        {
            ServiceName = Name;
        }

        public String ServiceName { get; private set; }

        public static ServiceController[] GetServices()
        {
            String[] names = Registry.LocalMachine.OpenSubKey(STRING_SERVICES_KEY).GetSubKeyNames();
            return Array.ConvertAll(names, name => new ServiceController(name));
        }

        public SafeHandle ServiceHandle
        {
            get { throw AccessDenied(); }
        }

        public ServiceControllerStatus Status
        {
            get { throw AccessDenied(); }
        }

        public void Stop()
        {
            throw AccessDenied();
        }

        public void Close()
        {
            // No handle to the manager is ever opened here, so there is nothing to release.
        }

        public void WaitForStatus(ServiceControllerStatus DesiredStatus, TimeSpan Timeout)
        {
            throw AccessDenied();
        }

        private Exception AccessDenied()
        {
            return new InvalidOperationException("Cannot open " + ServiceName + " service.", new Win32Exception(ERROR_ACCESS_DENIED));
        }
    }
}
