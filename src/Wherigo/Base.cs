using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroRex.Serialization;
using LorroRex.Urwigo.Localization;
using LorroRex.Wpf;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Diagrams;
using System.Windows.Data;
using LorroRex.LuaParser.Dom;

namespace LorroRex.Urwigo.Wherigo
{
    /// <summary>
    /// Represents base class of all Wherigo objects.
    /// </summary>
    public abstract class WigoObjectBase : DependencyObject, IWigoObjectBase, IWeakEventListener, IXSerializable
    {
        /// <summary>
        /// The key is private, so only SetParent can change Parent.
        /// </summary>
        private static readonly DependencyPropertyKey ParentPropertyKey = DependencyProperty.RegisterReadOnly("Parent", typeof(WigoObjectBase), typeof(WigoObjectBase), new PropertyMetadata());

        /// <summary>
        /// Identifies the Parent dependency property.
        /// </summary>
        public static readonly DependencyProperty ParentProperty = ParentPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the InheritanceParent dependency property.
        /// </summary>
        public static readonly DependencyProperty InheritanceParentProperty = DependencyProperty.Register("InheritanceParent", typeof(WigoObjectBase), typeof(WigoObjectBase),
            new PropertyMetadata(OnInheritanceParentChanged));

        /// <summary>
        /// Identifies the Identifier dependency property.
        /// </summary>
        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register("Identifier", typeof(string), typeof(WigoObjectBase), new PropertyMetadata(null, null, CoerceIdentifier));

        /// <summary>
        /// Identifies the IdentifierName dependency property.
        /// Value of this property shows how full the object will be named if includeIdentifier is set to True.
        /// </summary>
        public static readonly DependencyProperty IdentifierNameProperty = DependencyProperty.Register("IdentifierName", typeof(string), typeof(WigoObjectBase), new PropertyMetadata());

        /// <summary>
        /// Counts the inheritance updates and undo replays in progress. While it is above zero,
        /// OnPropertyChanged does not record user edits. It is a counter rather than a flag because
        /// these scopes nest: ClearInheritedValueAction.Execute raises it and then calls
        /// UpdateInheritedProperty, which raises it again, and each level has to unwind on its own.
        /// </summary>
        private int m_inheritanceChange;
        /// <summary>
        /// Two separate removal events exist, and Remove always raises removed before removed2.
        /// </summary>
        private EventHandler removed;
        private EventHandler removed2;

        /// <summary>
        /// Occurs when object is removed.
        /// </summary>
        public event EventHandler Removed
        {
            add { removed += value; }
            remove { removed -= value; }
        }

        /// <summary>
        /// Occurs when object is removed.
        /// </summary>
        public event EventHandler Removed2
        {
            add { removed2 += value; }
            remove { removed2 -= value; }
        }

        /// <summary>
        /// Get object parent.
        /// </summary>
        public WigoObjectBase Parent
        {
            get { return (WigoObjectBase)GetValue(ParentProperty); }
            private set { SetValue(ParentPropertyKey, value); }
        }

        /// <summary>
        /// Get and set an parent for inherited properties.
        /// </summary>
        public WigoObjectBase InheritanceParent
        {
            get { return (WigoObjectBase)GetValue(InheritanceParentProperty); }
            set { SetValue(InheritanceParentProperty, value); }
        }

        /// <summary>
        /// Get and set object identifier.
        /// </summary>
        public string Identifier
        {
            get { return (string)GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        /// <summary>
        /// Gets a name of the object to show in action elements descriptions for example.
        /// </summary>
        public string IdentifierName
        {
            get { return (string)GetValue(IdentifierNameProperty); }
        }

        /// <summary>
        /// Occurs when a property is changed.
        /// </summary>
        public event DependencyPropertyChangedEventHandler PropertyChanged;

        public WigoObjectBase()
        {
            // IdentifierName is recomputed whenever Identifier, Name or the main window's
            // IdentifiersAsNames flag changes.
            MultiBinding binding = new MultiBinding();
            binding.Bindings.Add(new Binding { Source = this, Path = new PropertyPath(IdentifierProperty) });
            // Name is bound by path string because it is declared on WigoObject. On a type without
            // Name this binding gives no string, so the name part is null.
            binding.Bindings.Add(new Binding { Source = this, Path = new PropertyPath("Name") });
            // App.MainWindow is read once, at construction.
            binding.Bindings.Add(new Binding { Source = App.MainWindow, Path = new PropertyPath(MainWindow.IdentifiersAsNamesProperty) });
            binding.Converter = IdentifierNameConverter.Instance;
            BindingOperations.SetBinding(this, IdentifierNameProperty, binding);
        }

        private void UpdateInheritedProperty(DependencyProperty property)
        {
            m_inheritanceChange++;
            try
            {
                WigoObjectBase parent = InheritanceParent;
                using (UndoManager.BeginDummyGroup())
                {
                    // The property is cleared back to its default when there is no parent, or when
                    // the parent's type does not declare the property, that is, when its OwnerType
                    // is not assignable from the parent's type. Otherwise the parent's current
                    // value is copied.
                    if (parent == null || !property.OwnerType.IsAssignableFrom(parent.GetType()))
                        ClearValue(property);
                    else
                        SetValue(property, parent.GetValue(property));
                }
            }
            finally
            {
                m_inheritanceChange--;
            }
        }

        /// <summary>
        /// Clears the value of the property in an undoable way. Inherited properties get the value of the inheritance parent.
        /// </summary>
        /// <param name="property">Property to clear.</param>
        public void ClearWigoValue(DependencyProperty property)
        {
            m_inheritanceChange++;
            try
            {
                WigoPropertyMetadata metadata = property.GetMetadata(this) as WigoPropertyMetadata;
                // For an inherited property, the current value and overridden flag are captured so
                // that undo can restore them. Any other property uses a plain undoable clear. The
                // counter is raised so the resulting change is not also recorded as a
                // SetInheritedValueAction.
                if (metadata != null && (metadata.Flags & WigoPropertyFlags.Inherited) != 0)
                    UndoManager.Add(new ClearInheritedValueAction(this, property, metadata, GetValue(property), (bool)GetValue(metadata.OverriddenProperty)), false);
                else
                    UndoManager.ClearValueUndoable(this, property);
            }
            finally
            {
                m_inheritanceChange--;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            WigoPropertyMetadata metadata = e.Property.GetMetadata(this) as WigoPropertyMetadata;
            // An inherited property changed with no inheritance update running is taken as a user
            // edit, so a SetInheritedValueAction is recorded with the new value, the old value and
            // the current overridden flag. Values copied from the parent arrive with the counter
            // raised and are never recorded here.
            if (metadata != null && (metadata.Flags & WigoPropertyFlags.Inherited) != 0 && m_inheritanceChange == 0)
                UndoManager.Add(new SetInheritedValueAction(this, e.Property, metadata, e.NewValue, e.OldValue, (bool)GetValue(metadata.OverriddenProperty)), false);

            // The undo record is added and the base notification runs before external
            // PropertyChanged listeners are told, and inheritance children are among those
            // listeners.
            base.OnPropertyChanged(e);

            DependencyPropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        private static void OnInheritanceParentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The inheritance parent change itself is handed to the undo manager before the
            // handlers and inherited values are updated.
            UndoManager.DependencyPropertyChanged(d, e);
            WigoObjectBase obj = (WigoObjectBase)d;
            WigoObjectBase oldParent = (WigoObjectBase)e.OldValue;
            WigoObjectBase newParent = (WigoObjectBase)e.NewValue;

            // The handlers on the old parent are detached before the new ones are attached.
            // Otherwise the old parent's events would still hold this object and keep pushing
            // values into it.
            if (oldParent != null)
            {
                oldParent.PropertyChanged -= obj.OnInheritanceParentPropertyChanged;
                oldParent.Removed -= obj.OnInheritanceParentRemoved;
            }

            if (newParent != null)
            {
                newParent.PropertyChanged += obj.OnInheritanceParentPropertyChanged;
                newParent.Removed += obj.OnInheritanceParentRemoved;
            }

            obj.UpdateInheritedProperties();
        }

        private void OnInheritanceParentPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any property change on the parent re-syncs every inherited property, not just the
            // one that changed.
            UpdateInheritedProperties();
        }

        private void OnInheritanceParentRemoved(object sender, EventArgs e)
        {
            // Setting this to null goes through OnInheritanceParentChanged, which detaches the
            // handlers and clears every non-overridden inherited property to its default.
            InheritanceParent = null;
        }

        void UpdateInheritedProperties()
        {
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this))
            {
                DependencyPropertyDescriptor dpDescriptor = DependencyPropertyDescriptor.FromProperty(descriptor);
                if (dpDescriptor != null)
                {
                    DependencyProperty property = dpDescriptor.DependencyProperty;
                    WigoPropertyMetadata metadata = property.GetMetadata(this) as WigoPropertyMetadata;
                    // Only inherited properties whose overridden flag is false follow the parent.
                    // A value the user has set stays put until ClearWigoValue removes the
                    // override.
                    if (metadata != null && (metadata.Flags & WigoPropertyFlags.Inherited) != 0 && !(bool)GetValue(metadata.OverriddenProperty))
                        UpdateInheritedProperty(property);
                }
            }
        }

        /// <summary>
        /// Trims surrounding whitespace, so " zone1 " is stored as "zone1". A null value stays
        /// null.
        /// </summary>
        private static object CoerceIdentifier(DependencyObject d, object baseValue)
        {
            string id = (string)baseValue;
            if (id != null)
                id = id.Trim();

            return id;
        }

        /// <summary>
        /// Validates condition and cartridge against object.
        /// </summary>
        /// <param name="context">Validation context.</param>
        public virtual void Validate(WigoValidationContext context)
        {
            
        }

        /// <summary>
        /// Validates action reference against object.
        /// </summary>
        /// <param name="action">Action to validate.</param>
        /// <param name="context">Action validation context.</param>
        /// <param name="validationErrors">Validation errors collection.</param>
        public virtual void ValidateActionReference(WigoActionBase action, ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {

        }

        /// <summary>
        /// Remove the object from parent-child sollection.
        /// </summary>
        public void Remove()
        {
            // Both removal events run inside one undo group so that everything their handlers
            // change is undone as a single step. Removed is raised before Removed2.
            using (UndoManager.BeginGroup())
            {
                OnRemoved();
                OnRemoved2();
            }
        }

        /// <summary>
        /// Remove object from parent container. Also remove all handlers associated with object.
        /// </summary>
        protected virtual void OnRemoved()
        {
            if (removed != null)
                removed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Remove object from parent container (call also for object handlers). Also remove all handlers associated with object.
        /// </summary>
        protected virtual void OnRemoved2()
        {
            if (removed2 != null)
                removed2(this, EventArgs.Empty);
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return ReceiveWeakEvent(managerType, sender, e);
        }

        /// <summary>
        /// Receives events from the WeakEventManager.
        /// </summary>
        /// <param name="managerType">Type of the WeakEventManager calling this method.</param>
        /// <param name="sender">Object that originated the event.</param>
        /// <param name="e">Event data.</param>
        /// <returns>true if the listener handled the event; otherwise, false.</returns>
        protected virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only removal notifications are handled here. Other manager types return false so
            // that overrides can deal with them.
            if (managerType == typeof(WigoObjectRemovedEventManager))
            {
                OnObjectRemoved((WigoObjectBase)sender);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Is called when a wiego object tracked by the listener is removed.
        /// </summary>
        /// <param name="obj">Removed object.</param>
        protected virtual void OnObjectRemoved(WigoObjectBase obj)
        {

        }

        /// <summary>
        /// Add a listener for this object to track changes on the specific property.
        /// </summary>
        /// <param name="e">Argument that can be used to get access to old and new value of the property.</param>
        protected void RegisterRemoved(DependencyPropertyChangedEventArgs e)
        {
            // Both values are cast to WigoMedia, so this only suits properties holding WigoMedia.
            // The weak event manager lets the media report its removal without holding this object
            // alive.
            if (e.OldValue != null)
                WigoObjectRemovedEventManager.RemoveListener((WigoMedia)e.OldValue, this);

            if (e.NewValue != null)
                WigoObjectRemovedEventManager.AddListener((WigoMedia)e.NewValue, this);
        }

        /// <summary>
        /// Called when the parent of the object is set. This method should not be used by subclass.
        /// </summary>
        /// <param name="parent"></param>
        internal void SetParent(WigoObjectBase parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Write base xml serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information</param>
        protected void BaseXWrite(XSerializationInfo info)
        {
            info.AddValue("Identifier", Identifier);
        }

        /// <summary>
        /// Write object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public virtual void XWrite(XSerializationInfo info)
        {
            BaseXWrite(info);
        }

        /// <summary>
        /// Read base xml serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information</param>
        protected void BaseXRead(XSerializationInfo info)
        {
            Identifier = info.GetValue<string>("Identifier");
        }

        /// <summary>
        /// Read object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public virtual void XRead(XSerializationInfo info)
        {
            BaseXRead(info);
        }

        /// <summary>
        /// Called to create appropriate Lua code.
        /// </summary>
        /// <param name="phase">Export phase.</param>
        /// <param name="context">Export context.</param>
        public virtual void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            
        }

        public virtual LuaExpression GetLuaPropertyExpression(WigoLuaExportContext context, PropertyDescriptor Property)
        {
            // The property must carry WigoCodePropertyAttribute, because attr is dereferenced
            // without a null check. The attribute's Name wins over the property name, so Image is
            // exported as "Media".
            WigoCodePropertyAttribute attr = (WigoCodePropertyAttribute)Property.Attributes[typeof(WigoCodePropertyAttribute)];
            return new LuaMemberExpression(context.GetExpression(this), new LuaName(attr.Name ?? Property.Name));
        }

        /// <summary>
        /// Returning null here means AddHandler adds neither the instance assignment nor the global
        /// action call.
        /// </summary>
        protected virtual IWigoObjectBase GetCurrentObjectInstance(WigoLuaExportContext context)
        {
            return null;
        }

        protected void AddHandler(WigoLuaExportContext context, WigoObjectBase target, string name, EventAction action)
        {
            AddHandler(context, target, name, action, null, false);
        }

        protected void AddHandler(WigoLuaExportContext context, WigoObjectBase target, string name, EventAction action, GlobalEventAction globalAction)
        {
            AddHandler(context, target, name, action, globalAction, false);
        }

        protected void AddHandler(WigoLuaExportContext context, WigoObjectBase target, string name, EventAction action,
            GlobalEventAction globalAction, bool force, params LuaName[] parameters)
        {
            AddHandler(context, target, name, action, globalAction, force, null, parameters);
        }

        protected void AddHandler(WigoLuaExportContext context, WigoObjectBase target, string name, EventAction action,
            GlobalEventAction globalAction, bool force, IEnumerable<LuaStatement> prefixStatements, params LuaName[] parameters)
        {
            // Statement order in the handler body is the current-instance assignment, then the
            // caller's prefix statements, then the global action call.
            List<LuaStatement> statements = new List<LuaStatement>();

            IWigoObjectBase obj = target.GetCurrentObjectInstance(context);
            if (obj != null)
            {
                // The current-instance variable is assigned the value of the target's exported
                // name.
                statements.Add(new LuaAssignmentStatement(context.GetName(obj),
                    context.GetValue(context.GetName(target).Name)));
            }

            if (prefixStatements != null)
                statements.AddRange(prefixStatements);

            // The global action call is only emitted when the target supplies a current instance
            // and the global action says its handler is generated.
            if (obj != null && globalAction != null && globalAction.IsHandlerGenerated)
            {
                statements.Add(new LuaExpressionStatement(new LuaFunctionCallExpression(
                    globalAction.GetLuaExpression())));
                // Once the global call is added, AddMethod always receives force as true, whatever
                // the caller passed.
                force = true;
            }

            context.AddMethod(target, name, statements, action, force, parameters);
        }

        private class ClearInheritedValueAction : IUndoManagerAction
        {
            private WigoObjectBase m_obj;
            private DependencyProperty m_property;
            private WigoPropertyMetadata m_meta;
            private object m_prevValue;
            private bool m_prevOverriden;

            public string Name
            {
                get { return null; }
            }

            public ClearInheritedValueAction(WigoObjectBase obj, DependencyProperty property, WigoPropertyMetadata meta, object prevValue, bool prevOverriden)
            {
                m_obj = obj;
                m_property = property;
                m_meta = meta;
                m_prevValue = prevValue;
                m_prevOverriden = prevOverriden;
            }

            public void Execute()
            {
                // The counter is raised so these SetValue calls do not record another
                // SetInheritedValueAction through OnPropertyChanged.
                m_obj.m_inheritanceChange++;
                try
                {
                    using (UndoManager.BeginDummyGroup())
                    {
                        // The value is pulled from the parent first, and only then is the property
                        // marked as not overridden.
                        m_obj.UpdateInheritedProperty(m_property);
                        m_obj.SetValue(m_meta.OverriddenPropertyKey, false);
                    }
                }
                finally
                {
                    m_obj.m_inheritanceChange--;
                }

            }

            public void Unexecute()
            {
                m_obj.m_inheritanceChange++;
                try
                {
                    using (UndoManager.BeginDummyGroup())
                    {
                        // The overridden flag is restored first. A value that was overridden gets
                        // its own previous value back, and one that was not is re-synced from the
                        // current parent.
                        m_obj.SetValue(m_meta.OverriddenPropertyKey, m_prevOverriden);
                        if (m_prevOverriden)
                            m_obj.SetValue(m_property, m_prevValue);
                        else
                            m_obj.UpdateInheritedProperty(m_property);
                    }
                }
                finally
                {
                    m_obj.m_inheritanceChange--;
                }
            }
        }

        private class SetInheritedValueAction : IUndoManagerAction
        {
            private WigoObjectBase m_obj;
            private DependencyProperty m_property;
            private WigoPropertyMetadata m_meta;
            private object m_prevValue;
            private object m_value;
            private bool m_prevOverriden;

            public string Name
            {
                get { return null; }
            }

            public SetInheritedValueAction(WigoObjectBase obj, DependencyProperty property, WigoPropertyMetadata meta, object value, 
                object prevValue, bool prevOverriden)
            {
                m_obj = obj;
                m_property = property;
                m_meta = meta;
                m_value = value;
                m_prevValue = prevValue;
                m_prevOverriden = prevOverriden;
            }

            public void Execute()
            {
                m_obj.m_inheritanceChange++;
                try
                {
                    using (UndoManager.BeginDummyGroup())
                    {
                        m_obj.SetValue(m_property, m_value);
                        m_obj.SetValue(m_meta.OverriddenPropertyKey, true);
                    }
                }
                finally
                {
                    m_obj.m_inheritanceChange--;
                }
            }

            public void Unexecute()
            {
                m_obj.m_inheritanceChange++;
                try
                {
                    using (UndoManager.BeginDummyGroup())
                    {
                        // The flag is restored before the value, the same order that
                        // ClearInheritedValueAction.Unexecute uses.
                        m_obj.SetValue(m_meta.OverriddenPropertyKey, m_prevOverriden);
                        m_obj.SetValue(m_property, m_prevValue);
                    }
                }
                finally
                {
                    m_obj.m_inheritanceChange--;
                }
            }
        }

        private class IdentifierNameConverter : IMultiValueConverter
        {
            public static readonly IdentifierNameConverter Instance = new IdentifierNameConverter();

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string identifier = values[0] as string;
                string name = values[1] as string;
                // A third value that is not a bool, such as one from an unresolved binding, counts
                // as false.
                bool useIdentifier = values[2] is bool ? (bool)values[2] : false;
                if (useIdentifier)
                {
                    // A null or empty identifier falls back to the name. For example, an
                    // Identifier set to "   " is coerced to "" and the Name is shown instead.
                    if (!string.IsNullOrEmpty(identifier))
                        return identifier;

                    return name;
                }
                else
                    return name;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Represents abstract base class of all Wherigo objects with name.
    /// </summary>
    public abstract class WigoObject : WigoObjectBase
    {
        /// <summary>
        /// Identifies the Name dependency property.
        /// </summary>
        public static readonly DependencyProperty NameProperty;

        /// <summary>
        /// Identifies the Description dependency property.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty;

        /// <summary>
        /// Get or set name of the object.
        /// </summary>
        [WigoCodePropertyAttribute]
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Get or set description of the object.
        /// </summary>
        [WigoCodePropertyAttribute]
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        static WigoObject()
        {
            // New objects start with the localized default name from WherigoRes.Object_Name rather
            // than null.
            NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(WigoObject), new PropertyMetadata(WherigoRes.Object_Name, UndoManager.DependencyPropertyChanged));
            DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(WigoObject), new PropertyMetadata(null, UndoManager.DependencyPropertyChanged));
        }

        /// <summary>
        /// Validates condition and cartridge against object.
        /// </summary>
        /// <param name="context">Validation context.</param>
        public override void Validate(WigoValidationContext context)
        {
            base.Validate(context);
            // The expected name is built from Name, so an object named "Gate" is checked against
            // "objGate".
            context.ValidateIdentifier(null, this, "obj" + Name);

            // A null or empty Name is reported as an error against NameProperty.
            if (string.IsNullOrEmpty(Name))
                context.AddError(this, WherigoRes.Object_NameSet, false, NameProperty);
        }

        /// <summary>
        /// Write object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Name", Name);
            info.AddValue("Description", Description);
        }

        /// <summary>
        /// Read object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Name = info.GetValue<string>("Name");
            Description = info.GetValue<string>("Description");
        }

        /// <summary>
        /// Called to create appropriate Lua code.
        /// </summary>
        /// <param name="phase">Export phase.</param>
        /// <param name="context">Export context.</param>
        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Content:
                    context.AddSetProperty(this, "Id", new LuaValueExpression(context.GetId(this).ToString("D")));
                    // A null Name or Description is exported as an empty string.
                    context.AddSetProperty(this, "Name", context.GetValue(Name??""));
                    context.AddSetProperty(this, "Description", context.GetValue(Description??""));
                    break;
            }
        }
    }

    /// <summary>
    /// Represents abstract base class of all visible Wherigo objects.
    /// </summary>
    public abstract class WigoVisibleObject : WigoObject
    {
        /// <summary>
        /// Identifies the Visible dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(WigoVisibleObject), new PropertyMetadata(true, UndoManager.DependencyPropertyChanged));

        /// <summary>
        /// Identifies the Image dependency property.
        /// </summary>
        public static readonly DependencyProperty MediaProperty = DependencyProperty.Register("Image", typeof(WigoMedia), typeof(WigoVisibleObject),
            new PropertyMetadata(null, OnMediaChanged));

        /// <summary>
        /// Identifies the Icon dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(WigoMedia), typeof(WigoVisibleObject),
            new PropertyMetadata(null, OnIconChanged));

        /// <summary>
        /// Get or set a value indicating whether the object is visible.
        /// </summary>
        [WigoCodePropertyAttribute]
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// Get or set an image associated with the object.
        /// </summary>
        [WigoCodeProperty(Name = "Media")]
        public WigoMedia Image
        {
            get { return (WigoMedia)GetValue(MediaProperty); }
            set { SetValue(MediaProperty, value); }
        }

        /// <summary>
        /// Get or set an icon associated with the object.
        /// </summary>
        [WigoCodeProperty]
        public WigoMedia Icon
        {
            get { return (WigoMedia)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Write object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Visible", Visible);
            info.AddValue<WigoMedia>("Image", Image);
            info.AddValue<WigoMedia>("Icon", Icon);
        }

        /// <summary>
        /// Read object serialization information.
        /// </summary>
        /// <param name="info">Xml serialization information.</param>
        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            Visible = info.GetValue<bool>("Visible");
            Image = info.GetValue<WigoMedia>("Image");
            Icon = info.GetValue<WigoMedia>("Icon");
        }

        /// <summary>
        /// Raises the Changed event.
        /// </summary>
        /// <param name="d">DependencyObject on which the dependency property changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnMediaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UndoManager.DependencyPropertyChanged(d, e);
            WigoVisibleObject obj = (WigoVisibleObject)d;
            obj.RegisterRemoved(e);
        }

        /// <summary>
        /// Raises the Changed event.
        /// </summary>
        /// <param name="d">DependencyObject on which the dependency property changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UndoManager.DependencyPropertyChanged(d, e);
            WigoVisibleObject obj = (WigoVisibleObject)d;
            obj.RegisterRemoved(e);
        }

        /// <summary>
        /// Is called when a wiego object tracked by the listener is removed.
        /// </summary>
        /// <param name="obj">Removed object.</param>
        protected override void OnObjectRemoved(WigoObjectBase obj)
        {
            base.OnObjectRemoved(obj);

            // Both references are checked because the same media can serve as image and icon at
            // once.
            if (Image == obj)
                Image = null;

            if (Icon == obj)
                Icon = null;
        }

        /// <summary>
        /// Called to create appropriate Lua code.
        /// </summary>
        /// <param name="phase">Export phase.</param>
        /// <param name="context">Export context.</param>
        public override void LuaExport(WigoLuaExportPhase phase, WigoLuaExportContext context)
        {
            base.LuaExport(phase, context);

            switch (phase)
            {
                case WigoLuaExportPhase.Content:
                    context.AddSetProperty(this, "Visible", new LuaValueExpression(Visible));
                    // Visible is always exported, while Media and Icon are only exported when they
                    // are set.
                    if (Image != null)
                        context.AddSetProperty(this, "Media", context.GetName( Image));
                    if (Icon != null)
                        context.AddSetProperty(this, "Icon", context.GetName(Icon));
                    break;
            }
        }
    }
}
