/*
 * A chest is a BaseCharacter with no behaviour of its own; HeroClass collects it on overlap.
 */
using TileGame.Views;
using System.Windows;
using System.Windows.Controls;

namespace TileGame.Views
{
    public class Chest:TileGame.Models.BaseCharacter
    {
        public Chest(ICharacter charc)
            : base(charc)
        {
        }
    }
}
