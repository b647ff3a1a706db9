/*
 * Character view that adds start and stop calls for pushing, standing or walking.
 */
using System.Windows;
using System.Windows.Controls;
using TileGame.Views;


namespace TileGame.Views
{
    public interface IFan : ICharacter
    {
        void Push();
        void StopPush();
        void WalkPush();
        void StopWalkPush();
    }
}
