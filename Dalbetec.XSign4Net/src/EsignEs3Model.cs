/*
 * Plain models that map a URL and version to roles. Each role holds keyed attributes with a
 * display name, value and order. None of the classes validate what they are given.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Dalbetec.XSign4Net
{
    public class AttributeData
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }
        public int KeyOrder { get; set; }

        public AttributeData(
            string key,
            string displayName,
            string value,
            int keyOrder)
        {
            Key = key;
            DisplayName = displayName;
            Value = value;
            KeyOrder = keyOrder;
        }
    }

    public class RoleData
    {
        public string Id { get; set; }
        public string RoleName { get; set; }
        /// <summary>
        /// Starts as an empty list, so attributes can be added to a new role without a null check.
        /// </summary>
        public List<AttributeData> Attributes { get; set; } = new List<AttributeData>();

        public RoleData (string roleName)
        {
            RoleName = roleName;
        }
    }

    public class UrlRoleMapping
    {
        public string Id { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
        public List<RoleData> Roles { get; set; } = new List<RoleData>();
        public bool AllMandatory { get; set; }

        public UrlRoleMapping(string version, string url, List<RoleData> roles)
        {
            Version = version;
            Url = url;
            // This replaces the empty default list with the argument, so passing null leaves Roles
            // null. Neither constructor sets AllMandatory, so it stays false.
            Roles = roles;
        }

        public UrlRoleMapping()
        {
            
        }
    }
}
