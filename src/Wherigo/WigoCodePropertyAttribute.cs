using System;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Marks a property that Lua code of the cartridge can read or set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class WigoCodePropertyAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the Lua name of the property; null means the name of the property itself.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Lua code may only read the property.
        /// </summary>
        public bool IsReadonly { get; set; }
    }
}
