using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents one error or warning found while the cartridge is validated.
    /// </summary>
    public class WigoValidationEntry
    {
        /// <summary>
        /// The object the error belongs to; for action errors this is the owner of the event.
        /// </summary>
        private WigoObjectBase m_object;
        private ActionValidationError m_error;

        /// <summary>
        /// Creates an entry for an error of an object.
        /// </summary>
        public WigoValidationEntry(WigoObjectBase obj, ActionValidationError error)
        {
            m_object = obj;
            m_error = error;
        }

        /// <summary>
        /// Gets the object the error belongs to.
        /// </summary>
        public WigoObjectBase Object
        {
            get { return m_object; }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        public ActionValidationError Error
        {
            get { return m_error; }
        }

        /// <summary>
        /// Gets the text of the error.
        /// </summary>
        public string ErrorText
        {
            // ErrorText and IsWarning read through to the error, so the error must not be null.
            get { return m_error.ErrorText; }
        }

        /// <summary>
        /// Gets a value indicating whether the entry is only a warning.
        /// </summary>
        public bool IsWarning
        {
            get { return m_error.IsWarning; }
        }
    }

    /// <summary>
    /// Represents an error of an action in an event of an object.
    /// </summary>
    public class WigoActionValidationEntry : WigoValidationEntry
    {
        /// <summary>
        /// The event whose diagram contains the action.
        /// </summary>
        private EventAction m_rootAction;
        /// <summary>
        /// The action inside that event that is at fault, which may be nested below the event.
        /// </summary>
        private ActionBase m_action;

        /// <summary>
        /// Creates an entry for an error of an action.
        /// </summary>
        public WigoActionValidationEntry(WigoObjectBase obj, EventAction rootAction, ActionBase action, ActionValidationError error)
            : base(obj, error)
        {
            m_rootAction = rootAction;
            m_action = action;
        }

        /// <summary>
        /// Gets the event whose diagram holds the action.
        /// </summary>
        public ActionBase RootAction
        {
            get { return m_rootAction; }
        }

        /// <summary>
        /// Gets the action with the error.
        /// </summary>
        public ActionBase Action
        {
            get { return m_action; }
        }
    }
}
