/*
 * The game's root control: its start button hides the start screen and hands the page to
 * GameController to begin play.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using TileGame.Controllers;
using TileGame.Helper;

namespace TileGame
{
    public partial class Page : UserControl
    {
      
        
        public Page()
        {
            InitializeComponent();
            
        }

        public void CloseView()
        {
            // Starts the closeArea storyboard, which is defined in the control's XAML.
            this.closeArea.Begin();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.cnvStart.Visibility = Visibility.Collapsed;
            // GameController receives the page so it can reach the page's elements.
            GameController.Instance.Initialize(this);
        }

        
    }
}
