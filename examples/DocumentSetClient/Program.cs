// Example of the two client libraries of the document service, run against stubs/SharePointService:
// DocumentSetClient.exe <title> <list name> [Key=Value ...]
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BRIREREL.SharePointDocService;
using BRIREREL.SPServices;

class Program
{
    static void Main(string[] args)
    {
        // Each argument after the title and list name is split at its first '=' only, so
        // "Stage=Won=Yes" gives key "Stage" and value "Won=Yes"; an argument with no '=' yields a
        // value of null later through ElementAtOrDefault.
        string[][] fields = args.Skip(2).Select(field => field.Split(new[] { '=' }, 2)).ToArray();
        var proxy = new SharePointDocumentSet();
        // Both async calls share this auto-reset event: each completion handler sets it and the
        // next WaitOne consumes it, so the save starts only after the ping completes.
        var done = new AutoResetEvent(false);
        proxy.PingCompleted += (sender, e) => { Console.WriteLine("Ping: " + (e.Error?.Message ?? e.Result)); done.Set(); };
        proxy.PingAsync();
        done.WaitOne();

        proxy.SaveDocumentSetCompleted += (sender, e) => { Console.WriteLine("SaveDocumentSet: " + (e.Error?.Message ?? "saved")); done.Set(); };
        proxy.SaveDocumentSetAsync(new DocumentSetSaveProperties
        {
            SitePath = "/sites/Contoso/Sales/Resellers",
            ListName = args[1],
            DocumentSetContentTypeName = "Sales Opportunity Set",
            DocumentSetItemTitle = args[0],
            FieldNameValueCollection = fields.Select(f => new ArrayOfKeyValueOfstringstringKeyValueOfstringstring { Key = f[0], Value = f.ElementAtOrDefault(1) }).ToArray()
        });
        done.WaitOne();

        // The second client targets the same endpoint URL as the first proxy.
        var client = new SharePointServicesClient(new BasicHttpBinding(), new EndpointAddress(proxy.Url));
        try
        {
            // Mono's WCF client runs the Task form to its end in the call and hands back no Task.
            client.WriteDocumentSetAsync(args[0], "example@contoso.onmicrosoft.com", "/sites/Contoso/Sales/Resellers", args[1],
                "Sales Opportunity Set", fields.ToDictionary(f => f[0], f => f.ElementAtOrDefault(1)))?.Wait();
            Console.WriteLine("WriteDocumentSet: written");
        }
        catch (Exception e)
        {
            // Wait wraps failures in an AggregateException, so the inner exception's message is
            // shown when there is one.
            Console.WriteLine("WriteDocumentSet: " + (e.InnerException ?? e).Message);
        }
    }
}
