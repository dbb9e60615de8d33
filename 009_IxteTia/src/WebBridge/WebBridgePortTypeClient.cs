namespace IxteTia.WebBridge {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class WebBridgePortTypeClient : System.ServiceModel.ClientBase<IxteTia.WebBridge.WebBridgePortType>, IxteTia.WebBridge.WebBridgePortType {
        
        public WebBridgePortTypeClient() {
        }
        
        public WebBridgePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebBridgePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebBridgePortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebBridgePortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public object callRennetor(object callRennetor1) {
            return base.Channel.callRennetor(callRennetor1);
        }
    }
}
