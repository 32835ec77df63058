/*
 * Shows a random-choice action in a diagram and lets the user add branches to it.
 */
using System.Windows.Input;
using LorroRex.Diagrams;
using LorroRex.Urwigo.Wherigo.Actions;

namespace LorroRex.Urwigo.Controls
{
	public class RandomChoiceActionContent : ActionContent
	{
		public RandomChoiceActionContent()
		{
			CommandBindings.Add(new CommandBinding(AppCommands.DiagramAddBranch, ExecuteDiagramAddBranch));
		}

		/// <summary>
		/// Appends a new branch after the action's existing child actions.
		/// </summary>
		private void ExecuteDiagramAddBranch(object sender, ExecutedRoutedEventArgs e)
		{
			((CompositeAction) Action).Actions.Add(new RandomChoiceBranchAction());
		}
	}
}
