namespace BRIREREL.SharePointDocService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SharePointDocService.ISharePointServices")]
    public interface ISharePointServices {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISharePointServices/WriteDocumentSet", ReplyAction="http://tempuri.org/ISharePointServices/WriteDocumentSetResponse")]
        void WriteDocumentSet(string title, string upn, string relativePath, string listName, string contentTypeName, System.Collections.Generic.Dictionary<string, string> fieldValuePairs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISharePointServices/WriteDocumentSet", ReplyAction="http://tempuri.org/ISharePointServices/WriteDocumentSetResponse")]
        System.Threading.Tasks.Task WriteDocumentSetAsync(string title, string upn, string relativePath, string listName, string contentTypeName, System.Collections.Generic.Dictionary<string, string> fieldValuePairs);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SharePointServicesClient : System.ServiceModel.ClientBase<ISharePointServices>, ISharePointServices {
        
        public SharePointServicesClient() {
        }
        
        public SharePointServicesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SharePointServicesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SharePointServicesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SharePointServicesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void WriteDocumentSet(string title, string upn, string relativePath, string listName, string contentTypeName, System.Collections.Generic.Dictionary<string, string> fieldValuePairs) {
            base.Channel.WriteDocumentSet(title, upn, relativePath, listName, contentTypeName, fieldValuePairs);
        }
        
        public System.Threading.Tasks.Task WriteDocumentSetAsync(string title, string upn, string relativePath, string listName, string contentTypeName, System.Collections.Generic.Dictionary<string, string> fieldValuePairs) {
            return base.Channel.WriteDocumentSetAsync(title, upn, relativePath, listName, contentTypeName, fieldValuePairs);
        }
    }
}
