// Stand-in for Silverlight 2's System.Windows core types (System.Windows.dll): only the members the game calls,
// with Silverlight's documented behaviour where the game rests on it. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public enum Visibility
    {
        Visible = 0,
        Collapsed = 1
    }

    /// <summary>
    /// Identifies a property whose value a DependencyObject stores, such as Canvas.Left.
    /// </summary>
    public class DependencyProperty
    {
        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        internal object DefaultValue { get; private set; }
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// Every object of the application shares the plug-in's one UI dispatcher.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            _values[dp] = value;
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public abstract class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public Transform RenderTransform { get; set; }

        public Geometry Clip { get; set; }

        public event KeyEventHandler KeyDown;

        public event KeyEventHandler KeyUp;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        public event RoutedEventHandler LostFocus;

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            // The event is raised on this element only, with no routing. In Silverlight, KeyDown
            // and KeyUp bubble from the focused element up through its parents. Here Host raises
            // them straight on the root visual.
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(this, e);
            }
        }

        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Also raised on this element alone, where Silverlight bubbles MouseLeftButtonUp up to
            // the parents.
            if (MouseLeftButtonUp != null)
            {
                MouseLeftButtonUp(this, e);
            }
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus != null)
            {
                LostFocus(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// The element's children in the tree (a panel's Children, a control's Content).
        /// </summary>
        internal virtual IEnumerable<UIElement> TreeChildren()
        {
            return Enumerable.Empty<UIElement>();
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        private Dictionary<string, object> _nameScope;
        private ResourceDictionary _resources = new ResourceDictionary();

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        /// <summary>
        /// NaN until set, as in Silverlight.
        /// </summary>
        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// There is no layout pass: the set size, else 0.
        /// </summary>
        public double ActualWidth
        {
            get { return double.IsNaN(Width) ? 0 : Width; }
        }

        public double ActualHeight
        {
            get { return double.IsNaN(Height) ? 0 : Height; }
        }

        public string Name { get; set; }

        public Thickness Margin { get; set; }

        public ResourceDictionary Resources
        {
            get { return _resources; }
        }

        public DependencyObject Parent { get; internal set; }

        /// <summary>
        /// Looks the name up in the namescope of the XAML this element was loaded from, or of its parents.
        /// </summary>
        public object FindName(string name)
        {
            object found;
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                if (e._nameScope != null && e._nameScope.TryGetValue(name, out found))
                {
                    return found;
                }
            }
            return null;
        }

        internal Dictionary<string, object> NameScope
        {
            get { return _nameScope; }
            set { _nameScope = value; }
        }

        /// <summary>
        /// Sets the parent of a child added to this element; an element has one parent, as in Silverlight.
        /// </summary>
        internal void Adopt(UIElement child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
            {
                if (element.Parent != null)
                {
                    throw new InvalidOperationException("Element is already the child of another element.");
                }
                element.Parent = this;
            }
        }

        internal static void Release(UIElement child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
            {
                element.Parent = null;
            }
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this()
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
            : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>
    /// Rectangle with Silverlight's rules: no overlap gives Empty, touching edges a zero-size overlap.
    /// </summary>
    public struct Rect
    {
        private double _x;
        private double _y;
        private double _width;
        private double _height;

        public Rect(double x, double y, double width, double height)
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("Width and Height must be non-negative.");
            }
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public Rect(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public static Rect Empty
        {
            get
            {
                Rect r = new Rect();
                r._x = r._y = double.PositiveInfinity;
                r._width = r._height = double.NegativeInfinity;
                return r;
            }
        }

        public bool IsEmpty
        {
            get { return _width < 0; }
        }

        public double X { get { return _x; } }
        public double Y { get { return _y; } }
        public double Width { get { return _width; } }
        public double Height { get { return _height; } }
        public double Left { get { return _x; } }
        public double Top { get { return _y; } }
        public double Right { get { return IsEmpty ? double.NegativeInfinity : _x + _width; } }
        public double Bottom { get { return IsEmpty ? double.NegativeInfinity : _y + _height; } }

        public void Intersect(Rect rect)
        {
            if (IsEmpty || rect.IsEmpty || !(rect.Left <= Right && rect.Right >= Left && rect.Top <= Bottom && rect.Bottom >= Top))
            {
                this = Empty;
                return;
            }
            double left = Math.Max(Left, rect.Left);
            double top = Math.Max(Top, rect.Top);
            _width = Math.Max(Math.Min(Right, rect.Right) - left, 0);
            _height = Math.Max(Math.Min(Bottom, rect.Bottom) - top, 0);
            _x = left;
            _y = top;
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a._x == b._x && a._y == b._y && a._width == b._width && a._height == b._height;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Rect && this == (Rect)o;
        }

        public override int GetHashCode()
        {
            return _x.GetHashCode() ^ _y.GetHashCode() ^ _width.GetHashCode() ^ _height.GetHashCode();
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        private ResourceDictionary _resources = new ResourceDictionary();

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        /// <summary>
        /// This is a plain property that can be set again at any time. Silverlight allows
        /// RootVisual to be set only once.
        /// </summary>
        public UIElement RootVisual { get; set; }

        public ResourceDictionary Resources
        {
            get { return _resources; }
        }

        public event StartupEventHandler Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseStartup()
        {
            if (Startup != null)
            {
                Startup(this, new StartupEventArgs());
            }
        }

        internal void RaiseExit()
        {
            if (Exit != null)
            {
                Exit(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hands an exception out of a handler to UnhandledException; true when a handler marked it handled.
        /// </summary>
        internal bool RaiseUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }

        /// <summary>
        /// Builds the component's tree from the XAML embedded at "/Assembly;component/path.xaml".
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            using (Stream stream = OpenResource(resourceLocator))
            {
                if (stream == null)
                {
                    throw new ArgumentException("No XAML at " + resourceLocator.OriginalString);
                }
                XamlLoader.Load(component, stream);
            }
        }

        /// <summary>
        /// "Assembly;component/path" reads that assembly's embedded file; a bare path reads the application's own.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            Stream stream = OpenResource(uriResource);
            return stream == null ? null : new StreamResourceInfo(stream, null);
        }

        private static Stream OpenResource(Uri uri)
        {
            string path = uri.OriginalString.TrimStart('/');
            Assembly assembly = Current == null ? Assembly.GetEntryAssembly() : Current.GetType().Assembly;
            int marker = path.IndexOf(";component/", StringComparison.Ordinal);
            if (marker >= 0)
            {
                string name = path.Substring(0, marker);
                path = path.Substring(marker + ";component/".Length);
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
                    ?? Assembly.Load(name);
            }
            return assembly.GetManifestResourceStream(path);
        }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    /// <summary>
    /// The deployed application; its Dispatcher is the plug-in's UI dispatcher.
    /// </summary>
    public class Deployment : DependencyObject
    {
        private static readonly Deployment _current = new Deployment();

        public static Deployment Current
        {
            get { return _current; }
        }
    }
}

namespace System.Windows.Ink
{
    /// <summary>
    /// The game imports this namespace but uses nothing from it.
    /// </summary>
    internal class InkPresenterPlaceholder
    {
    }
}

namespace System.Windows.Documents
{
    /// <summary>
    /// The game imports this namespace but uses nothing from it.
    /// </summary>
    internal class DocumentsPlaceholder
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            // The contentType argument is dropped and there is no ContentType property, unlike
            // Silverlight's StreamResourceInfo.
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
