/*
 * Stores the timestamp service URLs as one space-separated string value, returning two built-in
 * URLs when the value is missing.
 */
using Microsoft.Win32;

namespace Dalbetec.eSzigno.Client.Shared.Settings
{
    public class TimestampSettings : RegistryConfiguration
    {
        public const string REG_KEY_TIMESTAMP_URLS = @"TimestampURL";

        public const char REG_KEY_TIMESTAMP_URL_SEPARATOR = ' ';

        public TimestampSettings(bool writeable) : base(writeable) { }

        public string[] TimestampURLs
        {
            get
            {
                // A stored empty string yields an empty array, not the defaults.
                return GetStringList(REG_KEY_TIMESTAMP_URLS, REG_KEY_TIMESTAMP_URL_SEPARATOR, new string[] { "https://timestamp.example/tsa2", "https://timestamp.example/tsa" });
            }
            set
            {
                SetStringList(value, REG_KEY_TIMESTAMP_URLS, REG_KEY_TIMESTAMP_URL_SEPARATOR);
            }
        }
    }
}
