/*
 * Gives visible containers an InventoryCount that reads 0 inside the editor but is exported to Lua
 * as the length of the object's Inventory table.
 */
using System.Windows;
using System.ComponentModel;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// VisibleContainer class
    /// </summary>
    public abstract class WigoVisibleContainer : WigoVisibleObject, IWigoContainer
    {
        /// <summary>
        /// Gets the inventory count (always returns 0)
        /// </summary>
        [WigoCodeProperty(IsReadonly = true)]
        public double InventoryCount
        {
            get { return 0; }
        }

        public override LuaExpression GetLuaPropertyExpression(WigoLuaExportContext context, PropertyDescriptor Property)
        {
            // The base expression is computed for every property and returned for any name other
            // than InventoryCount.
            var baseExpression = base.GetLuaPropertyExpression(context, Property);
            switch (Property.Name)
            {
                case "InventoryCount":
                    // Builds #name.Inventory, applying the Lua length operator to the container's
                    // Inventory member.
                    return new LuaUnaryExpression(LuaUnaryOperator.Length, new LuaMemberExpression(
                        context.GetName(this), new LuaName("Inventory")
                        ));
                default:
                    return baseExpression;
            }
        }
    }
}
