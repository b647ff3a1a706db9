/*
 * Marks an element as destroyed and reports its bounds and position on a canvas; Destroy only sets
 * the flag that IsDestroyed returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace trashGame.Views
{
    public partial class TrashElement : UserControl, IDestructableElement, IViewElement
    {
        private bool _destroyed = false;

        public TrashElement()
        {

            InitializeComponent();
        }

        public void Restore()
        {
            throw new NotImplementedException();
        }

        public void Destroy()
        {
            _destroyed = true;
        }

        public bool IsDestroyed
        {
            get { return _destroyed ; }
        }

        public Rect  GetRectangle()
        {
            // The rectangle covers the whole control, taken from its canvas left and top and its
            // rendered width and height.
            Rect rect = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), ActualWidth, ActualHeight);
            return rect;
        }

        public System.Windows.Point Position
        {
            get { return new Point(Canvas.GetLeft(this), Canvas.GetTop(this)); }
            // Setting Position moves the element only vertically; the X of the value is ignored.
            set { Canvas.SetTop(this, value.Y); }
        }

        public void SetImage(System.Windows.Controls.Image img)
        {
            throw new NotImplementedException();
        }
    }
}
