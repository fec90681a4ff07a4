// Stand-in for the SharePoint document service and the SharePoint Online site behind it, which
// can't be had here. It answers the SOAP 1.1 calls of both clients (the plug-in's proxy
// BRIREREL.SPServices.SharePointDocumentSet and SharePointServicesClient) and keeps the document
// sets that they save in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class DocumentSet
    {
        public string SitePath, ListName, Title, ContentTypeName, Upn;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
    }

    public class SharePointService : IDisposable
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener listener = new HttpListener();

        /// <summary>The saved sets, keyed by site path, list and title: "SitePath/ListName/Title".</summary>
        public readonly Dictionary<string, DocumentSet> Sets = new Dictionary<string, DocumentSet>();

        public SharePointService(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => { try { while (true) Answer(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        void Answer(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            XElement request = XDocument.Load(context.Request.InputStream, LoadOptions.PreserveWhitespace).Root.Element(Soap + "Body").Elements().First(), answer;
            try
            {
                XElement result = null;
                if (action.EndsWith("/SaveDocumentSet"))
                {
                    XElement properties = Child(request, "properties");
                    Save(Text(properties, "SitePath"), Text(properties, "ListName"), Text(properties, "DocumentSetItemTitle"),
                        Text(properties, "DocumentSetContentTypeName"), null, Child(properties, "FieldNameValueCollection"));
                }
                else if (action == "http://tempuri.org/ISharePointServices/WriteDocumentSet")
                    Save(Text(request, "relativePath"), Text(request, "listName"), Text(request, "title"),
                        Text(request, "contentTypeName"), Text(request, "upn"), Child(request, "fieldValuePairs"));
                else if (action.EndsWith("/Ping"))
                    result = new XElement(request.Name.Namespace + "PingResult", DateTime.UtcNow.ToString("o"));
                else
                    throw new InvalidOperationException("Unknown SOAPAction: " + action);
                answer = new XElement(request.Name + "Response", result);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                answer = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", e.Message), new XElement("detail"));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", answer)))
                .Save(context.Response.OutputStream);
            context.Response.Close();
        }

        void Save(string sitePath, string listName, string title, string contentTypeName, string upn, XElement fields)
        {
            if (string.IsNullOrEmpty(title))
                throw new ArgumentException("A document set needs a title.");
            var set = new DocumentSet { SitePath = sitePath, ListName = listName, Title = title, ContentTypeName = contentTypeName, Upn = upn };
            foreach (XElement pair in fields?.Elements() ?? Enumerable.Empty<XElement>())
                set.Fields[Text(pair, "Key")] = Text(pair, "Value");
            lock (Sets) Sets[sitePath + "/" + listName + "/" + title] = set;
            Console.WriteLine("Saved {0}/{1}/{2} ({3}{4}): {5}", sitePath, listName, title, contentTypeName, upn == null ? "" : ", for " + upn,
                string.Join("; ", set.Fields.Select(f => f.Key + "=" + f.Value)));
        }

        static XElement Child(XElement parent, string name) => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);

        static string Text(XElement parent, string name) => Child(parent, name)?.Value;

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8733/";
            using (new SharePointService(prefix))
            {
                Console.WriteLine("SharePoint document service stand-in listening on " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
