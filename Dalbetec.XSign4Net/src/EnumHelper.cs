/*
 * Reflection-based helpers for enums: reading an attribute attached to a member, listing all
 * values, and mapping between values and their DescriptionAttribute text in both directions. Each
 * lookup goes from the value's name to its MemberInfo and then to its custom attributes. Members
 * without a description fall back to their declared name, so GetDescriptionAttribute and
 * GetValueFromDescription round-trip for named members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Dalbetec.XSign4Net
{
    public static class EnumHelper
    {
        /// <summary>
        /// Finds the member by the value's ToString name and returns its first T attribute,
        /// ignoring inherited ones, or null when there is none. The value must be a single declared
        /// member, because the lookup goes by its name.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : System.Attribute
        {
            var type = enumVal.GetType();
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);

            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        /// <summary>
        /// Builds one entry per declared name by parsing each name back, so two names that share a
        /// value yield two equal entries. A non-enum T throws InvalidOperationException.
        /// </summary>
        public static List<T> GetEnumList<T>()
        {
            Type t = typeof(T);
            if (!t.IsEnum)
                throw new InvalidOperationException();

            List<T> lstResult = new List<T>();

            T tOutput;
            foreach (string strType in Enum.GetNames(t))
            {
                tOutput = (T)Enum.Parse(typeof(T), strType);
                lstResult.Add(tOutput);
            }
            return lstResult;
        }

        public static string GetDescriptionAttribute(this Enum enumVal)
        {
            var attribute = enumVal.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>();
            return attribute != null ? attribute.Description : enumVal.ToString();
        }

        /// <summary>
        /// Scans the public fields of T. A member with a DescriptionAttribute matches only on its
        /// exact description, and one without matches on its exact field name. The first match
        /// wins; no match throws ArgumentException naming the parameter.
        /// </summary>
        public static T GetValueFromDescription<T>(string description)
        {
            Type type = typeof(T);
            if (!type.IsEnum) throw new InvalidOperationException();
            foreach (var field in type.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(field,
                typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }
            throw new ArgumentException("Nem található.", "description");
        }

        /// <summary>
        /// Same lookup as GetDescriptionAttribute, but the enum type is checked at run time and a
        /// value with no declared member is tolerated: an undefined value 7 yields "7".
        /// </summary>
        public static string ToFriendlyString<T>(this T enumerationValue)
            where T : struct
        { 
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    return ((DescriptionAttribute)attributes[0]).Description;
                }
            }
            return enumerationValue.ToString();
        }
    }
}
