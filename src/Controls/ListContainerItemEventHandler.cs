namespace LorroRex.Urwigo.Controls
{
  /// <summary>
  /// Represents a method that will handle the <see cref="ListContainerItem.Selected"/> 
  /// and <see cref="ListContainerItem.Unselected"/> events of a <see cref="ListContainerItem"/>.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">A <see cref="ListContainerItemEventArgs"/> that contains the event data.</param>
  public delegate void ListContainerItemEventHandler(object sender, ListContainerItemEventArgs e);
}
