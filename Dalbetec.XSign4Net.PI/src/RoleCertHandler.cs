/*
 * Keeps attribute-certificate descriptions in the current user's registry, as one binary value per
 * URL holding an attributeAuthority XML document encoded in the default ANSI code page.
 * GetCertList loads that document, or an empty one, and finds the attributeCertificateList whose
 * digest attribute matches. GetAttrCertRoles turns that list's certificates into a
 * role-to-attributes map. StoreUpdatedData replaces the list for a digest with one taken from a
 * response and writes the whole document back. CreateRoleCertStruct passes a chosen URL and role
 * to native code as an option.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace Dalbetec.XSign4Net.PI
{
   public class RoleCertHandler
   {
      private const string ATTR_CERT_KEY = @"SOFTWARE\Dalbetec\e-Szigno\3.0\AttrCertDesc";
      private const string DEFAULT_XML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<attributeAuthority>\n</attributeAuthority>";
      /// <summary>
      /// Lays out two consecutive pointers, URL then role, in unmanaged memory for SetOption. The
      /// block is freed and both strings are disposed when the method returns, so the pointers are
      /// only valid during that call.
      /// </summary>
      public static void CreateRoleCertStruct( string pURL, string pRole)
      {
         using (XSignString urlStr = new XSignString(pURL))
         using (XSignString roleStr = new XSignString(pRole))
         {
            IntPtr pRoleCertStruct = IntPtr.Zero;

            try
            {
               IntPtr[] ptrs = new IntPtr[2] { urlStr.Pointer, roleStr.Pointer };
               pRoleCertStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IntPtr)) * 2);
               Marshal.Copy(ptrs, 0, pRoleCertStruct, ptrs.Length);

               XSInformationUtils.SetOption(XS_OPTION_ID.XSO_SELECT_ROLE_STRUCT, pRoleCertStruct);
            }
            finally
            {
               if (pRoleCertStruct != IntPtr.Zero)
                  Marshal.FreeHGlobal(pRoleCertStruct);
            }
         }
      }

      /// <summary>
      /// Returns true only when a list with the given digest exists. On a miss, attrAuth still
      /// points at the loaded document's root, which StoreUpdatedData needs to append a new list.
      /// When the registry data has no root element, both outputs stay null.
      /// </summary>
      private static bool GetCertList(string url, string hash,
                                      out XmlNode attrAuth, out XmlNode certList)
      {
         certList = null;
         attrAuth = null;

         using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true))
         {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            // A missing key and a missing value both start from the empty default document.
            if (regKey == null)
            {
               xmlDoc.LoadXml(DEFAULT_XML);
            }
            else
            {
               byte[] val = (byte[])regKey.GetValue(url);

               if (val != null)
               {
                  xmlDoc.LoadXml(Encoding.Default.GetString(val));
                  if (xmlDoc.DocumentElement == null)
                     return false;
               }
               else
               {
                  xmlDoc.LoadXml(DEFAULT_XML);
               }
            }
            
            attrAuth = xmlDoc.SelectSingleNode("//attributeAuthority");
            XmlNodeList attrCertLists = xmlDoc.SelectNodes("//attributeAuthority/attributeCertificateList");
            foreach (XmlNode acl in attrCertLists)
            {
               if (acl.Attributes.GetNamedItem("digest").Value == hash)
               {
                  certList = acl;
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Each certificate's key is the value attribute of its first attribute/title node, and its
      /// value is all of its attribute nodes.
      /// </summary>
      public static Dictionary<string, XmlNodeList> GetAttrCertRoles(string url, string hash)
      {
         Dictionary<string, XmlNodeList> attrCertRoles = new Dictionary<string, XmlNodeList>();
         XmlNode attrCertAuth = null;
         XmlNode certList = null;
         if (GetCertList(url, hash, out attrCertAuth, out certList))
         {
            foreach (XmlNode cert in certList.SelectNodes("attributeCertificate"))
            {
               XmlNodeList attributes = cert.SelectNodes("attribute");
               XmlNode title = cert.SelectSingleNode("attribute/title");
               string roleRaw = title.Attributes.GetNamedItem("value").Value;
               // The stored text was decoded with the ANSI code page; getting those bytes back and
               // reading them as UTF-8 restores the original characters.
               string role = Encoding.UTF8.GetString(Encoding.Default.GetBytes(roleRaw));
               // A repeated role gets the current entry count as a suffix. Example: with entries A
               // and B, a second A is stored as "A (2)".
               if (attrCertRoles.ContainsKey(role))
               {
                  int i = attrCertRoles.Count();
                  attrCertRoles.Add(role + " (" + i.ToString() + ")", attributes); // Added with some index to avoid duplication
               }
               else
               {
                  attrCertRoles.Add(role, attributes);
               }
            }
        }
         return attrCertRoles;
      }
      
      // Update registry
      // Finding the appropriate <attributeCertificateList> sub-element -> remove it
      // Add updated <attributeCertificateList> sub-element
      public static bool StoreUpdatedData(IntPtr pURL, IntPtr pResponse, uint pResponseLen)
      {
         string url = Marshal.PtrToStringAnsi(pURL);
         string response = Marshal.PtrToStringAnsi(pResponse);
         // An empty URL or response reports failure without touching the registry.
         if (url == "" || response == "")
         {
            return false;
         }

         XmlDocument xmlDoc = new XmlDocument();
         xmlDoc.XmlResolver = null;
         xmlDoc.LoadXml(response);
         if (xmlDoc.DocumentElement == null)
            return false;
         XmlNode attrCertList = xmlDoc.SelectSingleNode("//attributeCertificateList");
         if (attrCertList == null)
            return false;

         XmlNode attrCertAuth = null;
         XmlNode certList = null;
         XmlNode attrDigest = attrCertList.Attributes.GetNamedItem("digest");
         // The stored list with the same digest is removed before the new one is added, so each
         // digest appears once; on a miss, attrCertAuth is still the root from GetCertList.
         if (GetCertList(url, attrDigest.Value, out attrCertAuth, out certList))
         {
            attrCertAuth.RemoveChild(certList);
         }
         // ImportNode copies the list into the stored document, since XmlNode.AppendChild rejects
         // a node owned by a different XmlDocument.
         XmlNode attrCertListEl = attrCertAuth.OwnerDocument.ImportNode(attrCertList, true);
         attrCertAuth.AppendChild(attrCertListEl);

         RegistryKey regKey = null;
         try
         {
            regKey = Registry.CurrentUser.OpenSubKey(ATTR_CERT_KEY, true);
            if (regKey == null)
            {
               regKey = Registry.CurrentUser.CreateSubKey(ATTR_CERT_KEY);
            }
            // The whole document, not just the new list, overwrites the value named by the URL.
            regKey.SetValue(url, Encoding.Default.GetBytes(attrCertAuth.OwnerDocument.OuterXml));
         }
         finally
         {
            if (regKey != null)
            {
               regKey.Close();
            }
         }

         return true;
      }
   }
}
