/*
 * Keeps one process registered as the master in a per-user registry value, and uses named Win32
 * mutexes to coordinate access to it. ProcessUtils.IsAlreadyRunning creates a MutexJanitor on the
 * master mutex. The first holder writes its own process ID through MasterPIDStorage; later callers
 * read that ID back and get the master Process, to which OpenFileInEszigno3 can send an OPEN
 * command with WM_COPYDATA. When the master leaves, Commit calls RestoreRegistry. Under a second
 * mutex, RestoreRegistry hands the registry value to the oldest remaining matching process, or
 * deletes it when none is left.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using System.Linq;

namespace Dalbetec.XSign4Net.PI
{
   // PID store handling
   public class MasterPIDStorage
   {
      private static readonly string REGISTRY_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0";
      private static readonly string REG_KEY_MASTER_PID = "MasterPID";
      /// <summary>
      /// Default returned by GetValue when no MasterPID value exists, so the ownership check in
      /// RestoreRegistry fails and nothing is changed.
      /// </summary>
      private static readonly int NO_PROC_ID = -1;
      /// <summary>
      /// Win32 WAIT_TIMEOUT result of WaitForSingleObject; any other result, including an abandoned
      /// mutex, is treated as acquired.
      /// </summary>
      private static readonly int WAIT_TIMEOUT = 0x102;

      /// <summary>
      /// Writable handle kept open from the constructor until RestoreRegistry closes it.
      /// </summary>
      private RegistryKey mKey;

      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);
      
      public int ProcessID { get; set; }

      public bool AlreadyExists { get; set; }
      
      /// <summary>
      /// Overwrites MasterPID with the given ID as a DWORD whatever it held before; the key must
      /// already exist, since OpenSubKey returns null for a missing key rather than creating it.
      /// </summary>
      public MasterPIDStorage(int pid)
      {
         mKey = Registry.CurrentUser.OpenSubKey( REGISTRY_KEY, true);
         mKey.SetValue(REG_KEY_MASTER_PID, pid, RegistryValueKind.DWord);
         ProcessID = pid;
      }

      /// <summary>
      /// Hands the master role over when this process leaves. Example: with matching processes A, B
      /// and the current one, where B started before A, the value becomes B's ID. With no matching
      /// process the value is deleted, and if only the current process matches it is left as is.
      /// Any exception ends the method quietly.
      /// </summary>
      public void RestoreRegistry()
      {
         MutexJanitor mj = null;
         try
         {
            mj = new MutexJanitor(ProcessUtils.MUTEX_PREFIX + "REGISTRY", 
                                               MutexJanitor.StoreMode.DoNotStore);

            // Waits up to five seconds for the registry mutex; on timeout the registry is left
            // untouched, and the finally block still runs.
            uint waitResult = WaitForSingleObject(mj.MutexObject, 5000);
            if (waitResult == WAIT_TIMEOUT) {
               return;
            }

            // The master does not die but eszigno3 instances do.
            // In this case we assume the first started instance will not
            // be closed before other instances are closed. Hence we should
            // find the oldest instance and the registry value will be the
            // pid of this process.

            int masterPid = (int)mKey.GetValue(REG_KEY_MASTER_PID, NO_PROC_ID);
            // Only the recorded master hands over; any other instance leaving changes nothing.
            if (masterPid == ProcessID) {
               List<Process> pList = ProcessUtils.ESzigno3Instances();
               if (pList.Count == 0) {
                  mKey.DeleteValue(REG_KEY_MASTER_PID);
               } else {

                  // Check which process is older.

                  DateTime currStartTime = DateTime.MaxValue;
                  Process proc = null;
                  foreach (Process p in pList)
                  {
                     // The current process is skipped so it cannot name itself; starting from
                     // DateTime.MaxValue, each earlier start time replaces the candidate.
                     if (p.Id != Process.GetCurrentProcess().Id &&
                        p.StartTime < currStartTime) {
                        proc = p;
                        currStartTime = p.StartTime;
                     }
                  }
                  if (proc != null) {
                     // This is the oldest one now. So registry must be updated.
                     mKey.SetValue(REG_KEY_MASTER_PID, proc.Id, RegistryValueKind.DWord);
                  }

               }

            }
            mKey.Close();
         }
         catch (Exception)
         {
         }
         finally
         {
            // Gives back every hold this thread took on the registry mutex (the janitor's and the
            // wait's), so the next instance's wait does not time out.
            while (mj != null && MutexJanitor.ReleaseMutex(mj.MutexObject))
            {
            }
         }
      }

      /// <summary>
      /// Reads the recorded master ID without taking any mutex; throws NullReferenceException when
      /// the value is absent, and the DWORD comes back boxed, hence Convert.ToInt32.
      /// </summary>
      public static int GetMasterPID()
      {
         RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, false);
         object masterPID = key.GetValue( REG_KEY_MASTER_PID);
         key.Close();
         if (masterPID == null)
            throw new NullReferenceException();

         return Convert.ToInt32(masterPID);
      }

   }

   // Mutex handling
   public class MutexJanitor
   {
      /// <summary>
      /// StoreAlways records this process's ID. StoreIfFirst records it only when no other thread
      /// holds the mutex, and otherwise reads the recorded ID into MasterPID. DoNotStore does
      /// neither.
      /// </summary>
      public enum StoreMode
      {
         StoreAlways = 0,
         StoreIfFirst = 1,
         DoNotStore = 2

      }

      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);
      
      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern bool CloseHandle(IntPtr hHandle);
      
      [DllImport("kernel32.dll", SetLastError = true)]
      public  static extern bool ReleaseMutex(IntPtr hMutex);
      
      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

      private static readonly int WAIT_TIMEOUT = 0x102;

      private MasterPIDStorage mPIDstore;
      
      public int MasterPID { get; set; }
      
      public bool AlreadyExists { get; set; }

      public IntPtr MutexObject { get; set; }

      public MutexJanitor(string mutexName, StoreMode storeMode)
      {
         AlreadyExists = false;
         mPIDstore = null;

         IntPtr pMutexAttr = IntPtr.Zero;
         // Requesting initial ownership grants it only to the thread that creates the mutex; for a
         // mutex that already exists, the zero-timeout wait below decides.
         MutexObject = CreateMutex(pMutexAttr, true, mutexName);

         if (MutexObject == IntPtr.Zero)
         {
            throw new Exception
               (string.Format("CreateMutex returned error: {0}!",
                              Marshal.GetLastWin32Error()));
         }

         // A zero-timeout wait tests ownership without blocking: a timeout means another thread
         // holds the mutex. If this thread already owns it, the wait succeeds again and adds a
         // second hold, which RestoreRegistry's release loop undoes. A free existing mutex is
         // acquired and counts as not existing.
         uint waitResult = WaitForSingleObject(MutexObject, 0);
         if (waitResult == WAIT_TIMEOUT)
         {
            AlreadyExists = true;
         }

         if (storeMode == StoreMode.StoreIfFirst && AlreadyExists)
         {
            MasterPID = MasterPIDStorage.GetMasterPID();
         }
         else if (storeMode != StoreMode.DoNotStore)
         {
            // We store the pid we are running with.
            MasterPID = Process.GetCurrentProcess().Id;
            mPIDstore = new MasterPIDStorage(MasterPID);
         }
      }

      /// <summary>
      /// Requires that the constructor stored this process's ID, since only then is mPIDstore set.
      /// </summary>
      public void Commit()
      {
        mPIDstore.RestoreRegistry();
      }

      /// <summary>
      /// Releases the hold when this janitor acquired the mutex; otherwise it only closes the
      /// handle.
      /// </summary>
      ~MutexJanitor()
      {
         if (!AlreadyExists)
            ReleaseMutex(MutexObject);
         else
            CloseHandle(MutexObject);
      }
   }

   // Process utilities
   public class ProcessUtils
   {
      [DllImport("user32.dll", SetLastError = true)]
      public static extern int SendMessageTimeout( 
          IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam, int fuFlags, 
          int uTimeout, out IntPtr lpdwResult);
      
      [DllImport("kernel32.dll", SetLastError = true)]
      private static extern void SetLastError(uint dwErrorCode); 

      private static readonly int ERR_OK = 0 ;	// function executed successfully, no recommended action is necessary
      private static readonly int ERR_NOT_ALL_ASSIGNED = 1300; // "Not all privileges or groups referenced are assigned to the caller."

      public const int WM_COPYDATA = 0x004A; // used by SendMessageTimeout       

      public static readonly string MUTEX_PREFIX = "eszigno3_net_mutex_";

      /// <summary>
      /// Returns true with the master Process when another holder has the master mutex. The janitor
      /// is handed out either way, so the caller controls when it is committed or finalized.
      /// </summary>
      public static bool IsAlreadyRunning(out Process procOut,
          out MutexJanitor masterJani)
      {
         masterJani = new MutexJanitor(MUTEX_PREFIX + "MASTER", 
                                       MutexJanitor.StoreMode.StoreIfFirst);
         if (masterJani.AlreadyExists)
         {
            System.Threading.Thread.Sleep(250);	// wait a little to make sure the master instance has initialized itself
            // Throws ArgumentException if no process with the recorded ID is running.
            procOut = Process.GetProcessById(masterJani.MasterPID);
            return true;
         }
         procOut = null;
         return false;
      }
      

      /// <summary>
      /// Matches by process name and by a main window title containing "3.3."; a process without a
      /// main window has an empty title and is left out.
      /// </summary>
      public static List<Process> ESzigno3Instances() {
          Process[] processList = Process.GetProcessesByName("eszigno3");
          
          List<Process> instances = new List<Process>();

          foreach (Process p in processList)
          {
              if (p.MainWindowTitle.Contains("3.3."))
                  instances.Add(p);
          }
          return instances;
      }


      public struct COPYDATASTRUCT
      {
         public IntPtr dwData;
         public int cbData;
         public IntPtr lpData;
      }

      /// <summary>
      /// The error state is cleared first so that the code read afterwards comes from this call.
      /// Success is judged by that code alone, with 0 and 1300 both accepted.
      /// </summary>
      private static void SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam)
      {
         IntPtr result = IntPtr.Zero;
         int timeout = 5000;	// msec
         const int SMTO_NORMAL = 0x0000;
         uint flags = SMTO_NORMAL;

         SetLastError(0);
         SendMessageTimeout(hWnd, wMsg, wParam, lParam, (int) flags, (int) timeout, out result);
         int lastError = Marshal.GetLastWin32Error();
         if(lastError != ERR_OK && lastError != ERR_NOT_ALL_ASSIGNED)
         {
            throw new Exception
               (string.Format("SendMessage timed out or returned error: {0}!", lastError));
         }
      }

      /// <summary>
      /// Packs "OPEN " plus the file name as UTF-16 without a terminator into a COPYDATASTRUCT and
      /// sends it to the target's main window, passing this process's main window as the sender.
      /// Example: "OPEN a.pdf" is 10 characters, so cbData is 20.
      /// </summary>
      public static void OpenFileInEszigno3( Process eszigno3, string filename)
      {
         bool copyDataStructMarshalled = false;
         IntPtr pCopyDataStruct = IntPtr.Zero;
         try
         {
            pCopyDataStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (COPYDATASTRUCT)));
            COPYDATASTRUCT copyData = new COPYDATASTRUCT();
            string cmdLine = "OPEN " + filename;
            int cmdLineBytes = System.Text.Encoding.Unicode.GetByteCount(cmdLine);
            copyData.lpData = Marshal.AllocHGlobal(cmdLineBytes);
            Marshal.Copy(System.Text.Encoding.Unicode.GetBytes(cmdLine), 0, copyData.lpData, cmdLineBytes);
            copyData.cbData = cmdLineBytes;
            copyData.dwData = IntPtr.Zero;
            Marshal.StructureToPtr(copyData, pCopyDataStruct, false);
            copyDataStructMarshalled = true;

            SendMessage( eszigno3.MainWindowHandle, WM_COPYDATA, Process.GetCurrentProcess().MainWindowHandle, pCopyDataStruct);
         }
         finally
         {
            // DestroyStructure runs only after StructureToPtr has filled the block, so it never
            // reads an unfilled block.
            if (pCopyDataStruct != IntPtr.Zero)
            {
               if (copyDataStructMarshalled)
                  Marshal.DestroyStructure(pCopyDataStruct, typeof (COPYDATASTRUCT));
               
               Marshal.FreeHGlobal(pCopyDataStruct);
            }
         }
      }
   }
}
