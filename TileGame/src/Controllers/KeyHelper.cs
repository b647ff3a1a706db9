/*
 * Tracks which keys are held down on one focused element, so game code can poll the keyboard
 * instead of handling events. The single shared Instance must be given a TargetElement before any
 * keys are recorded. Key down adds a key, key up removes it, and losing focus clears them all, so
 * a key released while focus is elsewhere does not stay held.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace TileGame.Controllers
{
    public class KeyHelper
    {
        private static KeyHelper _instance;
        /// <summary>
        /// Only the keys present matter; each stored value is always true.
        /// </summary>
        private Dictionary<Key, bool> isPressed = new Dictionary<Key, bool>();
        private FrameworkElement targetElement = null;

        public void ClearKeyPresses()
        {
            isPressed.Clear();
        }

        static KeyHelper()
        {
            _instance = new KeyHelper();
        }

        public static KeyHelper Instance
        {
            get { return _instance; }
        }

        public FrameworkElement TargetElement
        {
            set
            {
                // Handlers are taken off the old element first, so one key press is not recorded
                // by two elements.
                if (targetElement != null)
                {
                    targetElement.KeyDown -= new KeyEventHandler(target_KeyDown);
                    targetElement.KeyUp -= new KeyEventHandler(target_KeyUp);
                    targetElement.LostFocus -= new RoutedEventHandler(target_LostFocus);
                }

                targetElement = value;

                targetElement.KeyDown += new KeyEventHandler(target_KeyDown);
                targetElement.KeyUp += new KeyEventHandler(target_KeyUp);
                targetElement.LostFocus += new RoutedEventHandler(target_LostFocus);
            }
        }

        private void target_KeyDown(object sender, KeyEventArgs e)
        {
            // The check lets auto-repeated KeyDown events for a held key through without adding
            // the key twice.
            if (!isPressed.ContainsKey(e.Key))
            {
                isPressed.Add(e.Key, true);
            }
        }

        private void target_KeyUp(object sender, KeyEventArgs e)
        {
            if (isPressed.ContainsKey(e.Key))
            {
                isPressed.Remove(e.Key);
            }
        }

        void target_LostFocus(object sender, RoutedEventArgs e)
        {
            ClearKeyPresses();
        }

        public bool IsKeyPressed(Key k)
        {
            return isPressed.ContainsKey(k);
        }

        public bool AnyKeyPressed
        {
            get { return isPressed.Count > 0; }
        }

        /// <summary>
        /// Lets a caller use up a press, so the key reads as not pressed until it goes down again.
        /// </summary>
        public void ClearKeyPress(Key k)
        {
            if (isPressed.ContainsKey(k))
            {
                isPressed.Remove(k);
            }
        }
    }
}
