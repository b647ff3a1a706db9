/*
 * Animation and collision-box calls for a moving character's view; MoveChar uses Jump and StopJump
 * for falls.
 */
using System.Windows;
using System.Windows.Controls;
using TileGame.Views;

namespace TileGame.Views
{
    public interface ICharacter : IObject
    {
        bool TurnLeft();
        bool TurnRight();
        void TurnBack();
        void Walk();
        void Stop();
        void Jump();
        void StopJump();
        void Climb();
        void ClimbStop();
        void Hang();
        void DoHang();
        void StopHang();
        Rect GetRectangle();
    }
}
