/*
 * A game character drawn as three stacked canvases: a side view, a back view and a push pose. Each
 * pose is shown by making its canvas visible and collapsing the others. Facing is done by
 * mirroring the parent canvas horizontally. Walking, jumping, climbing and push-walking run
 * storyboards, and boolean flags keep repeated start or stop calls from restarting them. Position
 * is set and read through Canvas.Left and Canvas.Top, so the control is meant to sit inside a
 * Canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TileGame.Views;

namespace TileGame {
    public partial class Fan : UserControl, IFan {
        Canvas cnvSide;

        Canvas cnvBack;

        Canvas cnvPush;

        Canvas cnvParent;

        bool _isWalking = false;

        bool _isBack = false;

        bool _isClimbing = false;

        bool _isPushing = false;

        bool _isinPushAnim = false;

        bool _facingRight = true;

        public Fan() {
            InitializeComponent();

            // The casts and indexes assume vBox wraps a Canvas whose first three children are the
            // side, back and push canvases, in that order; any other layout throws here.
            cnvParent = (Canvas)vBox.Child;
            cnvSide = (Canvas)cnvParent.Children[0];
            cnvBack = (Canvas)cnvParent.Children[1];
            cnvPush = (Canvas)cnvParent.Children[2];
        }

        #region IFan Members

        public void SetX(double x) {
            Canvas.SetLeft(this, x);
        }

        public void SetY(double y) {
            Canvas.SetTop(this, y);
        }

        /// <summary>
        /// Leaving the back view happens even when no turn is needed, so the return value reports
        /// only whether the facing changed.
        /// </summary>
        public bool TurnLeft() {
            if (_isBack) {
                //back off
                _isBack = false;
                cnvBack.Visibility = Visibility.Collapsed;
                cnvSide.Visibility = Visibility.Visible;
            }
            if (_facingRight) {
                _facingRight = false;
                ScaleTransform transform = new ScaleTransform();
                transform.ScaleX = -1.0;
                // Mirroring about x=15 maps 0 to 30 and 30 to 0, so a 30-wide drawing flips in
                // place instead of jumping left by its width.
                transform.CenterX = 15;
                cnvParent.RenderTransform = transform;
                return true;
            }
            return false;
        }

        public bool TurnRight() {
            if (_isBack) {
                //back off
                _isBack = false;
                cnvBack.Visibility = Visibility.Collapsed;
                cnvSide.Visibility = Visibility.Visible;
            }
            if (!_facingRight) {
                _facingRight = true;
                ScaleTransform transform = new ScaleTransform();
                transform.ScaleX = 1.0;
                // Scale 1 is the identity, which removes the mirror applied by TurnLeft.
                transform.CenterX = 0;
                cnvParent.RenderTransform = transform;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The mirror transform on the parent stays in place, so the back view is drawn flipped
        /// whenever the character last faced left.
        /// </summary>
        public void TurnBack() {
            if (!_isBack) {
                _isBack = true;

                cnvSide.Visibility = Visibility.Collapsed;
                cnvBack.Visibility = Visibility.Visible;
            }
        }

        public void Walk() {
            // Without this guard, calling Walk on every frame would restart the storyboard from
            // its start and freeze it on the first frame.
            if (!_isWalking) {
                _isWalking = true;
                walk.Begin();
            }
        }

        public void Stop() {
            if (_isWalking) {
                _isWalking = false;
                walk.Stop();
            }
        }

        /// <summary>
        /// Unlike the other animations, jump has no guard, so each call restarts it.
        /// </summary>
        public void Jump() {
            jump.Begin();
        }

        public void StopJump() {
            jump.Stop();
        }

        public void Climb() {
            if (!_isClimbing) {
                _isClimbing = true;
                climb.Begin();
            }
        }

        public void ClimbStop() {
            if (_isClimbing) {
                _isClimbing = false;
                climb.Stop();
            }
        }

        public Rect GetRectangle() {
            // The collision box is narrowed on the left: with Left 100 and Width 30, X is 108 and
            // the width is 21, so the right edge sits at 129.
            Rect rect = new Rect(
              Canvas.GetLeft(this) + 8, Canvas.GetTop(this),
              Width - 9, Height);
            return rect;
        }

        #endregion

        #region ICharacter members

        /// <summary>
        /// Only the side canvas is hidden, and StopPush shows it again whatever view was active
        /// before.
        /// </summary>
        public void Push() {
            if (!_isPushing) {
                _isPushing = true;
                cnvSide.Visibility = Visibility.Collapsed;
                cnvPush.Visibility = Visibility.Visible;
            }
        }

        public void StopPush() {
            if (_isPushing) {
                _isPushing = false;
                cnvSide.Visibility = Visibility.Visible;
                cnvPush.Visibility = Visibility.Collapsed;
            }
        }

        public void WalkPush() {
            // The push-walk animation has its own flag, separate from the push pose, so callers
            // toggle the pose and the motion independently.
            if (!_isinPushAnim) {
                _isinPushAnim = true;
                dopush.Begin();
            }
        }

        public void StopWalkPush() {
            if (_isinPushAnim) {
                _isinPushAnim = false;
                dopush.Stop();
            }
        }
        #endregion
    }
}
