/*
 * Expression that reads one property of a Wherigo object: Target holds the object and Property the
 * PropertyDescriptor chosen on it. Serialization stores the property by name and resolves it again
 * among the target's TypeDescriptor properties on load. A weak listener on the target's removal
 * event clears the target and removes this expression when the referenced object goes away. Lua
 * export and reference validation are both delegated to the target object.
 */
using System.ComponentModel;
using System.Windows;

using LorroRex.Diagrams;
using LorroRex.LuaParser.Dom;
using LorroRex.Serialization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo.Actions
{
    public sealed class ObjectPropertyReferenceExpressionAction : WigoActionBase, IExpressionReferenceAction, IExpressionAction, IDelegatedProperties
    {
        public static readonly DependencyProperty TargetProperty;
        public static readonly DependencyProperty PropertyProperty;

        public WigoObjectBase Target
        {
            get { return (WigoObjectBase)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public PropertyDescriptor Property
        {
            get { return (PropertyDescriptor)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        #region IExpressionAction Members

        /// <summary>
        /// The value type follows the selected property and is null until Property is set.
        /// </summary>
        System.Type IExpressionAction.ExpressionValueType
        {
            get
            {
                if (Property != null)
                {
                    return Property.PropertyType;
                }
                else
                {
                    return null;
                }
            }
        }

        #region IDelegatedProperties Members

        /// <summary>
        /// Property editing is delegated to the Target object, not to this action.
        /// </summary>
        object IDelegatedProperties.PropertiesTarget
        {
            get
            {
                return Target;
            }
        }

        /// <summary>
        /// Defaults to read-only: a property counts as writable only when it carries
        /// WigoCodePropertyAttribute with IsReadonly false, and a null Property or a missing
        /// attribute gives true.
        /// </summary>
        public bool IsReadonly
        {
            get
            {
                var property = Property;
                if (property != null)
                {
                    var attribute = (WigoCodePropertyAttribute)property.Attributes[typeof(WigoCodePropertyAttribute)];
                    if (attribute != null)
                    {
                        return attribute.IsReadonly;
                    }
                }
                return true;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Moves the removal listener from the old target to the new one, so only the current
        /// target can delete this expression; the change is also recorded for undo.
        /// </summary>
        private static void OnTargetChanged(DependencyObject d,
                                            DependencyPropertyChangedEventArgs e)
        {
            UndoManager.DependencyPropertyChanged(d, e);

            var This = (ObjectPropertyReferenceExpressionAction)d;

            if (e.OldValue != null)
            {
                WigoObjectRemovedEventManager.RemoveListener((WigoObjectBase)e.OldValue,
                                                             This);
            }

            if (e.NewValue != null)
            {
                WigoObjectRemovedEventManager.AddListener((WigoObjectBase)e.NewValue,
                                                          This);
            }
        }

        static ObjectPropertyReferenceExpressionAction()
        {
            TargetProperty = DependencyProperty.Register("Target",
                                                         typeof(WigoObjectBase),
                                                         typeof(ObjectPropertyReferenceExpressionAction),
                                                         new PropertyMetadata(null, OnTargetChanged));
            // Unlike Target, Property has no change callback.
            PropertyProperty = DependencyProperty.Register("Property",
                                                           typeof(PropertyDescriptor),
                                                           typeof(ObjectPropertyReferenceExpressionAction),
                                                           new PropertyMetadata(null));
        }

        public override void XWrite(XSerializationInfo info)
        {
            base.XWrite(info);
            info.AddValue("Target", Target);
            // Only the property's name is written, so Property must be set before saving.
            info.AddValue("Property", Property.Name);
        }

        public override void XRead(XSerializationInfo info)
        {
            base.XRead(info);
            this.Target = info.GetValue<WigoObjectBase>("Target");
            string propertyName = info.GetValue<string>("Property");
            // Target has to be read first because the name is looked up among the target's
            // properties; an unknown name throws below rather than leaving Property null.
            this.Property = TypeDescriptor.GetProperties(this.Target)[propertyName];
            if (this.Property == null)
                throw new System.InvalidOperationException("Property not found");
        }

        /// <summary>
        /// The copy refers to the same Target object and descriptor; setting Target on it runs
        /// OnTargetChanged, which registers the clone's own removal listener.
        /// </summary>
        public override object Clone()
        {
            return new ObjectPropertyReferenceExpressionAction
            {
                Name = Name,
                Enabled = Enabled,
                Property = Property,
                Target =  Target
            };
        }

        #region IWeakEventListener Members

        protected override bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
        {
            bool result = base.ReceiveWeakEvent(managerType, sender, e);

            // A removal event from the target clears Target first, which unregisters the listener
            // through OnTargetChanged, then removes this expression from its container.
            if (managerType == typeof(WigoObjectRemovedEventManager))
            {
                Target = null;
                Remove();
                return true;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Both Target and Property must be set; the target builds the Lua expression for that
        /// property.
        /// </summary>
        public LuaExpression GetLuaExpression(WigoLuaExportContext context)
        {
            return Target.GetLuaPropertyExpression(context, Property);
        }


        protected override void ValidateOverride(ActionValidationContext context, ActionValidationErrorCollection validationErrors)
        {
            base.ValidateOverride(context, validationErrors);

            // Reference validation is skipped when no target is set.
            if (Target != null)
            {
                Target.ValidateActionReference(this,
                                               context,
                                               validationErrors);
            }

        }
    }
}
