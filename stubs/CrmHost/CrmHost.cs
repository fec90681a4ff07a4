// Stand-in for the CRM host, which can't be had here: it holds an organization in memory and fires
// SPSPlugin on an opportunity's update, as the CRM server does.
// CrmHost.exe <initiating user's domain name> <account|address|contact|stage|estimated value|product,product,...>...
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Stubs
{
    public class CrmHost : IServiceProvider, IOrganizationServiceFactory
    {
        public readonly OrganizationService Service = new OrganizationService();
        IPluginExecutionContext context;

        /// <summary>
        /// Any other service type gives null, so a request for ITracingService gets null here,
        /// unlike the CRM host, which supplies one.
        /// </summary>
        public object GetService(Type serviceType) =>
            serviceType == typeof(IPluginExecutionContext) ? context : serviceType == typeof(IOrganizationServiceFactory) ? this : (object)null;

        /// <summary>
        /// The user id is ignored here, whereas the CRM server returns a service that acts as that
        /// user.
        /// </summary>
        public IOrganizationService CreateOrganizationService(Guid? userId) => Service;

        /// <summary>Fires SPSPlugin on the update of the target, made by the given user.</summary>
        public void Update(Entity target, Guid userId)
        {
            // Only the user ids and the Target are set; the CRM host also fills in the message
            // name, entity name and stage.
            context = new RemoteExecutionContext { UserId = userId, InitiatingUserId = userId };
            context.InputParameters["Target"] = target;
            new SPSPlugin().Execute(this);
        }

        /// <summary>Creates an opportunity from "account|address|contact|stage|estimated value|product,product,...", leaving empty parts out.</summary>
        public Guid CreateOpportunity(string line)
        {
            string[] parts = (line + "|||||").Split('|');
            var opportunity = new Entity("opportunity") { ["name"] = line };
            if (parts[3] != "")
                opportunity["stageid"] = Service.Create(new Entity("processstage") { ["stagename"] = parts[3] });
            var account = new Entity("account");
            if (parts[0] != "")
                account["name"] = parts[0];
            if (parts[1] != "")
                account["address1_composite"] = parts[1];
            if (account.Attributes.Count > 0)
                opportunity["parentaccountid"] = new EntityReference("account", Service.Create(account));
            if (parts[2] != "")
                opportunity["parentcontactid"] = new EntityReference("contact", Service.Create(new Entity("contact") { ["fullname"] = parts[2] }));
            if (parts[4] != "")
                opportunity["estimatedvalue"] = new Money(decimal.Parse(parts[4], CultureInfo.InvariantCulture));
            Guid id = Service.Create(opportunity);
            foreach (string product in parts[5].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                Service.Create(new Entity("opportunityproduct")
                {
                    ["opportunityid"] = new EntityReference("opportunity", id),
                    ["productid"] = new EntityReference("product", Guid.NewGuid()) { Name = product }
                });
            return id;
        }

        static void Main(string[] args)
        {
            var host = new CrmHost();
            Guid userId = host.Service.Create(new Entity("systemuser") { ["domainname"] = args[0] });
            foreach (string line in args.Skip(1))
            {
                try
                {
                    host.Update(new Entity("opportunity", host.CreateOpportunity(line)), userId);
                }
                catch (Exception e)
                {
                    Console.WriteLine("SPSPlugin failed on \"" + line + "\": " + e.Message);
                }
            }
            foreach (string entityName in new[] { "sharepointsite", "sharepointdocumentlocation" })
                foreach (Entity record in host.Service.RetrieveMultiple(new QueryExpression(entityName) { ColumnSet = new ColumnSet(true) }).Entities)
                    Console.WriteLine(entityName + " " + record.Id + ": " + string.Join(", ", record.Attributes.Select(a => a.Key + "=" +
                        (a.Value is EntityReference reference ? reference.LogicalName + " " + reference.Id : a.Value is OptionSetValue option ? option.Value : a.Value))));
        }
    }
}
