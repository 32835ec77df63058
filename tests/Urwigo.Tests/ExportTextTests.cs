using LorroRex.Urwigo;
using Xunit;

namespace Urwigo.Tests
{
	/// <summary>
	/// The ASCII package export strips diacritics from every text with DiacriticRemover.
	/// </summary>
	public class ExportTextTests
	{
		[Fact]
		public void ConvertStripsDiacriticsAndKeepsTheRest()
		{
			// Letters lose their marks, while spaces, punctuation and case stay as they are.
			Assert.Equal( "Prilis zlutoucky kun upel dabelske ody!", DiacriticRemover.Convert( "Příliš žluťoučký kůň úpěl ďábelské ódy!" ) );
		}
	}
}
