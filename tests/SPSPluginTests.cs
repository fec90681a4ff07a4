using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Stubs;
using Xunit;

public class SPSPluginTests : IDisposable
{
    readonly SharePointService documents = new SharePointService("http://localhost:8733/");
    readonly CrmHost host = new CrmHost();
    readonly Guid userId;

    /// <summary>
    /// Every Update below is fired as this one user, created before any opportunity.
    /// </summary>
    public SPSPluginTests() => userId = host.Service.Create(new Entity("systemuser") { ["domainname"] = "jo@contoso.onmicrosoft.com" });

    public void Dispose() => documents.Dispose();

    /// <summary>
    /// The Target carries only the opportunity's id, so whatever the tests expect in the set has to
    /// come from the records that CreateOpportunity stored.
    /// </summary>
    Guid Update(string opportunity)
    {
        Guid id = host.CreateOpportunity(opportunity);
        host.Update(new Entity("opportunity", id), userId);
        return id;
    }

    /// <summary>
    /// Returns all columns in creation order, the order the in-memory service keeps, which is why
    /// the tests can index locations[0] as the shared "Opportunities" location.
    /// </summary>
    List<Entity> Records(string entityName) =>
        host.Service.RetrieveMultiple(new QueryExpression(entityName) { ColumnSet = new ColumnSet(true) }).Entities.ToList();

    /// <summary>
    /// Indexing throws KeyNotFoundException when no set was saved under that title, so each call
    /// also asserts that the set exists.
    /// </summary>
    DocumentSet Set(string title) => documents.Sets["/sites/Contoso/Sales/Resellers/Opportunities/" + title];

    /// <summary>
    /// Id of the site or location that a location hangs under.
    /// </summary>
    static Guid Parent(Entity location) => ((EntityReference)location["parentsiteorlocation"]).Id;

    [Fact]
    public void ProposeSavesTheSetAndRecordsItsLocations()
    {
        // The parts are account, address, contact, stage, estimated value and products, so this
        // gives an account with name and address, a contact, the Propose stage, a value of 1500
        // and two product lines.
        Guid id = Update("Fabrikam & Sons|1 Main St|Jo Lee|Propose|1500|Widget,Gadget");

        // The title joins account and contact with "_" and spells "&" out as "and", while the
        // CustomerName field below keeps "&".
        DocumentSet set = Set("Fabrikam and Sons_Jo Lee");
        Assert.Equal("Sales Opportunity Set", set.ContentTypeName);
        // Products come joined with ", " in creation order, and EstimatedCost is 1500 formatted as
        // currency in the same culture the test runs under.
        Assert.Equal(new Dictionary<string, string>
        {
            ["CustomerName"] = "Fabrikam & Sons",
            ["CustomerAddress"] = "1 Main St",
            ["CustomerContact"] = "Jo Lee",
            ["Products"] = "Widget, Gadget",
            ["EstimatedCost"] = 1500m.ToString("C")
        }, set.Fields);
        Entity site = Assert.Single(Records("sharepointsite"));
        Assert.Equal("https://contoso.sharepoint.com/sites/Contoso/Sales/Resellers/", site["absoluteurl"]);
        List<Entity> locations = Records("sharepointdocumentlocation");
        // The first location is the list "Opportunities" under the site; the second is the set's
        // own folder under that list, regarding the opportunity.
        Assert.Equal(new object[] { "Opportunities", "Fabrikam and Sons_Jo Lee" }, locations.Select(l => l["relativeurl"]));
        Assert.Equal(site.Id, Parent(locations[0]));
        Assert.Equal(locations[0].Id, Parent(locations[1]));
        Assert.Equal(id, ((EntityReference)locations[1]["regardingobjectid"]).Id);
    }

    [Fact]
    public void ASecondOpportunityAddsOnlyItsOwnLocation()
    {
        Update("Fabrikam|1 Main St|Jo Lee|Propose|1500|Widget");
        Update("Contoso|2 Elm St|Ann Ray|Propose|250|Gadget");

        // The second update finds the site and the "Opportunities" location made by the first, so
        // one site stays and only one new location is added, under the same list location.
        Assert.Single(Records("sharepointsite"));
        List<Entity> locations = Records("sharepointdocumentlocation");
        Assert.Equal(new object[] { "Opportunities", "Fabrikam_Jo Lee", "Contoso_Ann Ray" }, locations.Select(l => l["relativeurl"]));
        Assert.Equal(locations[0].Id, Parent(locations[2]));
    }

    [Fact]
    public void OnlyTheProposeStageInAnyLetterCaseSavesAndRecords()
    {
        Update("Litware|3 Oak St|Sam Fox|Qualify|10|Widget");
        Assert.Empty(documents.Sets);
        Assert.Empty(Records("sharepointdocumentlocation"));

        // The stage match ignores letter case; since the first update recorded nothing, this one
        // adds both the list location and its own, hence the count of 2.
        Update("Litware|3 Oak St|Sam Fox|pROPOSE|10|Widget");
        Assert.NotNull(Set("Litware_Sam Fox"));
        Assert.Equal(2, Records("sharepointdocumentlocation").Count);
    }

    [Fact]
    public void AnOpportunityWithoutAContactSavesAndRecordsNothing()
    {
        // The contact part is empty, so CreateOpportunity sets no parentcontactid; the plug-in is
        // then expected to write nothing, not even the site record.
        Update("Northwind|4 Pine St||Propose|10|Widget");

        Assert.Empty(documents.Sets);
        Assert.Empty(Records("sharepointsite"));
        Assert.Empty(Records("sharepointdocumentlocation"));
    }

    [Fact]
    public void WithoutProductsOrEstimatedValueProductsIsSentAsASpace()
    {
        // Estimated value and products are empty, so the opportunity has no estimatedvalue and no
        // product lines; Products is then sent as a single space and EstimatedCost is left out.
        Update("Contoso|2 Elm St|Ann Ray|Propose||");

        Dictionary<string, string> fields = Set("Contoso_Ann Ray").Fields;
        Assert.Equal(" ", fields["Products"]);
        Assert.False(fields.ContainsKey("EstimatedCost"));
    }

    [Fact]
    public void AnAccountWithoutAddressAndAWriteInProductLineStillSaveAndRecord()
    {
        // The address part is empty, so the account holds only its name and CustomerAddress is
        // left out.
        Guid id = host.CreateOpportunity("Fabrikam||Jo Lee|Propose|1500|Widget");
        // A write-in line has a productdescription and no productid; its text is listed after
        // Widget, which was created before it.
        host.Service.Create(new Entity("opportunityproduct") { ["opportunityid"] = new EntityReference("opportunity", id), ["productdescription"] = "Custom kit" });
        host.Update(new Entity("opportunity", id), userId);

        Dictionary<string, string> fields = Set("Fabrikam_Jo Lee").Fields;
        Assert.False(fields.ContainsKey("CustomerAddress"));
        Assert.Equal("Widget, Custom kit", fields["Products"]);
        Assert.Equal(2, Records("sharepointdocumentlocation").Count);
    }

    [Fact]
    public void WhenTheServiceCannotBeReachedExecuteThrowsAndNothingIsRecorded()
    {
        // Closes the listener before the update, so the plug-in's call finds nothing listening on
        // port 8733.
        documents.Dispose();

        // The failure propagates out of Execute through host.Update, and no site or location
        // record may be left in CRM, so records are expected only after a successful save.
        Assert.ThrowsAny<Exception>(() => Update("Fabrikam|1 Main St|Jo Lee|Propose|1500|Widget"));
        Assert.Empty(Records("sharepointsite"));
        Assert.Empty(Records("sharepointdocumentlocation"));
    }
}
