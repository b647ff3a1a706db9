// A stand-in for the game's score server (readerService.php), not the real one: it answers the two
// SOAP 1.1 RPC/literal operations the game calls, ReadData and WriteScore, over a folder of files.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ScoreServer
{
    /// <summary>
    /// Serves ReadData and WriteScore on http://127.0.0.1:PORT/ (any path) until killed.
    /// Usage: ScoreServer &lt;port&gt; &lt;folder&gt;
    /// </summary>
    public static class Program
    {
        private static readonly XNamespace _soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace _service = "http://scores.example/services";
        private static string _serviceFolder;

        public static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: ScoreServer <port> <folder>");
                return 2;
            }
            // The service's own folder is one level inside the served folder: "../Store/x.xml" is "<folder>/Store/x.xml".
            _serviceFolder = Path.Combine(Path.GetFullPath(args[1]), "service");
            string prefix = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement reply;
                try
                {
                    reply = Answer(context.Request);
                    context.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    reply = new XElement(_soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
                    context.Response.StatusCode = 500;
                }
                XElement envelope = new XElement(_soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", _soap), new XElement(_soap + "Body", reply));
                byte[] bytes = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Runs the operation named by the request's Body element and returns the response wrapper
        /// (in the service namespace; its parts are unqualified, as WCF's RPC/literal client expects).
        /// </summary>
        private static XElement Answer(HttpListenerRequest request)
        {
            XDocument message = XDocument.Load(request.InputStream);
            XElement call = message.Root.Element(_soap + "Body")?.Elements().FirstOrDefault();
            switch (call?.Name.LocalName)
            {
                case "ReadData":
                    string text = File.ReadAllText(PathOf(Part(call, "myFile")));
                    return new XElement(_service + "ReadDataResponse", new XElement("returned", text));
                case "WriteScore":
                    WriteScore(Part(call, "name"), Part(call, "data"), PathOf(Part(call, "myFile")));
                    return new XElement(_service + "WriteScoreResponse");
                default:
                    throw new InvalidOperationException("unknown operation " + (call?.Name.LocalName ?? "(no SOAP 1.1 Body)"));
            }
        }

        /// <summary>
        /// Appends a ScoreClass entry (Name, Score) to the XmlSerializer form of GameClass in the file.
        /// </summary>
        private static void WriteScore(string name, string data, string path)
        {
            if (!int.TryParse(data, out int score))
            {
                throw new ArgumentException("data is not a whole number: " + data);
            }
            XDocument table = XDocument.Load(path);
            XNamespace ns = table.Root.Name.Namespace;
            XElement scores = table.Root.Element(ns + "Scores");
            if (scores == null)
            {
                table.Root.Add(scores = new XElement(ns + "Scores"));
            }
            scores.Add(new XElement(ns + "ScoreClass", new XElement(ns + "Name", name), new XElement(ns + "Score", score)));
            using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                table.Save(writer);
            }
        }

        /// <summary>
        /// The text of a part of the call, matched by local name (qualified or not).
        /// </summary>
        private static string Part(XElement call, string name)
        {
            XElement part = call.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return part?.Value ?? throw new ArgumentException("missing part " + name);
        }

        /// <summary>
        /// Resolves myFile against the service's folder; a missing file is an error (a SOAP fault).
        /// </summary>
        private static string PathOf(string myFile)
        {
            string path = Path.GetFullPath(Path.Combine(_serviceFolder, myFile));
            return File.Exists(path) ? path : throw new FileNotFoundException("no such file: " + myFile);
        }
    }
}
