// Stand-in for Silverlight 2's System.Windows.Controls: panels, the user control, text and list controls, with
// only the members the game calls. Nothing is drawn or laid out.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Controls
{
    /// <summary>
    /// A panel's children, in order; adding an element that already has a parent throws, as in Silverlight.
    /// </summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement _owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            _owner.Adopt(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            FrameworkElement.Release(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, UIElement item)
        {
            _owner.Adopt(item);
            FrameworkElement.Release(this[index]);
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this)
            {
                FrameworkElement.Release(item);
            }
            base.ClearItems();
        }
    }

    public abstract class Panel : FrameworkElement
    {
        private UIElementCollection _children;

        protected Panel()
        {
            _children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return _children; }
        }

        internal override IEnumerable<UIElement> TreeChildren()
        {
            return _children;
        }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);

        public static double GetLeft(UIElement element)
        {
            return Convert.ToDouble(element.GetValue(LeftProperty));
        }

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return Convert.ToDouble(element.GetValue(TopProperty));
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(0);
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty(0);

        public static void SetRow(FrameworkElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        public static void SetColumn(FrameworkElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }
    }

    public class StackPanel : Panel
    {
    }

    public class Control : FrameworkElement
    {
    }

    public class UserControl : Control
    {
        private UIElement _content;

        public UIElement Content
        {
            get { return _content; }
            set
            {
                if (_content != null)
                {
                    Release(_content);
                }
                if (value != null)
                {
                    Adopt(value);
                }
                _content = value;
            }
        }

        internal override IEnumerable<UIElement> TreeChildren()
        {
            return _content == null ? Enumerable.Empty<UIElement>() : new[] { _content };
        }
    }

    public class ContentControl : Control
    {
        /// <summary>
        /// Setting Content neither sets the UIElement's Parent nor checks for an existing one,
        /// unlike Silverlight's ContentControl. In Silverlight, content already held by another
        /// element throws. Here it is taken as is.
        /// </summary>
        public object Content { get; set; }

        internal override IEnumerable<UIElement> TreeChildren()
        {
            UIElement content = Content as UIElement;
            return content == null ? Enumerable.Empty<UIElement>() : new[] { content };
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Starts as null here, while Silverlight's TextBlock.Text and TextBox.Text start as an
        /// empty string.
        /// </summary>
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class ListBox : Control
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class Image : FrameworkElement
    {
    }
}
