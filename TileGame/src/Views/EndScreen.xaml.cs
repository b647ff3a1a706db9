/*
 * Code-behind for the end screen control; its constructor only loads the content defined in XAML.
 */
namespace TileGame.Views
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;

	public partial class EndScreen : UserControl
	{
		public EndScreen()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}


}
