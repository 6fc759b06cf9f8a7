using System.ComponentModel;
using System.Reflection;

namespace ZalmeVia.Models
{
    /// <summary>
    /// Text of the ARotor enum members shown in the views: a member's [Description] if it has
    /// one, else its name.
    /// </summary>
    public static class Extensions
    {
        public static string GetDescription<T>(T value)
        {
            var attribute = typeof(T).GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// The member whose description is the given text; default(T) when none is.
        /// </summary>
        public static T GetValueFromDescription<T>(this string description)
        {
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var value = (T)field.GetValue(null);
                if (GetDescription(value) == description)
                    return value;
            }
            return default(T);
        }
    }
}
