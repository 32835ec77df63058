/*
 * Extends WPF property metadata with Wigo flags and the key of an overridden dependency property.
 * Every constructor ends in the base constructor that takes a default value and a change callback.
 */
using System;

namespace LorroRex.Urwigo.Wherigo
{

public class WigoPropertyMetadata : System.Windows.PropertyMetadata
{

    public WigoPropertyFlags Flags { get; set; }

    internal System.Windows.DependencyPropertyKey OverriddenPropertyKey { get; set; }

    /// <summary>
    /// Throws NullReferenceException if OverriddenPropertyKey has not been set.
    /// </summary>
    public System.Windows.DependencyProperty OverriddenProperty
    { get { return OverriddenPropertyKey.DependencyProperty; } }
        
    public
    WigoPropertyMetadata()
        : this(null, null)
    {
    }

    public
    WigoPropertyMetadata(Object defaultValue)
        : this(defaultValue, null)
    {
    }

    public
    WigoPropertyMetadata(Object defaultValue, System.Windows.PropertyChangedCallback propertyChangedCallback)
        : base(defaultValue, propertyChangedCallback)
    {
    }

}

}
