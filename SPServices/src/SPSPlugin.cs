/*
 * When an opportunity's stored stage is named PROPOSE, Execute reads the stage, account, contact,
 * product lines and estimated value, and sends them as key/value pairs through the
 * SharePointDocumentSet SOAP client, which saves a document set in the "Opportunities" list. After
 * that call returns, it makes sure CRM has a sharepointsite record for a URL built from the
 * initiating user's domain, then a parent "Opportunities" document location, then a child location
 * named after the document set that points back to the opportunity. CreateDocLoc builds and
 * creates each location record. The order matters: a parent location must exist before its child
 * can reference it, and a failed SOAP save throws before any CRM record is written.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BRIREREL.SPServices;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using System.Collections.Generic;

/// <summary>
/// Implements IPlugin, so all input arrives through the service provider passed to Execute; the
/// class keeps no fields, so nothing is shared between calls.
/// </summary>
public class SPSPlugin : IPlugin{
   
    
    public void Execute(IServiceProvider serviceProvider)
    {
        IPluginExecutionContext executionContext = (IPluginExecutionContext)serviceProvider.GetService(typeof(IPluginExecutionContext));
        IOrganizationServiceFactory serviceFactory = (IOrganizationServiceFactory)serviceProvider.GetService(typeof(IOrganizationServiceFactory));
        // Organization calls run as executionContext.UserId, while the domain used for the site
        // URL comes from InitiatingUserId at 268; the two users can differ.
        IOrganizationService service = serviceFactory.CreateOrganizationService(executionContext.UserId);
        try{
            // Only a Target that is a full Entity is handled; any other Target, or none, ends the
            // call without doing anything.
            if (executionContext.InputParameters.Contains("Target") && executionContext.InputParameters["Target"] is Entity)
            {
            
                Entity _target = (Entity)executionContext.InputParameters["Target"];
                
                if(_target.LogicalName.Equals("opportunity")){
                    
                    // Reads the stored record rather than relying on the target, which may hold
                    // only the columns sent in the request, so stageid and the customer lookups
                    // are present whenever they have values.
                    Entity _opportunity = service.Retrieve("opportunity",_target.Id, new ColumnSet(new string[]{"stageid","name","parentaccountid","parentcontactid","estimatedvalue"}));
                    if(_opportunity.Contains("stageid")){
                        
                        Entity _stage = service.Retrieve("processstage", (Guid)_opportunity["stageid"], new ColumnSet(new string[]{"stagename"}));
                        
                        
                        // The stage name is upper-cased before comparing, so "Propose" and
                        // "propose" both match; every other stage returns without side effects.
                        if(_stage["stagename"].ToString().ToUpper() == "PROPOSE"){
                            //Send Info to SharePoint Online
                            var _pageProps = new Dictionary<string, string>();
                            
                            Entity _account = null;
                            Entity _contact = null;
                            
                            Entity _user = service.Retrieve("systemuser",executionContext.InitiatingUserId, new ColumnSet(new string[]{"domainname"}));
                            
                            string _domain = _user["domainname"].ToString();
                            
                            string _subDomain = Regex.Match(_domain, "\\@([^.]*)\\.").Groups[1].Value;
                            
                            // Used only to find or create the sharepointsite record at 365 and
                            // 371; the match there is exact, so the trailing slash must agree with
                            // stored values.
                            string _absoluteURL = "https://" + _subDomain +  ".sharepoint.com/sites/Contoso/Sales/Resellers/";
                            
                            string _docSetName = string.Empty;
                            
                            // Sets "CustomerName" and possibly "CustomerAddress" on the outgoing
                            // properties; _account is also needed at 295 to build the name.
                            if(_opportunity.Contains("parentaccountid")){
                                EntityReference _accountReference = (EntityReference)_opportunity["parentaccountid"];
                                // An account with no composite address sends no "CustomerAddress".
                                _account = service.Retrieve("account", _accountReference.Id, new ColumnSet(new string[]{"name","address1_composite"}));
                                _pageProps.Add("CustomerName", _account["name"].ToString());
                                if(_account.Contains("address1_composite"))
                                    _pageProps.Add("CustomerAddress",_account["address1_composite"].ToString());
                            }
                            
                            // Adds "CustomerContact" and keeps the contact for the document set
                            // name.
                            if(_opportunity.Contains("parentcontactid")){
                               
                                EntityReference _contactReference = (EntityReference)_opportunity["parentcontactid"];
                                _contact = service.Retrieve("contact", _contactReference.Id, new ColumnSet(new string[]{"fullname"}));
                                
                                _pageProps.Add("CustomerContact",_contact["fullname"].ToString() );
                            }
                            
                            // An account and a contact are both needed; if either is missing, the
                            // method returns before the SOAP call and before any CRM record is
                            // created.
                            if(_account != null && _contact != null && _account.Contains("name") && _contact.Contains("fullname")){
                               
                                string _accountName = _account["name"].ToString();
                                //Replace & with and.
                                while(!(_accountName.IndexOf("&") == -1)){
                                // Each pass replaces the first "&" with "and": "A&B & C" becomes
                                // "AandB & C", then "AandB and C", and the loop stops when no "&"
                                // is left.
                                string newWord1 = _accountName.Substring(0 ,_accountName.IndexOf("&")); 
                                string newWord2 = _accountName.Substring(_accountName.IndexOf("&") + 1 , _accountName.Length - (_accountName.IndexOf("&") + 1)); 
                                _accountName = newWord1 + "and" + newWord2;
                                }
                                // Gives, for example, "AandB_Contact Name". The same string is the
                                // SharePoint item title and, later, the relativeurl used to find
                                // or create the child location.
                                _docSetName =  _accountName + "_" + _contact["fullname"].ToString();
                            }else{
                                return;
                            }
                            
                            // No ColumnSet is set, so only the line ids come back; each line is
                            // read again at 320 for its product columns.
                            QueryExpression _productsQuery = new QueryExpression("opportunityproduct");
                            _productsQuery.Criteria.AddCondition("opportunityid", ConditionOperator.Equal,  _opportunity.Id);
                            EntityCollection _products = service.RetrieveMultiple(_productsQuery);
                            // A single space marks "nothing added yet": the first name replaces it
                            // and later ones are appended after ", ", so two lines give "A, B".
                            // With no lines, "Products" is sent as " ".
                            string _productNames = " ";
                            
                            if(_products.Entities.Count > 0){
                                
                                foreach(Entity _product in _products.Entities){
                                    
                                    Guid _opId = (Guid)_product["opportunityproductid"];
                                    
                                    Entity _lineProduct = service.Retrieve("opportunityproduct",_opId ,new ColumnSet(new string[]{ "productid", "productdescription" }));
                                    
                                    EntityReference _crmProduct = _lineProduct.GetAttributeValue<EntityReference>("productid");

                                     // Uses the name carried on the lookup reference, or for a write-in
                                     // line with no catalogue product, its description. The product
                                     // record itself is not retrieved.
                                     string _strProductName = _crmProduct != null ? _crmProduct.Name : _lineProduct["productdescription"].ToString();
                                     
                                    if(_productNames == " "){
                                        _productNames = _strProductName;
                                    }else if(_productNames.Length > 0){
                                        _productNames += ", " + _strProductName;
                                    }
                                }
                            }
                            
                            _pageProps.Add("Products", _productNames);
                            if(_opportunity.Contains("estimatedvalue")){
                                Money _estimatedCost =  (Money)_opportunity["estimatedvalue"];
                                // "C" formats in the current thread culture, so 1500 becomes
                                // "$1,500.00" under en-US and uses other symbols elsewhere.
                                string _strEstimatedcost = _estimatedCost.Value.ToString("C");
                                _pageProps.Add("EstimatedCost", _strEstimatedcost );
                            }
                            
                            // Turns the dictionary into the array shape the SOAP contract expects.
                            // Each key was added once, so no key repeats.
                            ArrayOfKeyValueOfstringstringKeyValueOfstringstring[] _pageItems = _pageProps.Select(pair => new ArrayOfKeyValueOfstringstringKeyValueOfstringstring {Key = pair.Key, Value=pair.Value}).ToArray();
                            
                            
                            // end build Items
                            BRIREREL.SPServices.SharePointDocumentSet _setDocument = new SharePointDocumentSet();
                            
                            // SitePath and ListName are fixed and line up with the path in
                            // _absoluteURL and the "Opportunities" location searched for at 388.
                            BRIREREL.SPServices.DocumentSetSaveProperties _properties = new BRIREREL.SPServices.DocumentSetSaveProperties
                            {
                                SitePath =  "/sites/Contoso/Sales/Resellers",
                                ListName = "Opportunities",
                                DocumentSetContentTypeName = "Sales Opportunity Set",
                                DocumentSetItemTitle = _docSetName,
                                FieldNameValueCollection = _pageItems
                            };
                            
                            // A blocking SOAP call to the URL set in the client's constructor. A
                            // fault or network error throws here, so no site or location records
                            // are created for this run.
                            _setDocument.SaveDocumentSet(_properties);
                            
                            //Create Lookup objects
                            
                            //Create Site Object
                            QueryExpression _siteQuery = new QueryExpression("sharepointsite");
                            // The same query runs again at 381, after the site may have been
                            // created, so the new record is found.
                            _siteQuery.Criteria.AddCondition("absoluteurl", ConditionOperator.Equal, _absoluteURL);
                            EntityCollection _sitelocations = service.RetrieveMultiple(_siteQuery);
                            
                            // When no site has this URL, one is created as the default with fixed
                            // validation option values.
                            if (_sitelocations.Entities.Count < 1){
                                Entity _site = new Entity("sharepointsite");
                                _site["name"] = "Default Site";
                                _site["absoluteurl"] = _absoluteURL;
                                _site["isdefault"] = true;
                                _site["validationstatus"] = new OptionSetValue(4);
                                _site["validationstatuserrorcode"] = new OptionSetValue(2);
                                service.Create(_site);
                                
                            }
                            
                            //Retrieve Site
                            
                            EntityCollection _sites = service.RetrieveMultiple(_siteQuery);
                            // Continues only when exactly one site matches; with duplicates, no
                            // locations are created.
                            if(_sites.Entities.Count == 1){
                                Entity _site = _sites.Entities[0];
                                
                                //Retrieve Document Location Folder
                                
                                QueryExpression _docLocationQuery = new QueryExpression("sharepointdocumentlocation");
                                // Finds the parent by relativeurl alone, across all sites, so a
                                // second "Opportunities" location anywhere stops the exactly-one
                                // match at 391.
                                _docLocationQuery.Criteria.AddCondition("relativeurl",ConditionOperator.Equal,  "Opportunities");
                                EntityCollection _documentLocations = service.RetrieveMultiple(_docLocationQuery);
                                
                                if(_documentLocations.Entities.Count == 1){
                                    
                                    //Create Document Location Folder
                                    
                                    QueryExpression _postdocLocationQuery = new QueryExpression("sharepointdocumentlocation");
                                    _postdocLocationQuery.Criteria.AddCondition("relativeurl", ConditionOperator.Equal, _docSetName);
                                    EntityCollection _postdocLocs= service.RetrieveMultiple(_postdocLocationQuery);
                                    
                                    // The child is created only when no location already has this
                                    // name, so a later run for the same account and contact does
                                    // not add a duplicate.
                                    if(_postdocLocs.Entities.Count < 1){
                                        
                                        CreateDocLoc(service, _opportunity, _docSetName, new EntityReference("sharepointdocumentlocation", _documentLocations[0].Id));    
                                        
                                    }    
                                    
                                }else if(_documentLocations.Entities.Count < 1){
                                    //If location does not exist
                                    //Create first location and second location.
                                    
                                    CreateDocLoc(service, null, "Opportunities", new EntityReference("sharepointsite",_site.Id));
                                    
                                    // Runs the parent query again to get the id of the
                                    // "Opportunities" location just created under the site.
                                    EntityCollection _updatedLocations = service.RetrieveMultiple(_docLocationQuery);
                                    
                                    if(_updatedLocations.Entities.Count == 1){
                                        //Create Document Location Folder
                                        CreateDocLoc(service, _opportunity, _docSetName, new EntityReference("sharepointdocumentlocation", _updatedLocations[0].Id)); 
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
            
        }catch(Exception ex){
            
            // Any exception from the calls above leaves Execute through this rethrow.
            throw ex;
           
        }
    }
    
    /// <summary>
    /// Builds one sharepointdocumentlocation in which name and path share the same string;
    /// regardingobjectid is set only when an entity is given, so the "Opportunities" parent links
    /// to no record.
    /// </summary>
    private void CreateDocLoc(IOrganizationService service, Entity entity, string url, EntityReference parent){
       
        Entity _doclocation = new Entity("sharepointdocumentlocation");
        
         // With no parent, url is stored as an absolute URL; otherwise it is stored relative to
         // the parent site or location.
         if(parent == null){
           _doclocation["name"] = url;
            _doclocation["description"] = "";
            _doclocation["absoluteurl"] = url;
            
            if(entity != null){
                _doclocation["regardingobjectid"] =  new EntityReference(entity.LogicalName, entity.Id);
            }
            
        }else{
            
            _doclocation["name"] = url;
            _doclocation["description"] = "";
            _doclocation["parentsiteorlocation"] = parent;
            _doclocation["relativeurl"] =  url;
            
            if(entity != null){
                _doclocation["regardingobjectid"] =  new EntityReference(entity.LogicalName, entity.Id);
            }
            
        }
        
        // Create throws on failure, and that exception reaches the catch in Execute.
        service.Create(_doclocation);
    }
    
}
