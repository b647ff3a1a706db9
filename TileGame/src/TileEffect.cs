/*
 * A tile overlay that shows its cnvDestoy layer when restored and hides it when broken.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TileGame
{
    public partial class TileEffect : UserControl
    {
        public TileEffect()
        {
            InitializeComponent();
        }
        public void GoToBroken() {
            this.cnvDestoy.Visibility = Visibility.Collapsed;
        }
        public void GoToRestored() {
            this.cnvDestoy.Visibility = Visibility.Visible;
        }
    }
}
