using Microsoft.Win32;
using System;

namespace Dalbetec.eArchivum.Winforms.Settings
{
    /// <summary>
    /// Debug registry kezelése
    /// </summary>
    public class DebugRegistryKey : RegistryConfiguration
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DebugRegistryKey));

        /// <summary>
        /// Debug konfiguráció
        /// </summary>
        public const string REG_KEY_DEBUG = "Debug";

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="writeable">Be lehet-e írni az adatokat?</param>
        public DebugRegistryKey(bool writeable) : base(writeable)
        {
            log.DebugFormat("Opening registry writable={0}", writeable);

            // The value is written only when missing; an existing Debug setting is never reset on
            // open. This needs a writeable key, or the write fails.
            if (writeable && Array.IndexOf(mRegistryKey.GetValueNames(), REG_KEY_DEBUG) < 0)
            {
                // ha nincs a debug elem akkor létrehozzuk 0-val
                this.Debug = false;
            }
        }

        /// <summary>
        /// Debug mód
        /// </summary>
        public bool Debug
        {
            get
            {
                // When the value is missing this returns false; a stored nonzero DWORD reads as
                // true.
                return Convert.ToBoolean(mRegistryKey.GetValue(REG_KEY_DEBUG, false));
            }
            set
            {
                // The bool is stored as a DWORD, so true is written as 1 and false as 0.
                mRegistryKey.SetValue(REG_KEY_DEBUG, value, RegistryValueKind.DWord);
            }
        }
    }
}
