/*
 * Draws an enemy figure by showing one of four canvases (side, back, fall, hang) and starting or
 * stopping the walk, climb and dohang storyboards. Facing left is a horizontal mirror set as
 * RenderTransform, and facing right resets it. Boolean flags remember which storyboard is running,
 * so repeated start calls each tick do nothing and stop calls while idle do nothing. Position is
 * written with Canvas.SetLeft/SetTop, and GetRectangle reads it back for overlap tests.
 */
namespace TileGame
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using TileGame.Views;

	public partial class Enemy:UserControl,IObject,ICharacter 
    {
        #region ICharacter Members
        /// <summary>
        /// Lets TurnLeft and TurnRight replace RenderTransform only when the facing actually
        /// changes; their return value reports whether it changed.
        /// </summary>
        private bool _facingRight = true;
        public Enemy()
        {
            // Required to initialize variables
            InitializeComponent();
        }
		public void SetX(double x)
		{
			Canvas.SetLeft(this, x);
		}
		public void SetY(double y)
		{
			Canvas.SetTop(this, y);
		}


		/// <summary>
		/// Leaving the back view first brings back the side canvas, then the figure is mirrored if
		/// it was facing right.
		/// </summary>
		public bool TurnLeft()
		{
			if (_isBack)
			{
				_isBack = false;
				cnvBack.Visibility = System.Windows.Visibility.Collapsed;
				cnvSide.Visibility = System.Windows.Visibility.Visible;
			}
			if (_facingRight)
			{
				_facingRight = false;

				ScaleTransform st = new ScaleTransform();
				// ScaleX -1 about CenterX 12 maps x to 24 - x, so 0 lands on 24 and 24 on 0,
				// keeping the mirrored figure over the same span.
				st.ScaleX = -1.0;
				st.CenterX = 12;
				this.RenderTransform = st;
				return true;
			}
			return false;
		}
		public bool TurnRight()
		{

			if (_isBack)
			{
				_isBack = false;
				cnvBack.Visibility = System.Windows.Visibility.Collapsed;
				cnvSide.Visibility = System.Windows.Visibility.Visible;
			}

			if (_facingRight == false)
			{
				
				_facingRight = true;
				ScaleTransform st = new ScaleTransform();
				st.ScaleX = 1.0;
				// The identity scale undoes the mirror set by TurnLeft.
				st.CenterX = 0;
				this.RenderTransform = st;
			
				return true;
			}
			return false;

		}

		public void TurnBack()
		{
			// Only the first call after a side view swaps canvases; the fall and hang poses are
			// hidden as well.
			if (_isBack == false)
			{
				_isBack = true;
				cnvSide.Visibility = System.Windows.Visibility.Collapsed;
				cnvBack.Visibility = System.Windows.Visibility.Visible;
				cnvFall.Visibility = System.Windows.Visibility.Collapsed;
				cnvHang.Visibility = System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// These flags guard the storyboards: Begin would restart an animation from its start if
		/// called again on every tick.
		/// </summary>
		bool _isWalking;
		bool _isBack;
		bool _isClimbing;
		bool _isHanging;
		bool _isPushing;
		bool _isinPushAnim;
		public void Walk()
		{
			if (_isWalking == false)
			{
				_isWalking = true;
				this.walk.Begin();
				
			}
		}

		public void Stop()
		{
			if (_isWalking)
			{
				_isWalking = false;
				this.walk.Stop();
			
			}
		}


		/// <summary>
		/// Shows only the fall pose. Clearing _isBack means a later TurnLeft or TurnRight does not
		/// redisplay the side canvas; StopJump does that.
		/// </summary>
		public void Jump()
		{
			cnvSide.Visibility = Visibility.Collapsed;
			cnvBack.Visibility = Visibility.Collapsed;
			cnvFall.Visibility = Visibility.Visible;
			cnvHang.Visibility = Visibility.Collapsed;
			_isBack = false;
		}

		/// <summary>
		/// Restores the side view; the back and hang canvases keep whatever visibility they had.
		/// </summary>
		public void StopJump()
		{
			cnvSide.Visibility = Visibility.Visible;
			cnvFall.Visibility = Visibility.Collapsed;
		}
		public void Climb()
		{
			if (_isClimbing == false)
			{
				_isClimbing = true;
				this.climb.Begin();
			}
		}

		public void ClimbStop()
		{
			if (_isClimbing)
			{
				_isClimbing = false;
				this.climb.Stop();
				
			}
		}


		public Rect GetRectangle()
		{
			// Insets the hit box 3 pixels on each side: left 100 and width 24 give x 103 and width
			// 18, at full height.
			Rect rect = new Rect(Canvas.GetLeft(this)+3, Canvas.GetTop(this), this.Width-6, this.Height);
			return rect;
		}

		#endregion

		/// <summary>
		/// Sets the hanging pose only; DoHang starts its animation.
		/// </summary>
		public void Hang()
		{
			cnvFall.Visibility = Visibility.Collapsed;
			cnvHang.Visibility = Visibility.Visible;
			cnvSide.Visibility = Visibility.Collapsed;
		}

		public void DoHang()
		{
			if (_isHanging == false)
			{
				_isHanging = true;
				this.dohang.Begin();
			}

		}

		public void StopHang()
		{
			if (_isHanging)
			{
				_isHanging = false;
				this.dohang.Stop();

			}
		}
	}
}
