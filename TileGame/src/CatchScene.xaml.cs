/*
 * Loads the control's XAML-defined layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TileGame
{
    public partial class CatchScene : UserControl
    {
        public CatchScene()
        {
            InitializeComponent();
        }

    }
}
