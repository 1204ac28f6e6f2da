using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Dalbetec.eSzigno.Client.OperatingSystem
{
    /// <summary>
    /// Keeps the PID of the primary instance in HKCU so a later instance can find it; several
    /// instances may share the one registry value.
    /// </summary>
    public class MasterPIDStorage
    {
        private RegistryKey mKey;
        private static readonly string REGISTRY_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0";
        private static readonly string REG_KEY_MASTER_PID = "MasterPID";
        private static readonly int NO_PROC_ID = -1;
        private static readonly int WAIT_TIMEOUT = 258;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern uint WaitForSingleObject(IntPtr hHandle,
                                        uint dwMilliseconds);

        public int ProcessID { get; set; }
        public bool AlreadyExists { get; set; }

        public MasterPIDStorage(int pid)
        {
			// The key must already exist: OpenSubKey returns null otherwise and the SetValue below
			// throws.
			mKey = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, true);
			mKey.SetValue(REG_KEY_MASTER_PID, pid, RegistryValueKind.DWord);
			// The key stays open until RestoreRegistry; a later start reads the value at once.
			mKey.Flush();
			ProcessID = pid;
        }

        public void RestoreRegistry()
        {
          MutexJanitor mutex = null;
          try
          {
            mutex = new MutexJanitor(ProcessUtils.MUTEX_PREFIX + "REGISTRY", MutexJanitor.StoreMode.DoNotStore);
            // 258 is the Win32 WAIT_TIMEOUT result; giving up after 5 seconds lets shutdown
            // proceed instead of blocking on another instance.
            if (WaitForSingleObject(mutex.MutexObject, 5000) == WAIT_TIMEOUT)
            {
              // Nem sikerult megszerezni a registry consistency mutex-et (a wait timeout-olt);
              //   nem noveljuk meg a MasterPID-et, hogy vegso esetben kilephessunk (ha nem sikerult kozvetlenul
              //   a kilepes elott lezarni ezt a programot; a MasterPID 5 masodperccel a program halala utan lesz kitorolve)
              return;
            }

            // Only the instance recorded as primary hands the role on; any other instance leaves
            // the value alone.
            if ((int)(mKey.GetValue(REG_KEY_MASTER_PID, NO_PROC_ID)) == this.ProcessID)
            {
              var procs = ProcessUtils.ESzigno3Instances();
              if (procs.Count == 0)
              {
                // 1 db e-Szigno v3 fut (a sajat), ezert a registry-re itt nem lesz szukseg tobbet;
                //   viszont a feljavitottsag vegett letoroljuk, hogy a regisztrybe ne ragadjon be mindig semmi;
                //   biztosan nem fog legkozelebb felvaltodni, mert a Main-ben mindig legalul kerdezzuk le a MasterPID-et
                mKey.DeleteValue(REG_KEY_MASTER_PID);
              }
              else
              {
                DateTime newest = DateTime.MinValue;
                Process newestProcess = null;
                foreach (Process p in procs)
                {
                  // The current process is skipped so the role never passes back to the exiting
                  // instance.
                  if (p.Id != Process.GetCurrentProcess().Id)
                  {
                    // The most recently started other instance becomes primary, e.g. of two
                    // started earlier the later one wins.
                    if (p.StartTime > newest)
                    {
                      newestProcess = p;
                      newest = p.StartTime;
                    }
                  }
                }

                if (newestProcess != null)
                {
                  mKey.SetValue(REG_KEY_MASTER_PID, newestProcess.Id, RegistryValueKind.DWord);
                }
              }
            }
            // Any failure, including a missing value or key, is swallowed so exit is never stopped
            // by this cleanup.
            mKey.Close();
          }
          catch (Exception)
          {
          }
          finally
          {
            // Gives back every hold this thread took on the registry mutex (the janitor's and the
            // wait's), so the next instance's wait does not time out.
            while (mutex != null && MutexJanitor.ReleaseMutex(mutex.MutexObject))
            {
            }
          }
        }

        public static int GetMasterPID()
        {
			// Opened read-only; a missing key makes rkey null and the call below throws.
			RegistryKey rkey = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY, false);

            object ret = rkey.GetValue(REG_KEY_MASTER_PID);
			rkey.Close();

			// A missing value is reported by exception, so callers must catch it rather than test
			// for a sentinel.
			if (ret == null)
				throw new NullReferenceException();

			return Convert.ToInt32(ret);
        }

    }
}
