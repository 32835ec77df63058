/*
 * Base for diagram actions that adds XML serialization of the Enabled flag and cloning by a
 * serialization round trip. The static helpers take any ActionBase, so the logic does not depend
 * on inheriting from this class. Subclasses override XWrite and XRead and call the base first.
 */
using LorroRex.Diagrams;
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public abstract class WigoActionBase : ActionBase, IXSerializable
    {
        internal static void XWrite(ActionBase self, XSerializationInfo info)
        {
            info.AddValue<bool>("Enabled", self.Enabled);
        }

        internal static void XRead(ActionBase self, XSerializationInfo info)
        {
            self.Enabled = info.GetValue<bool>("Enabled");
        }

        /// <summary>
        /// Copies by serializing the action to an XElement and deserializing that element into a
        /// new object.
        /// </summary>
        internal static ActionBase Clone(ActionBase action)
        {
            WigoActionCloner cloner = new WigoActionCloner();
            System.Xml.Linq.XElement element = cloner.Serialize(action);

            return (ActionBase)cloner.Deserialize(element);
        }

        public virtual void XWrite(XSerializationInfo info)
        {
            XWrite(this, info);
        }

        public virtual void XRead(XSerializationInfo info)
        {
            XRead(this, info);
        }

        public override object Clone()
        {
            return Clone(this);
        }
    }
}
