// Stand-in for Silverlight 2's System.Windows.Browser: the page's script engine is not rebuilt, so Eval prints
// the script it was given on standard error and returns null.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow _window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return _window; }
        }
    }

    public sealed class HtmlWindow
    {
        public object Eval(string code)
        {
            Console.Error.WriteLine("HtmlPage.Window.Eval: " + code);
            return null;
        }
    }
}
