using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalbetec.Sdk.Commons
{
    public static class EnumHelper
    {
        /// <summary>
        /// Reads only the first attribute of type T on the member named by the value's ToString(),
        /// without inherited attributes, and returns default(T) (null) when the member has none.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : System.Attribute
        {
            var type = enumVal.GetType();
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : default(T);
        }

        /// <summary>
        /// Builds one entry per declared name, in the order of Enum.GetNames, so two names with the
        /// same value give two equal entries. Throws if T is not an enum.
        /// </summary>
        public static List<T> GetEnumList<T>()
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            List<T> result = new List<T>();
            foreach (var name in Enum.GetNames(type))
            {
                T value = (T)Enum.Parse(typeof(T), name);
                result.Add(value);
            }
            return result;
        }

        public static string GetDescriptionAttribute(this Enum enumVal)
        {
            // A member without a DescriptionAttribute gives its name.
            DescriptionAttribute attribute = EnumHelper.GetAttributeOfType<DescriptionAttribute>(enumVal);
            return attribute != null ? attribute.Description : enumVal.ToString();
        }

        public static T GetValueFromDescription<T>(string description)
        {
            Type type = typeof(T);
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            // A member with a description matches only by that description, never by its name. A
            // member without one matches by its name. Comparison is case-sensitive and the first
            // match wins.
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }

            // Reached when no member matched, including a null description against described
            // members.
            throw new ArgumentException("Nem található.", nameof(description));
        }

        public static string ToFriendlyString<T>(this T enumerationValue)
            where T : struct // we can't use Enum type, because we need to access the value type'd MemberInfos below
        {
            var type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException($"EnumerationValue must be of Enum type", nameof(enumerationValue));
            }

            //Tries to find a DescriptionAttribute for a potential friendly name for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();
        }
    }
}
