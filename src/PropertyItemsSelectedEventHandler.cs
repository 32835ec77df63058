namespace LorroRex.Urwigo
{
  /// <summary>
  /// Represents a method that will handle the <see cref="PropertyListControl.PropertyItemsSelected"/> event 
  /// of a <see cref="PropertyListControl"/>.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">A <see cref="PropertyItemsSelectedEventArgs"/> that contains the event data.</param>
  public delegate void PropertyItemsSelectedEventHandler(object sender, PropertyItemsSelectedEventArgs e);
}
