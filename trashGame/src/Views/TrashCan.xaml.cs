/*
 * Starts and stops the pushLupo animation on request and reports the can's hit area and horizontal
 * position on a canvas; StartOperation with 1 starts the animation and any other code stops it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace trashGame.Views
{
    public partial class TrashCan : UserControl, ISingleOperationElement, IViewElement
    {
        private bool _animated;

        public TrashCan()
        {
            InitializeComponent();
        }

        public event EventHandler OperationCompletedEvent;

        public void StartOperation(int oper)
        {
            if (oper == 1)
            {
                // The flag keeps a repeated start from restarting the animation that is already
                // running.
                if (!_animated)
                {
                    _animated = true;
                    pushLupo.Begin();
                }
            }
            else
            {
                if (_animated)
                {
                    _animated = false;
                    pushLupo.Stop();
                }
            }
        }

        public void PauseOperation(int oper)
        {
            throw new NotImplementedException();
        }

        public void StopOperation(int oper)
        {
            throw new NotImplementedException();
        }

        public System.Windows.Rect GetRectangle()
        {
            // Only the top fifth of can counts: a can 100 high gives a rectangle 20 high starting
            // at Position.
            Rect rect = new Rect(this.Position,new Size(can.ActualWidth,can.ActualHeight / 5));
            return rect;
        }

        public System.Windows.Point Position
        {
            // X is can's own left edge, the control's left plus can's offset inside it; the setter
            // subtracts that offset so X reads back as set, and ignores Y.
            get { return new Point(Canvas.GetLeft(this) + Canvas.GetLeft(can), Canvas.GetTop(this)); }
            set { Canvas.SetLeft(this, value.X - Canvas.GetLeft(can)); }
        }

        public void SetImage(System.Windows.Controls.Image img)
        {
            throw new NotImplementedException();
        }
    }
}
