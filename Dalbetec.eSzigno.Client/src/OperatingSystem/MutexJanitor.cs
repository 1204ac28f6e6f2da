using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Dalbetec.Localization;

namespace Dalbetec.eSzigno.Client.OperatingSystem
{
    /// <summary>
    /// Wraps a named kernel mutex used to detect the first instance and, optionally, to record its
    /// PID.
    /// </summary>
    public class MutexJanitor
    {
        public enum StoreMode
        {
            StoreAlways   = 0,
            StoreIfFirst  = 1,
            DoNotStore    = 2  
        }

        private MasterPIDStorage mPIDstore;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateMutex(
          IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hHandle);
        
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern UInt32 WaitForSingleObject(IntPtr hHandle,
                                        UInt32 dwMilliseconds);
        private static readonly int WAIT_TIMEOUT = 258;

        public int MasterPID { get; set; }
        public bool AlreadyExists { get; set; }
        public IntPtr MutexObject { get; set; }

        public MutexJanitor(string mutexName, StoreMode storeMode)
        {
          AlreadyExists = false;
          mPIDstore = null;

          IntPtr lpMutexAttributes = IntPtr.Zero;
          // Requesting initial ownership means the first creator owns the mutex; a later caller
          // gets the existing object without owning it.
          MutexObject = CreateMutex(lpMutexAttributes, true, mutexName);
          if (MutexObject == IntPtr.Zero)
            throw new Exception(String.Format("CreateMutex returned error: {0}!", Marshal.GetLastWin32Error()));

          // A zero-timeout wait only probes: WAIT_TIMEOUT means another process owns the mutex, so
          // this is not the first instance.
          if (WaitForSingleObject(MutexObject, 0) == WAIT_TIMEOUT)
            AlreadyExists = true;

          // A later instance reads the primary PID instead of overwriting it; StoreAlways records
          // this process even when it is not first.
          if ((storeMode == StoreMode.StoreIfFirst)
            && (AlreadyExists))
          {
            MasterPID = MasterPIDStorage.GetMasterPID();
          }
          else if (storeMode != StoreMode.DoNotStore)
          {
            MasterPID = Process.GetCurrentProcess().Id;
            mPIDstore = new MasterPIDStorage(MasterPID);
          }
        }


        // this should be called by the mutex creator when it finished its initialization
        //   and it is safe to upgrade the entry in the registry about the master instance;
        // should be manually called because the object isn't automatically garbage collected because
        //   the registry update would need all system resources (file system, user interface system, network)
        //   to be in proper state
        public void Commit()
        {
          if (mPIDstore != null)
            mPIDstore.RestoreRegistry();
        }


        // close the mutex Handle; by waiting for the end of the destructor it is guaranteed,
        //   that the mutex is closed; also it will be restored
        ~MutexJanitor()
        {
          // Only the owner releases; a non-owner just drops its handle.
          if (!AlreadyExists)
            ReleaseMutex(MutexObject);
          else
            CloseHandle(MutexObject); // No mutex down; only clode the mutex OS resource
        }
    }
}
