// Stand-in for the CRM server's organization service, which can't be had here: an in-memory store
// in which the calls that SPSPlugin makes (Create, Retrieve, RetrieveMultiple) do their work.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Stubs
{
    public class OrganizationService : IOrganizationService
    {
        readonly List<Entity> records = new List<Entity>();

        public Guid Create(Entity entity)
        {
            var record = new Entity(entity.LogicalName, entity.Id == Guid.Empty ? Guid.NewGuid() : entity.Id);
            record.Attributes.AddRange(entity.Attributes);
            record[entity.LogicalName + "id"] = record.Id;
            records.Add(record);
            return record.Id;
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            Entity record = records.FirstOrDefault(r => r.LogicalName == entityName && r.Id == id);
            // A missing record throws InvalidOperationException here, whereas the CRM service
            // throws a FaultException<OrganizationServiceFault>.
            if (record == null)
                throw new InvalidOperationException(entityName + " With Id = " + id + " Does Not Exist");
            return Copy(record, columnSet);
        }

        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            var expression = (QueryExpression)query;
            // Only top-level Equal conditions are read, all joined by AND whatever the filter
            // operator; nested filters, links, ordering and paging are ignored, and records come
            // back in creation order, which the CRM service does not promise.
            if (expression.Criteria.Conditions.Any(c => c.Operator != ConditionOperator.Equal))
                throw new NotSupportedException("Only Equal conditions are supported.");
            return new EntityCollection(records
                .Where(r => r.LogicalName == expression.EntityName && expression.Criteria.Conditions.All(c => Matches(r, c)))
                .Select(r => Copy(r, expression.ColumnSet)).ToList());
        }

        static bool Matches(Entity record, ConditionExpression condition)
        {
            if (!record.Attributes.TryGetValue(condition.AttributeName, out object value))
                return false;
            if (value is EntityReference reference)
                value = reference.Id;
            return value is string text
                ? string.Equals(text, condition.Values[0] as string, StringComparison.OrdinalIgnoreCase)
                : Equals(value, condition.Values[0]);
        }

        static Entity Copy(Entity record, ColumnSet columnSet)
        {
            var copy = new Entity(record.LogicalName, record.Id);
            foreach (KeyValuePair<string, object> attribute in record.Attributes)
                if (columnSet.AllColumns || columnSet.Columns.Contains(attribute.Key) || attribute.Key == record.LogicalName + "id")
                    copy[attribute.Key] = attribute.Value;
            return copy;
        }

        public void Update(Entity entity) => throw new NotSupportedException();
        public void Delete(string entityName, Guid id) => throw new NotSupportedException();
        public OrganizationResponse Execute(OrganizationRequest request) => throw new NotSupportedException();
        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) => throw new NotSupportedException();
        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities) => throw new NotSupportedException();
    }
}
