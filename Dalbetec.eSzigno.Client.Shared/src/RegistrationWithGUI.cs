/*
 * Registers the client over HTTP. Register picks a MAC address, backs up the default registration
 * file once, posts the form fields a subclass builds from the registration string and MAC, then
 * writes the checked response to the public registration file. Network cards are ranked so that
 * blacklisted adapters are used only as a last resort. Failures inside the registration flow
 * surface with the localized cant_be_registered message.
 */
using log4net;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Dalbetec.eSzigno.Client.Shared
{
    public abstract class RegistrationWithGUI : RegistrationMechanism
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private LocalizedString mLoc;

        /// <summary>
        /// Subclass hook that returns the form fields posted to the registration URL.
        /// </summary>
        protected abstract NameValueCollection GetQueryParameters(string regString, string mac);

        public RegistrationWithGUI()
        {
            mLoc = LocalizedString.Instance;
        }

        /// <summary>
        /// Posts the fields with no files attached and accepts only a non-empty body with one of
        /// two content types, logging the body of a rejected response. Every error, including the
        /// ones thrown here, is rewrapped with the cant_be_registered message and keeps the
        /// original as the inner exception.
        /// </summary>
        private MemoryStream QueryClientRegistration(string regString, Uri regUri, string mac)
        {
            HttpDownloader downloader = new HttpDownloader();
            try
            {
                var resultBlob = downloader.UploadFiles(regUri, null, GetQueryParameters(regString, mac));

                if (resultBlob.Length == 0)
                {
                    log.Error("No response from the registration URL.");
                    throw new Exception(mLoc.ResourceManager.GetString("no_resp_from_reg_url"));
                }
                if (!("application/vnd.eszigno3+xml".Equals(downloader.ResponseContentType) ||
                    "application/eszigno3".Equals(downloader.ResponseContentType)))
                {
                    log.Error("Registration error, type: " + downloader.ResponseContentType);
                    using (StreamReader reader = new StreamReader(resultBlob))
                    {
                        string response = reader.ReadToEnd();
                        log.Error("Response:");
                        log.Error(response);
                    }
                    throw new Exception(mLoc.ResourceManager.GetString("registration_error") + downloader.ResponseContentType);
                }

                return resultBlob;
            }
            catch (Exception e)
            {
                log.Error("The softwere can not be registered.", e);
                throw new Exception(mLoc.ResourceManager.GetString("cant_be_registered"), e);
            }
        }

        private static bool IsAddressInBlackList(string description)
        {
            // Patterns are matched case-insensitively against the adapter description. For
            // example, "Virtual Ethernet Adapter" is blacklisted, and the comparator checks the
            // blacklist first, so the Ethernet priority pattern it also matches does not help.
            string[] blacklist = { "^Bluetooth.*", "^TAP-Windows Adapter.*", "^VirtualBox.*", ".*Virtual (Private )?Network.*", ".*Virtual [A-Za-z0-9\\s]*Adapter.*" };
            foreach (String rStr in blacklist)
            {
                if (Regex.Match(description, rStr, RegexOptions.IgnoreCase).Success)
                    return true;
            }
            return false;
        }

        private static bool IsAddressInPriorityList(string description)
        {
            string[] prioritylist = { ".*Ethernet.*" };
            foreach (String rStr in prioritylist)
            {
                if (Regex.Match(description, rStr, RegexOptions.IgnoreCase).Success)
                    return true;
            }
            return false;
        }

        /// <summary>
        ///     Visszaadja az elso hw kartya MAC cimet a gepbol.
        /// </summary>
        /// <returns>MAC cim</returns>
        private static string GetMacAddressFromFirstCard()
        {
            NetworkInterface[] nIfaces = NetworkInterface.GetAllNetworkInterfaces();

            // The comparator puts non-blacklisted priority adapters first, then other
            // non-blacklisted ones, then blacklisted ones, ordering by description within each
            // group. Example: "Wireless LAN Adapter", "Ethernet Controller" and "Bluetooth Device"
            // sort as Ethernet, Wireless, Bluetooth.
            Array.Sort(nIfaces, delegate (NetworkInterface i, NetworkInterface j)
            {
                if (IsAddressInBlackList(i.Description))
                {
                    if (!IsAddressInBlackList(j.Description))
                        return 1;
                    return i.Description.CompareTo(j.Description);
                }
                if (IsAddressInBlackList(j.Description))
                    return -1;
                if (IsAddressInPriorityList(i.Description))
                {
                    if (!IsAddressInPriorityList(j.Description))
                        return -1;
                    return i.Description.CompareTo(j.Description);
                }
                if (IsAddressInPriorityList(j.Description))
                    return 1;
                return i.Description.CompareTo(j.Description);
            });

            // Return only the first nic info
            return string.Join(":", nIfaces[0].GetPhysicalAddress().GetAddressBytes().Select(z => z.ToString("X2")).ToArray());
        }

        public virtual void Register(string regString, Uri regUri)
        {
            // The MAC lookup runs outside the try block, so its exceptions reach the caller
            // unwrapped.
            string mac = GetMacAddressFromFirstCard();
            log.Debug("Get registration for the following MAC address: " + mac);

            try
            {
                // The file from the executable folder is copied to the saved path only when no
                // saved copy exists yet, so later registrations keep the first copy.
                if (!File.Exists(RegFilePaths.GetSavedRegisteredRegfilePath()) &&
                    File.Exists(RegFilePaths.GetDefaultRegfilePath()))
                {
                    log.Debug("Copy " + RegFilePaths.GetDefaultRegfilePath() + " to " + RegFilePaths.GetSavedRegisteredRegfilePath());
                    File.Copy(RegFilePaths.GetDefaultRegfilePath(), RegFilePaths.GetSavedRegisteredRegfilePath());
                }

                // The public file is created or overwritten only after the query succeeds, so a
                // failed registration leaves any existing file untouched. A query failure arrives
                // here already wrapped and is wrapped once more.
                using (var resultBlob = QueryClientRegistration(regString, regUri, mac))
                {
                    using (FileStream outStream = new FileStream(RegFilePaths.GetPublicRegisteredRegfilePath(), FileMode.Create, FileAccess.ReadWrite))
                    {
                        log.Debug("Saving registration response file to " + RegFilePaths.GetPublicRegisteredRegfilePath());
                        resultBlob.CopyTo(outStream);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception occured while registrating the following MAC address: " + mac, e);
                throw new Exception(mLoc.ResourceManager.GetString("cant_be_registered"), e);
            }
        }
    }
}
