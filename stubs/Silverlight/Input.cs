// Stand-in for Silverlight 2's System.Windows.Input: the keys and event arguments the game reads.
namespace System.Windows.Input
{
    public enum Key
    {
        None = 0,
        Left = 14,
        Up = 15,
        Right = 16,
        Down = 17,
        C = 32,
        X = 53
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        /// <summary>
        /// Silverlight's KeyEventArgs also has Handled; only Key is kept here.
        /// </summary>
        public Key Key { get; private set; }
    }

    public sealed class MouseButtonEventArgs : RoutedEventArgs
    {
    }
}
