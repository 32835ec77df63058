/*
 * Base for composite actions that hands serialization and cloning to the static helpers on
 * WigoActionBase, so composite and plain actions are saved and copied the same way.
 */
using LorroRex.Serialization;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public abstract class WigoCompositeActionBase : LorroRex.Diagrams.CompositeActionBase, IXSerializable
    {
        public virtual void XWrite(XSerializationInfo info)
        {
            WigoActionBase.XWrite(this, info);
        }

        public virtual void XRead(XSerializationInfo info)
        {
            WigoActionBase.XRead(this, info);
        }

        public override object Clone()
        {
            return WigoActionBase.Clone(this);
        }
    }
}
