/*
 * Draws the runner figure by switching among side, back, fall and hang canvases and by starting
 * and stopping the walk, climb and dohang storyboards. Flags keep each storyboard from being
 * restarted while it runs. TurnLeft mirrors the control with a scale of -1 about x 12, and
 * TurnRight restores the identity scale. Position goes through Canvas.SetLeft and SetTop, and
 * GetRectangle reads it back inset for overlap tests.
 */
namespace TileGame
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using TileGame.Views;

	public partial class Runner:UserControl,IObject,ICharacter 
    {
        #region ICharacter Members
        /// <summary>
        /// Lets TurnLeft and TurnRight change the transform only on a real change of facing; their
        /// bool result reports that change.
        /// </summary>
        private bool _facingRight = true;
        public Runner()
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
		/// Leaving the back view restores the side canvas and hides the hang pose before the figure
		/// is mirrored.
		/// </summary>
		public bool TurnLeft()
		{
			if (_isBack)
			{
				_isBack = false;
				cnvBack.Visibility = System.Windows.Visibility.Collapsed;
				cnvSide.Visibility = System.Windows.Visibility.Visible;
				cnvHang.Visibility = Visibility.Collapsed;
			}
			if (_facingRight)
			{
				_facingRight = false;

				ScaleTransform st = new ScaleTransform();
				st.ScaleX = -1.0;
				// Mirroring about x 12 maps x to 24 - x, keeping the figure over the same 0 to 24
				// span.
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
				st.CenterX = 0;
				this.RenderTransform = st;
			
				return true;
			}
			return false;

		}

		public void TurnBack()
		{
			if (_isBack == false)
			{
				_isBack = true;
				// Climbing stops the hang animation, so a later DoHang restarts it.
				StopHang();
				cnvSide.Visibility = System.Windows.Visibility.Collapsed;
				cnvBack.Visibility = System.Windows.Visibility.Visible;
				cnvFall.Visibility = System.Windows.Visibility.Collapsed;
				cnvHang.Visibility = System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Guard flags: calling Begin again on a running storyboard would restart it from the
		/// beginning on every tick.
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
		/// Shows only the fall pose; _isBack keeps its value, so a later turn still swaps the back
		/// canvas out.
		/// </summary>
		public void Jump()
		{
			cnvSide.Visibility = Visibility.Collapsed;
			cnvBack.Visibility = Visibility.Collapsed;
			cnvFall.Visibility = Visibility.Visible;
			cnvHang.Visibility = Visibility.Collapsed;
		}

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
			// Hit box inset 3 pixels per side: left 100 and width 24 give x 103 and width 18.
			Rect rect = new Rect(Canvas.GetLeft(this)+3, Canvas.GetTop(this), this.Width-6, this.Height);
			return rect;
		}

		#endregion


		/// <summary>
		/// Hides every other pose, including the back view, so a hang shown mid-climb displays
		/// alone.
		/// </summary>
		public void Hang()
		{
			cnvFall.Visibility = Visibility.Collapsed;
			cnvHang.Visibility = Visibility.Visible;
			cnvSide.Visibility = Visibility.Collapsed;
			cnvBack.Visibility = Visibility.Collapsed;
		}

		public void DoHang()
		{
			if (_isHanging == false)
			{
				_isHanging = true;
				this.dohang.Begin();
			}

		}

		/// <summary>
		/// Stopping only while flagged lets TurnBack call this freely.
		/// </summary>
		public void StopHang()
		{
			if (_isHanging)
			{
				_isHanging =false;
				this.dohang.Stop();

			}
		}
    }
}
