/*
 * Provides diagram content controls for particular action kinds. Two of them handle the
 * DiagramAddBranch command by appending a new child action to the composite action they show. The
 * third builds a header that shows an object reference with an editor beside it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo;
using LorroRex.Urwigo.Wherigo.Actions;
using LorroRex.Wpf.Controls;

namespace LorroRex.Urwigo.Controls {
  public class IfElseActionContent : ActionContent {
    public IfElseActionContent() {
      // The binding sits on this control, so the command is handled when it is raised here or
      // routed up from an element inside it.
      CommandBindings.Add( new CommandBinding( AppCommands.DiagramAddBranch, ExecuteDiagramAddBranch ) );
    }

    private void ExecuteDiagramAddBranch( object sender, ExecutedRoutedEventArgs e ) {
      ( ( CompositeAction ) Action ).Actions.Add( new IfElseBranchAction() );
    }
  }

  public class DialogActionContent : ActionContent {
    public DialogActionContent() {
      CommandBindings.Add( new CommandBinding( AppCommands.DiagramAddBranch, ExecuteDiagramAddBranch ) );
    }

    private void ExecuteDiagramAddBranch( object sender, ExecutedRoutedEventArgs e ) {
      ( ( CompositeAction ) Action ).Actions.Add( new DialogEntryAction() { Text = new ValueExpressionAction() { Value = "" } } );
    }
  }

  public class ObjectExpressionActionContent : ActionContent {
    /// <summary>
    /// Shows the referenced object (with the name of the referenced property) and a link that opens the object.
    /// </summary>
    protected override UIElement CreateHeader() {
      TargetControl target = new TargetControl { DataContext = Action };
      target.SetBinding( TargetControl.TargetProperty, new Binding( "Target" ) );
      // Only property references get a suffix, which is bound to the referenced property's name.
      // Other object expressions show the target alone.
      if( Action is ObjectPropertyReferenceExpressionAction )
        target.SetBinding( TargetControl.SuffixProperty, new Binding( "Property.Name" ) );
      TargetEditor editor = new TargetEditor { Margin = new Thickness( 6, 0, 0, 0 ) };
      // The explicit Source makes the editor's DataContext follow Action.Target and change
      // whenever the action's Target changes.
      editor.SetBinding( DataContextProperty, new Binding( "Target" ) { Source = Action } );
      return new StackPanel { Orientation = Orientation.Horizontal, Children = { target, editor } };
    }
  }

  public class ObjectPropertyReferenceExpressionActionContent : ObjectExpressionActionContent {
  }
}
