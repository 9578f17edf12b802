// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.ComponentModel;
using System.Linq;

namespace TheBlackRoom.System.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's [Description], or the member's name when it has none; a
        /// combination of flags gives the texts of its members joined by ", ".
        /// </summary>
        public static string GetDescription(this global::System.Enum value)
        {
            return string.Join(", ", value.ToString().Split(new[] { ", " }, global::System.StringSplitOptions.None)
                .Select(name => value.GetType().GetField(name)?
                    .GetCustomAttributes(typeof(DescriptionAttribute), false)
                    .OfType<DescriptionAttribute>()
                    .FirstOrDefault()?.Description ?? name));
        }
    }
}
