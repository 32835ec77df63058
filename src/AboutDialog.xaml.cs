/*
 * Code-behind for the about window: exposes the entry assembly's version for binding and opens a
 * mail link built from the clicked hyperlink's Tag.
 */
using System;
using System.Windows;
using LorroRex.Urwigo.Wherigo;
using System.Windows.Documents;
using LorroRex.Diagnostics;

namespace LorroRex.Urwigo
{
	public partial class AboutDialog : Window
	{
		public string Version
		{
			get { return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString(); }
		}

		public AboutDialog()
		{
			InitializeComponent();
		}

		private void OnEmailClick( object sender, RoutedEventArgs e )
		{
			Hyperlink link = (Hyperlink)sender;
			ProcessHelpers.Open( "mailto:" + link.Tag );
		}
	}
}
