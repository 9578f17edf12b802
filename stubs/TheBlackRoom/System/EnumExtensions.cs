// Replacement for the author's helper library (TheBlackRoom.*): called members only.
using System.ComponentModel;
using System.Linq;

namespace TheBlackRoom.System.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's [Description], or the member's name when it has none.
        /// </summary>
        public static string GetDescription(this global::System.Enum value)
        {
            var member = value.GetType().GetField(value.ToString());

            var description = member?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>()
                .FirstOrDefault();

            return description?.Description ?? value.ToString();
        }
    }
}
