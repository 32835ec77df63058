/*
 * Holds a cartridge variable as WPF dependency properties whose changes are routed to the undo
 * manager, and serializes its type and value. A new variable defaults to the String type with an
 * empty string value. ClrType maps the declared type to the CLR type that expression validation
 * compares against.
 */
using System;
using System.Windows;
using LorroRex.Serialization;
using LorroRex.Wpf;

namespace LorroRex.Urwigo.Wherigo
{
  public class WigoVariable : WigoObject
  {
    /// <summary>
    /// The default String type and the default empty string Value match each other, so a new
    /// variable is consistent as created.
    /// </summary>
    public static readonly DependencyProperty TypeProperty =
      DependencyProperty.Register("Type", typeof(WigoVariableType), typeof(WigoVariable),
                                  new PropertyMetadata(WigoVariableType.String, UndoManager.DependencyPropertyChanged));

    public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(object), typeof(WigoVariable),
                                  new PropertyMetadata(string.Empty, UndoManager.DependencyPropertyChanged));

    public WigoVariableType Type
    {
      get { return (WigoVariableType)GetValue(TypeProperty); }
      set { SetValue(TypeProperty, value); }
    }

    /// <summary>
    /// Flag maps to bool, Number to double and String to string; Untyped falls to the default
    /// branch and throws ArgumentException, so callers must not ask an untyped variable for its CLR
    /// type.
    /// </summary>
    public Type ClrType
    {
      get
      {
        switch (Type)
        {
          case WigoVariableType.Flag: return typeof(bool);
          case WigoVariableType.Number: return typeof(double);
          case WigoVariableType.String: return typeof(string);
          default: throw new ArgumentException("Type");
        }
      }
    }

    public object Value
    {
      get { return GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
    }

    #region XSerializable Members

    public override void XWrite(XSerializationInfo info)
    {
      base.XWrite(info);

      info.AddValue("Type", Type);
      info.AddValue("Value", Value);
    }

    /// <summary>
    /// Base state is read first, then Type and then Value, the same order XWrite uses when writing.
    /// </summary>
    public override void XRead(XSerializationInfo info)
    {
      base.XRead(info);

      Type = info.GetValue<WigoVariableType>("Type");
      Value = info.GetValue<object>("Value");
    }

    #endregion
  }
}
