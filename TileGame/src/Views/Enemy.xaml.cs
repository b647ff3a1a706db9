/*
 * Enemy view that switches between a side canvas and a back canvas and mirrors the side canvas to
 * change facing. It starts and stops named storyboards for walking, jumping, climbing and eating.
 * Flags make Walk, Stop, Climb and ClimbStop repeat-safe, so a running animation is not restarted.
 * When the eat storyboard finishes, collectedEvent is raised. Die tilts the side drawing and
 * raises diedEvent 1.5 s later from a separate thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using TileGame.Views;

namespace TileGame.Views
{
    public partial class Enemy : UserControl, IEnemy, ICharacter, IObject
    {
        private Boolean _facingRight = true;
        private Boolean _isWalking = false;
        private Boolean _isBack = false;
        private Boolean _isClimbing = false;
        private Canvas cnvSide;
        private Canvas cnvBack;
        /* Constructor */
        public Enemy()
        {
            InitializeComponent();

            // Expects the view box child to be a Canvas with at least two children: index 0 is the
            // side view and index 1 the back view. The casts throw if the XAML differs.
            Canvas viewBox = (Canvas)vBox.Child;
            cnvSide = (Canvas)viewBox.Children[0];
            cnvBack = (Canvas)viewBox.Children[1];

            // The handler is attached once here, so every finished eat animation notifies
            // collectedEvent subscribers.
            eat.Completed += new System.EventHandler(eat_Completed);
        }

        /* Sets the x-axis position of a character */
        public void SetX(double x)
        {
            Canvas.SetLeft(this, x);
        }
        
        /* Sets the y-axis position of a character */
        public void SetY(double y)
        {
            Canvas.SetTop(this, y);
        }

        /* Sets the character's body facing towards left */
        public Boolean TurnLeft()
        {
            // Leaving the back view restores the side canvas before any facing change is applied.
            if (_isBack)
            {
                _isBack = false;
                cnvBack.Visibility = Visibility.Collapsed;
                cnvSide.Visibility = Visibility.Visible;
            }
            // Returns true only when the facing actually changed. Repeated calls return false and
            // keep the existing transform.
            if (_facingRight)
            {
                _facingRight = false;
                // ScaleTransform
                ScaleTransform transformX = new ScaleTransform();
                // Scaling by −1 about x = 15 maps each x to 30 − x, which mirrors the drawing
                // around that line instead of flipping it to the left of the origin.
                transformX.ScaleX = -1;
                transformX.CenterX = 15;
                this.cnvSide.RenderTransform = transformX;
                return true;
            }
            return false;
        }

        /* Sets the character's body facing towards right */
        public Boolean TurnRight()
        {
            if (_isBack)
            {
                _isBack = false;
                cnvBack.Visibility = Visibility.Collapsed;
                cnvSide.Visibility = Visibility.Visible;
            }
            if (!_facingRight)
            {
                _facingRight = true;
                // ScaleTransform
                ScaleTransform transformX = new ScaleTransform();
                // Identity scale, which replaces the mirror and restores the unflipped drawing.
                transformX.ScaleX = 1;
                transformX.CenterX = 0;
                this.cnvSide.RenderTransform = transformX;
                return true;
            }
            return false;
        }

        /* Sets the character's body facing towards viewer */
        public void TurnBack()
        {
            if (!_isBack)
            {
                _isBack = true;
                cnvSide.Visibility = Visibility.Collapsed;
                cnvBack.Visibility = Visibility.Visible;
            }
        }

        /* Starts the walking animation */
        public void Walk()
        {
            // The flag stops repeated calls from restarting the storyboard from its first frame.
            if (!_isWalking)
            {
                _isWalking = true;
                walk.Begin();
            }
        }

        /* Stops the walking animation */
        public void Stop()
        {
            if (_isWalking)
            {
                _isWalking = false;
                walk.Stop();
            }
        }

        /* Starts the jumping animation */
        public void Jump()
        {
            // No guard here, so each call restarts the jump storyboard.
            jump.Begin();
        }

        /* Stops the jumping animation */
        public void StopJump()
        {
            jump.Stop();
        }

        /* Starts the climbing animation */
        public void Climb()
        {
            if (!_isClimbing)
            {
                _isClimbing = true;
                climb.Begin();
            }
        }

        /* Stops the climbing animation */
        public void ClimbStop()
        {
            if (_isClimbing)
            {
                _isClimbing = false;
                climb.Stop();
            }
        }

        /* Returns the base 4-point rectangle for the character represenation */
        public Rect GetRectangle()
        {
            Rect r = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this),
                                        this.Width, this.Height);
            return r;
        }
        
        /* Called when an eating animation is done */
        public event System.EventHandler collectedEvent;
        void eat_Completed(object sender, System.EventArgs e)
        {
            // The storyboard is stopped first, and then subscribers are told the collect finished.
            // Without subscribers, nothing further happens.
            eat.Stop();
            if (collectedEvent != null)
                collectedEvent(this, null);
        }

        /* Starts the collecting animation */
        public void Collect()
        {
            eat.Begin();
        }

        /* Starts the dying animation */
        public event System.EventHandler diedEvent;
        public void Die()
        {
            // Rotates −90° about (0, 60), then shifts down 50 px. This replaces any facing
            // transform on the side canvas.
            TransformGroup tg = new TransformGroup();

            RotateTransform rotTrns = new RotateTransform();
            rotTrns.Angle = -90;
            rotTrns.CenterY = 60;
            tg.Children.Add(rotTrns);

            TranslateTransform translateTrns = new TranslateTransform();
            translateTrns.Y = 50;
            tg.Children.Add(translateTrns);
            
            this.cnvSide.RenderTransform = tg;

            // The wait runs on a new thread, so this call returns at once.
            Thread thread = new Thread(new ThreadStart(DoDie));
            thread.Start();         
        }

        /* Animates the dying of a character */
        private void DoDie()
        {
            // After 1.5 s, diedEvent handlers run on this worker thread, not the UI thread.
            Thread.Sleep(1500);
            if (diedEvent != null)
                diedEvent(this, null);        
        }
    }
}
