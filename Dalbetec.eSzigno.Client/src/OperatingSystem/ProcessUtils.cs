using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;

namespace Dalbetec.eSzigno.Client.OperatingSystem
{
  public class ProcessUtils
  {
    private static readonly int ERR_OK = 0;
    private static readonly int ERR_NOT_ALL_ASSIGNED = 1300;
    public static readonly String MUTEX_PREFIX = "eszigno3_net_mutex_";

    public struct COPYDATASTRUCT
    {
      public IntPtr dwData;
      public Int32 cbData;
      public IntPtr lpData;
    }

    public const int WM_COPYDATA = 0x4a;
    public const int WM_NULL = 0x0000;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern void SetLastError(UInt32 dwErrorCode);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern int SendMessageTimeout(IntPtr hWnd, int wMsg, 
      IntPtr wParam, IntPtr lParam,
      Int32 fuFlags, Int32 uTimeout, out IntPtr lpdwResult);


    /// <summary>
    /// Returns true with the primary process when another instance owns the master mutex;
    /// masterJani must be kept alive, because its finalizer releases the mutex.
    /// </summary>
    public static bool IsAlreadyRunning(out Process procOut, out MutexJanitor masterJani)
    {
      // this mutex starts to exist if this process is the only or first instance;
      masterJani = new MutexJanitor(MUTEX_PREFIX + "MASTER", MutexJanitor.StoreMode.StoreIfFirst);
      if (masterJani.AlreadyExists)
      {
        // if another instance is still running, it can still be initialize.
        // wait 0.25 second to ensure the most up to date information about the suspected master
        //   process id (pid cannot be 0 here, so the previous version should be gone for sure)
        System.Threading.Thread.Sleep(250);
        // Throws if the recorded PID no longer names a running process, or if the registry value
        // is missing.
        procOut = Process.GetProcessById(masterJani.MasterPID);
        return true;
      }
      else
      {
        procOut = null;
        return false;
      }
    }

    public static List<Process> ESzigno3Instances()
    {
      // Matched by process name and then by a window title containing "3.3.", so other versions
      // are not counted.
      Process[] procs = Process.GetProcessesByName("eszigno3");
      var validProcs = new List<Process>();
      foreach (Process p in procs)
      {
        if (p.MainWindowTitle.Contains("3.3."))   // itt nem valtoztatjuk az utolso szamjegyet
          validProcs.Add(p);
      }
      return validProcs;
    }


    /// <summary>
    /// Probes the target with WM_NULL under a 5 second timeout before sending the real message, so
    /// a hung or vanished window fails fast with an exception.
    /// </summary>
    static void SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam)
    {
      IntPtr result = IntPtr.Zero;
      int SEND_MESSAGE_TIMEOUT = 5 * 1000; // 5 seconds, in miliseconds
      int SEND_FLAGS = 0;

      // first check if the message receiving process is alive - Windows throws
      //   ERROR_NOT_ALL_ASSIGNED if it is misbehaving or ERROR_INVALID_WINDOW_HANDLE if not existing
      SetLastError((UInt32)ERR_OK);
      SendMessageTimeout(hWnd, WM_NULL, IntPtr.Zero, IntPtr.Zero, 
                            SEND_FLAGS, SEND_MESSAGE_TIMEOUT, out result);
      int aliveMsgStatus = Marshal.GetLastWin32Error();
      // 1300 is accepted as well as success; any other code raises.
      if ((aliveMsgStatus != ERR_OK) && 
          (aliveMsgStatus != ERR_NOT_ALL_ASSIGNED))
      {
        throw new Exception(String.Format("SendMessage timed out or returned error: {0}!", aliveMsgStatus));
      }
      
      // if the previous message was sent OK only then send the actual message
      SendMessageTimeout(hWnd, wMsg, wParam, lParam,
                            SEND_FLAGS, SEND_MESSAGE_TIMEOUT, out result);
      int status = Marshal.GetLastWin32Error();
      if ((status != ERR_OK) && 
          (status != ERR_NOT_ALL_ASSIGNED))
      {
        throw new Exception(String.Format("SendMessage timed out or returned error: {0}!", status));
      }
    }

    /// <summary>
    /// Sends "command filename" as UTF-16 bytes via WM_COPYDATA, e.g. "/open a.pdf" gives 22 bytes,
    /// without a terminator, so the receiver must use cbData.
    /// </summary>
    public static void OpenFileInEszigno3(Process eszigno3, string filename, string command)
    {
        var freeMemory = false;
        IntPtr cdsStructurePtr = IntPtr.Zero;
        try
        {

            cdsStructurePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ProcessUtils.COPYDATASTRUCT)));

            ProcessUtils.COPYDATASTRUCT cdsStructure = new ProcessUtils.COPYDATASTRUCT();
            string commandLine = command + " " + filename;
            Int32 commandLineSize = Encoding.Unicode.GetByteCount(commandLine);

            cdsStructure.lpData = Marshal.AllocHGlobal(commandLineSize);
            Marshal.Copy(Encoding.Unicode.GetBytes(commandLine), 0, cdsStructure.lpData, commandLineSize);

            cdsStructure.cbData = commandLineSize;
            cdsStructure.dwData = (IntPtr)0;

            Marshal.StructureToPtr(cdsStructure, cdsStructurePtr, false);
            // Set only after the structure is written, so DestroyStructure never runs on
            // uninitialised memory.
            freeMemory = true;
            ProcessUtils.SendMessage(eszigno3.MainWindowHandle, ProcessUtils.WM_COPYDATA,
                                     Process.GetCurrentProcess().MainWindowHandle, cdsStructurePtr);


        }
        finally
        {
            if (cdsStructurePtr != IntPtr.Zero)
            {
                if (freeMemory)
                {
                    Marshal.DestroyStructure(cdsStructurePtr, typeof(ProcessUtils.COPYDATASTRUCT));
                }
                Marshal.FreeHGlobal(cdsStructurePtr);
            }
        }
    }

  }

}
