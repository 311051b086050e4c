using System;
using System.ComponentModel;
using System.Data.Entity.Design.PluralizationServices;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Miroro.Common.Core.Utility
{
    /// <summary>
    /// Type extensions
    /// </summary>
    /// <remarks>http://stackoverflow.com/questions/5461295/using-reflection-to-check-if-a-type-is-a-subclass-of-another-generic-type-regard</remarks>
    public static class TypeExtensions
    {
        /// <summary>
        /// Checks if type is a sub class of a generic type
        /// </summary>
        /// <param name="type">Type to check</param>
        /// <param name="genericType">Check for this</param>
        /// <returns>True of false</returns>
        public static bool IsSubclassOfGeneric(this Type type, Type genericType)
        {
            // Walk up the class inheritance list until base class is null
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                // If the current type is a generic and its definition matches the genericType, return true
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == genericType)
                    return true;
            }
            // Reached when no ancestor matches. The type itself is never compared, and genericType
            // must be an open definition such as typeof(List<>) to match.
            return false;
        }

        /// <summary>
        /// Both sides are reduced to open generic definitions, so typeof(List&lt;&gt;) matches
        /// List&lt;int&gt;, and a closed List&lt;string&gt; also matches List&lt;int&gt;.
        /// </summary>
        public static bool IsAssignableFromGeneric(this Type genericType, Type type)
        {
            if (!genericType.IsGenericType)
                return false;
            if (!genericType.IsGenericTypeDefinition)
                genericType = genericType.GetGenericTypeDefinition();

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
                type = type.GetGenericTypeDefinition();

            if (type == genericType)
                return true;

            // GetInterfaces includes interfaces inherited from base types. The base-class
            // recursion below still runs when no interface matches.
            if (genericType.IsInterface)
            {
                var interfaceFound = type
                    .GetInterfaces().Where(i => i.IsGenericType && 
                    i.GetGenericTypeDefinition() == genericType)
                    .Select(i => true);
                if (interfaceFound.Any())
                    return true;
            }

            var baseType = type.BaseType;
            if (baseType != null)
                return IsAssignableFromGeneric(genericType, baseType);

            return false;
        }


        /// <summary>
        /// Gets the description on a type
        /// </summary>
        /// <param name="type">Type to check</param>
        /// <returns>Description</returns>
        public static string GetDescription(this Type type)
        {
            // Only a Description declared on the type itself counts, because inherit is false.
            // Otherwise the bare type name is used.
            var descriptionAttributes = type.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (descriptionAttributes.Length > 0)
                return ((DescriptionAttribute)descriptionAttributes[0]).Description;
            return type.Name;
        }

        public static string GetPluralDescription(this Type type)
        {
            // Pluralizes the description with English rules, falling back to the type name as
            // GetDescription does. A new service is created on every call.
            PluralizationService service =
                PluralizationService.CreateService(CultureInfo.GetCultureInfo("en"));
            return service.Pluralize(type.GetDescription());
        }

        /// <summary>
        /// Gets the description on a member of a type
        /// </summary>
        /// <param name="type">Type to check</param>
        /// <param name="name">Name of the member</param>
        /// <returns>Description</returns>
        public static string GetDescription(this Type type, string name)
        {
            // Falls back to the member name only when the attribute is absent. A name that is not
            // a public field or property throws MissingFieldException.
            var attr = type.GetAttribute<DescriptionAttribute>(name);
            if (attr != null)
                return attr.Description;
            return name;
        }

        /// <summary>
        /// Checks both static and instance members for the given attribute
        /// </summary>
        /// <typeparam name="TAttr">Attribute type to check for</typeparam>
        /// <param name="type">Type to check on</param>
        /// <param name="name">Name of the member to get</param>
        /// <returns>Attribute found or null</returns>
        public static TAttr GetAttribute<TAttr>(this Type type, string name) where TAttr : Attribute
        {
            const MemberTypes memberTypes = MemberTypes.Field | MemberTypes.Property;
            // Instance members are searched before static ones, and only the first match is read.
            var members = type.GetMember(name, memberTypes, BindingFlags.Public | BindingFlags.Instance);
            if (members.Length == 0)
            {
                members = type.GetMember(name, memberTypes, BindingFlags.Public | BindingFlags.Static);
                if (members.Length == 0)
                    throw new MissingFieldException(name + " does not exist on " + type.Name);
            }
            return (TAttr)Attribute.GetCustomAttribute(members[0], typeof(TAttr), true);
        }
    }
}
