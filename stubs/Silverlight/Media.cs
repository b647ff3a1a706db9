// Stand-in for Silverlight 2's System.Windows.Media, .Media.Animation, .Media.Imaging and .Shapes: brushes,
// transforms and shapes only hold their values (nothing is drawn); storyboards complete on the next frame.
using System.Collections.Generic;

namespace System.Windows.Media
{
    public enum AlignmentX
    {
        Left,
        Center,
        Right
    }

    public enum AlignmentY
    {
        Top,
        Center,
        Bottom
    }

    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }

    public abstract class Brush : DependencyObject
    {
        public Transform RelativeTransform { get; set; }
    }

    public abstract class TileBrush : Brush
    {
        public AlignmentX AlignmentX { get; set; }
        public AlignmentY AlignmentY { get; set; }
        public Stretch Stretch { get; set; }
    }

    public sealed class ImageBrush : TileBrush
    {
        public ImageSource ImageSource { get; set; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }

    public abstract class Transform : DependencyObject
    {
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class ScaleTransform : Transform
    {
        public double ScaleX { get; set; }
        public double CenterX { get; set; }
    }

    public abstract class Geometry : DependencyObject
    {
    }

    public sealed class EllipseGeometry : Geometry
    {
    }

    /// <summary>
    /// Rendering is raised once a frame by the plug-in's loop.
    /// </summary>
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void RaiseRendering()
        {
            EventHandler rendering = Rendering;
            if (rendering != null)
            {
                rendering(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A new plug-in instance starts with no frame handlers.
        /// </summary>
        internal static void Reset()
        {
            Rendering = null;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Every storyboard in the game's XAML is empty, and an empty storyboard completes at once: Begin raises
    /// Completed on the next frame unless Stop came first.
    /// </summary>
    public sealed class Storyboard : DependencyObject
    {
        private static readonly List<Storyboard> _running = new List<Storyboard>();

        public string Name { get; set; }

        public event EventHandler Completed;

        public void Begin()
        {
            if (!_running.Contains(this))
            {
                _running.Add(this);
            }
        }

        public void Stop()
        {
            _running.Remove(this);
        }

        public void Pause()
        {
        }

        /// <summary>
        /// Raises Completed for every storyboard begun before this frame.
        /// </summary>
        internal static void CompleteDue(Action<Action> run)
        {
            foreach (Storyboard storyboard in _running.ToArray())
            {
                _running.Remove(storyboard);
                run(() =>
                {
                    if (storyboard.Completed != null)
                    {
                        storyboard.Completed(storyboard, EventArgs.Empty);
                    }
                });
            }
        }

        internal static void Reset()
        {
            _running.Clear();
        }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public double StrokeThickness { get; set; }
    }

    public sealed class Rectangle : Shape
    {
    }

    public sealed class Path : Shape
    {
    }
}
