using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using BRIREREL.SharePointDocService;
using BRIREREL.SPServices;
using Stubs;
using Xunit;

// Every test listens on the port that the plug-in's proxy calls.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DocumentServiceTests : IDisposable
{
    readonly SharePointService service = new SharePointService("http://localhost:8733/");

    public void Dispose() => service.Dispose();

    static DocumentSetSaveProperties Properties(string title) => new DocumentSetSaveProperties
    {
        SitePath = "/sites/Contoso",
        ListName = "Opportunities",
        DocumentSetContentTypeName = "Sales Opportunity Set",
        DocumentSetItemTitle = title,
        FieldNameValueCollection = new[] { new ArrayOfKeyValueOfstringstringKeyValueOfstringstring { Key = "Products", Value = "Widget" } }
    };

    static SharePointServicesClient Client() =>
        new SharePointServicesClient(new BasicHttpBinding(), new EndpointAddress("http://localhost:8733/SharePointServices.svc"));

    /// <summary>
    /// Expected fields of every saved set; Assert.Equal compares dictionaries by their keys and
    /// values.
    /// </summary>
    static readonly Dictionary<string, string> Fields = new Dictionary<string, string> { ["Products"] = "Widget" };

    /// <summary>
    /// Waits at most 10 s, so a Completed event that never fires fails the test instead of blocking
    /// the run.
    /// </summary>
    internal static T Within<T>(Task<T> task)
    {
        Assert.True(task.Wait(10000), "no answer within 10 s");
        return task.Result;
    }

    [Fact]
    public void SaveDocumentSetSavesTheSetWithItsFields()
    {
        var proxy = new SharePointDocumentSet();
        proxy.SaveDocumentSet(Properties("Sync"));
        // The handler is attached before the Async call, so the Completed event cannot fire
        // unheard.
        var completed = new TaskCompletionSource<AsyncCompletedEventArgs>();
        proxy.SaveDocumentSetCompleted += (sender, e) => completed.SetResult(e);
        proxy.SaveDocumentSetAsync(Properties("Async"));
        // A null Error means the async call came back without a SOAP fault.
        Assert.Null(Within(completed.Task).Error);
        // The two calls differ only in title, so they land under two keys and neither overwrites
        // the other.
        foreach (string title in new[] { "Sync", "Async" })
        {
            DocumentSet set = service.Sets["/sites/Contoso/Opportunities/" + title];
            Assert.Equal("Sales Opportunity Set", set.ContentTypeName);
            Assert.Equal(Fields, set.Fields);
        }
    }

    [Fact]
    public void PingAnswersTheTimeOfTheService()
    {
        // Taken before either call, so a correct answer in UTC can be no earlier than this.
        DateTime before = DateTime.UtcNow;
        var proxy = new SharePointDocumentSet();
        var completed = new TaskCompletionSource<PingCompletedEventArgs>();
        proxy.PingCompleted += (sender, e) => completed.SetResult(e);
        proxy.PingAsync();
        foreach (string answer in new[] { proxy.Ping(), Within(completed.Task).Result })
            Assert.InRange(DateTime.Parse(answer, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind), before, DateTime.UtcNow);
    }

    [Fact]
    public void WriteDocumentSetSavesTheSetForItsUser()
    {
        var client = Client();
        // The arguments are title, UPN, site path, list, content type and fields, as the key and
        // Upn checked below bear out.
        client.WriteDocumentSet("Sync", "jo@contoso.com", "/sites/Contoso", "Opportunities", "Sales Opportunity Set", Fields);
        // Mono's WCF client runs the Task form to its end in the call and hands back no Task.
        client.WriteDocumentSetAsync("Async", "jo@contoso.com", "/sites/Contoso", "Opportunities", "Sales Opportunity Set", Fields)?.Wait();
        foreach (string title in new[] { "Sync", "Async" })
        {
            DocumentSet set = service.Sets["/sites/Contoso/Opportunities/" + title];
            // Only WriteDocumentSet carries a UPN; sets saved through the proxy keep Upn null.
            Assert.Equal("jo@contoso.com", set.Upn);
            Assert.Equal(Fields, set.Fields);
        }
    }

    [Fact]
    public void ASetWithNoTitleIsRefused()
    {
        var proxy = new SharePointDocumentSet();
        Assert.Throws<SoapException>(() => proxy.SaveDocumentSet(Properties(null)));
        Assert.Throws<FaultException>(() => Client().WriteDocumentSet("", "jo@contoso.com", "/sites/Contoso", "Opportunities", "Sales Opportunity Set", Fields));
        var completed = new TaskCompletionSource<AsyncCompletedEventArgs>();
        proxy.SaveDocumentSetCompleted += (sender, e) => completed.SetResult(e);
        proxy.SaveDocumentSetAsync(Properties(""));
        Assert.IsType<SoapException>(Within(completed.Task).Error);
        // Save throws before it stores anything, so none of the three refused calls leaves a set.
        Assert.Empty(service.Sets);
    }
}
