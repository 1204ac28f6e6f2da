using System;
using System.IO;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.XSign4Net;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests.SignatureShared
{
    /// <summary>
    /// The client's settings in HKCU (Mono's file store): values written by one settings object
    /// are read back by the next, and missing values fall back to their defaults. Each test puts
    /// the values it touched back as they were.
    /// </summary>
    [Collection("SignatureSharedRegistry")]
    public class SettingsTests
    {
        private static void WithSaved(string[] names, Action body)
        {
            var saved = new object[names.Length];
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryConfiguration.REGISTRY_KEY))
            {
                for (int i = 0; i < names.Length; i++)
                {
                    saved[i] = key.GetValue(names[i]);
                    key.DeleteValue(names[i], false);
                }
            }
            try
            {
                body();
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryConfiguration.REGISTRY_KEY))
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (saved[i] == null) key.DeleteValue(names[i], false);
                        else key.SetValue(names[i], saved[i]);
                    }
                }
            }
        }

        [Fact]
        public void MobileSigningSettingsRoundTripWithDefaults()
        {
            WithSaved(new[] { ESignDataSettings.REG_KEY_ESIGN_PROVIDER_AUTH, ESignDataSettings.REG_KEY_ESIGN_POLL_TIMEOUT,
                ESignDataSettings.REG_KEY_ESIGN_MANUAL, ESignDataSettings.REG_KEY_ESIGN_AUTH }, () =>
            {
                using (var settings = new ESignDataSettings(false))
                {
                    Assert.Equal(ESignDataSettings.DEFAULT_PROVIDER_AUTH, settings.ProviderAuth);
                    Assert.Equal(ESignDataSettings.DEFAULT_POLL_TIMEOUT, settings.PollTimeout);
                    Assert.False(settings.UseManualSettings);
                }
                using (var settings = new ESignDataSettings(true))
                {
                    settings.ProviderAuth = "http://127.0.0.1:8090/esign/";
                    settings.PollTimeout = 30;
                    settings.UseManualSettings = true;
                    settings.SetESignAuth("alice", "pa:ss");
                }
                using (var settings = new ESignDataSettings(false))
                {
                    Assert.Equal("http://127.0.0.1:8090/esign/", settings.ProviderAuth);
                    Assert.Equal(30, settings.PollTimeout);
                    Assert.True(settings.UseManualSettings);
                    string user, password;
                    settings.GetESignAuth(out user, out password);
                    Assert.Equal("alice", user);
                    Assert.Equal("pa:ss", password);
                    // The login is stored protected, not as text.
                    Assert.DoesNotContain("alice", System.Text.Encoding.UTF8.GetString(settings.GetByteValue(ESignDataSettings.REG_KEY_ESIGN_AUTH)));
                }
            });
        }

        [Fact]
        public void RegistrationKeyIsStoredProtectedAndReadBack()
        {
            WithSaved(new[] { "EszRegAuthData", "EszRegTryOldRegistration" }, () =>
            {
                ClientRegistration.StoreRegkey("0123-4567-89AB");
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryConfiguration.REGISTRY_KEY))
                {
                    // The registry holds the key protected, not as its text.
                    Assert.DoesNotContain("0123-4567-89AB", System.Text.Encoding.UTF8.GetString((byte[])key.GetValue("EszRegAuthData")));
                }
                Assert.Equal("0123-4567-89AB", ClientRegistration.LoadRegkey());
            });
        }

        [Fact]
        public void RecentFilesPutTheLatestFirstAndPersist()
        {
            string a = Path.Combine(Path.GetTempPath(), "recent-a-" + Guid.NewGuid().ToString("N") + ".es3");
            string b = Path.Combine(Path.GetTempPath(), "recent-b-" + Guid.NewGuid().ToString("N") + ".es3");
            var list = RecentFileList.Instance;
            try
            {
                list.PushMRU(a);
                list.PushMRU(b);
                list.PushMRU(a);
                Assert.Equal(a, System.Linq.Enumerable.First(list.MRUList));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RecentFileList.REG_KEY_RECENT_FILES))
                {
                    Assert.Equal(a, key.GetValue("File0"));
                    Assert.Equal(b, key.GetValue("File1"));
                }
                list.RemoveMRU(a);
                Assert.DoesNotContain(a, list.MRUList);
            }
            finally
            {
                list.RemoveMRU(a);
                list.RemoveMRU(b);
            }
        }

        [Fact]
        public void StandardVersionAndSignatureTypeSurviveTheRegistry()
        {
            WithSaved(new[] { GeneralSettings.REG_KEY_XADES_VERSION, SignatureSettings.REG_KEY_ADES_SIGNATURE_TYPE,
                SignatureSettings.REG_KEY_ADES_SIGNATURE_LEVEL, SignatureSettings.REG_KEY_SIGTYPE_SYNC }, () =>
            {
                foreach (XAdESVersion version in new[] { XAdESVersion.XS_XADES_VERSION_1_3_2, XAdESVersion.XS_XADES_VERSION_1_4_1,
                    XAdESVersion.XS_XADES_VERSION_1_4_2, XAdESVersion.XS_XADES_VERSION_EN_1_0_0 })
                {
                    using (var settings = new GeneralSettings(true)) { settings.XAdESVersion = version; }
                    using (var settings = new GeneralSettings(false)) { Assert.Equal(version, settings.XAdESVersion); }
                }

                // Before EN 1.0.0 the level follows the stored AdES type, once.
                using (var settings = new SignatureSettings(true))
                {
                    settings.XSignAdesType = XSignAdesType.XS_ADES_T;
                    settings.SyncXAdESSettings(XAdESVersion.XS_XADES_VERSION_1_4_2);
                    Assert.Equal(XSignSignatureLevel.B_T, settings.XSignSignatureLevel);
                    settings.XSignAdesType = XSignAdesType.XS_ADES_BES;
                    settings.SyncXAdESSettings(XAdESVersion.XS_XADES_VERSION_1_4_2);
                    Assert.Equal(XSignSignatureLevel.B_T, settings.XSignSignatureLevel);

                    // Under EN 1.0.0 the type follows the stored level.
                    settings.SignatureTypeSynced = false;
                    settings.XSignSignatureLevel = XSignSignatureLevel.B_T;
                    settings.SyncXAdESSettings(XAdESVersion.XS_XADES_VERSION_EN_1_0_0);
                    Assert.Equal(XSignAdesType.XS_ADES_X_L, settings.XSignAdesType);
                }
            });
        }
    }
}
