// Stand-in for the Silverlight 2 browser plug-in (the host, not rebuilt): it creates the application, raises
// Startup and runs frames about 60 times a second in real time, while it reads host commands (the user's mouse
// and keyboard, and a text view of the screen) from standard input, one a line. See README.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace System.Windows.Hosting
{
    public static class Host
    {
        private const double FrameMilliseconds = 1000.0 / 60;

        /// <summary>
        /// The plug-in's run: ends with 0 at the end of input, or non-zero on an exception left unhandled.
        /// </summary>
        public static int Run(Func<Application> createApplication)
        {
            try
            {
                Start(createApplication);
                var lines = new BlockingCollection<string>();
                new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    lines.CompleteAdding();
                }) { IsBackground = true }.Start();
                while (!lines.IsCompleted)
                {
                    string line;
                    if (lines.TryTake(out line))
                    {
                        Console.Write(Execute(line));
                    }
                    else
                    {
                        RunFor(FrameMilliseconds);
                    }
                }
                Application.Current.RaiseExit();
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unhandled exception: " + ex);
                return 1;
            }
        }

        /// <summary>
        /// Creates the application on this thread, which becomes the UI thread, and raises Startup.
        /// </summary>
        public static Application Start(Func<Application> createApplication)
        {
            Dispatcher.Current.Clear();
            Storyboard.Reset();
            CompositionTarget.Reset();
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            Application app = createApplication();
            Guard(app.RaiseStartup);
            return app;
        }

        /// <summary>
        /// Runs one host command: click NAME, type NAME TEXT, key KEY MS, wait MS, show. Returns what it prints.
        /// </summary>
        public static string Execute(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            switch (words[0])
            {
                case "click":
                    Click(Find(words[1]));
                    return "";
                case "type":
                    ((TextBox)Find(words[1])).Text = words.Length > 2 ? words[2] : "";
                    return "";
                case "key":
                    Key key = (Key)Enum.Parse(typeof(Key), words[1]);
                    KeyDown(key);
                    RunFor(int.Parse(words[2]));
                    KeyUp(key);
                    return "";
                case "wait":
                    RunFor(int.Parse(words[1]));
                    return "";
                case "show":
                    return Show();
                default:
                    throw new ArgumentException("Unknown host command: " + command);
            }
        }

        /// <summary>
        /// The user presses a key: KeyDown on the root visual.
        /// </summary>
        public static void KeyDown(Key key)
        {
            Guard(() => Application.Current.RootVisual.RaiseKeyDown(new KeyEventArgs(key)));
        }

        public static void KeyUp(Key key)
        {
            Guard(() => Application.Current.RootVisual.RaiseKeyUp(new KeyEventArgs(key)));
        }

        /// <summary>
        /// Runs frames for the given time: each frame runs the queued dispatcher work and the due storyboard
        /// completions, then raises CompositionTarget.Rendering.
        /// </summary>
        public static void RunFor(double milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            int frames = 0;
            do
            {
                Dispatcher.Current.RunQueued(Guard);
                Storyboard.CompleteDue(Guard);
                Guard(CompositionTarget.RaiseRendering);
                frames++;
                double wait = frames * FrameMilliseconds - clock.Elapsed.TotalMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(wait));
                }
            }
            while (clock.Elapsed.TotalMilliseconds < milliseconds);
        }

        /// <summary>
        /// The live tree, one line an element worth reading.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (UIElement e in Tree(Application.Current.RootVisual))
            {
                FrameworkElement fe = (FrameworkElement)e;
                string name = fe.Name == null ? "" : " " + fe.Name;
                if (e is TextBlock || e is TextBox)
                {
                    text.AppendLine(e.GetType().Name + name + ": " + (e is TextBlock ? ((TextBlock)e).Text : ((TextBox)e).Text));
                }
                else if (e is ListBox)
                {
                    IEnumerable<object> items = ((ListBox)e).ItemsSource == null ? new object[0] : ((ListBox)e).ItemsSource.Cast<object>();
                    text.AppendLine("ListBox" + name + ": " + string.Join(" | ", items));
                }
                else if (e is UserControl && e != Application.Current.RootVisual)
                {
                    text.AppendLine(e.GetType().Name + name + " at " + Canvas.GetLeft(e) + "," + Canvas.GetTop(e)
                        + (e.Visibility == Visibility.Collapsed ? " (collapsed)" : ""));
                }
                else if (e.Visibility == Visibility.Collapsed)
                {
                    text.AppendLine(e.GetType().Name + name + " collapsed at " + Canvas.GetLeft(e) + "," + Canvas.GetTop(e));
                }
            }
            return text.ToString();
        }

        private static IEnumerable<UIElement> Tree(UIElement e)
        {
            yield return e;
            foreach (UIElement child in e.TreeChildren().ToArray())
            {
                foreach (UIElement inner in Tree(child))
                {
                    yield return inner;
                }
            }
        }

        private static FrameworkElement Find(string name)
        {
            FrameworkElement found = Tree(Application.Current.RootVisual).OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
            if (found == null)
            {
                throw new ArgumentException("No element named " + name);
            }
            return found;
        }

        /// <summary>
        /// A Button gets Click; an element holding an unnamed Button clicks that Button; any other element gets
        /// MouseLeftButtonUp.
        /// </summary>
        private static void Click(FrameworkElement element)
        {
            Button button = element as Button ?? Tree(element).OfType<Button>().FirstOrDefault(b => b.Name == null);
            if (button != null)
            {
                Guard(button.RaiseClick);
            }
            else
            {
                Guard(() => element.RaiseMouseLeftButtonUp(new MouseButtonEventArgs()));
            }
        }

        /// <summary>
        /// Runs a handler; an exception out of it goes to Application.UnhandledException, and one left unhandled
        /// ends the run.
        /// </summary>
        private static void Guard(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                if (!Application.Current.RaiseUnhandledException(ex))
                {
                    throw new InvalidOperationException("Unhandled exception in the application", ex);
                }
            }
        }
    }
}
