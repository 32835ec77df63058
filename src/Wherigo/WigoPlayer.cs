using System;
using System.Windows;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents the player of the cartridge (the Lua global Player); it can carry items.
    /// </summary>
    public sealed class WigoPlayer : WigoObjectBase, IWigoContainer
    {
        static WigoPlayer()
        {
            // The default and the coerced identifier are both "Player".
            WigoObjectBase.IdentifierProperty.OverrideMetadata(typeof(WigoPlayer), new PropertyMetadata("Player", null, CoerceIdentifier));
        }

        /// <summary>
        /// Ignores the proposed value, so the identifier is always "Player".
        /// </summary>
        private static Object CoerceIdentifier(DependencyObject d, Object originalValue)
        {
            return "Player";
        }

        /// <summary>
        /// Gets the name of the player.
        /// </summary>
        [WigoCodeProperty(IsReadonly = true)]
        public String Name
        {
            get { return "Player"; }
        }

        /// <summary>
        /// Gets the completion code that the player gets when the cartridge is completed.
        /// </summary>
        [WigoCodeProperty(IsReadonly = true)]
        public String CompletionCode
        {
            // A read-only code property whose getter always returns the constant "CompletionCode".
            get { return "CompletionCode"; }
        }

        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            context.ValidateIdentifier(null, this);
        }

        protected override void OnRemoved()
        {
            // Removal always throws, so this object must never be offered for deletion.
            throw new InvalidOperationException("Player cannot be removed");
        }
    }
}
