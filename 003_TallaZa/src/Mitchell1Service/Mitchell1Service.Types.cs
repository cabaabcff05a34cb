namespace TallaZa.Mitchell1Service {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IntegrationClientScriptRequest", WrapperNamespace="http://www.vendor.example/ScriptService", IsWrapped=true)]
    public class IntegrationClientScriptRequest1 {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public IncomingMessageHeader Header;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public IntegrationClientScriptRequest IntegrationClientScriptRequestCanonical;
        
        public IntegrationClientScriptRequest1() {
        }
        
        public IntegrationClientScriptRequest1(IncomingMessageHeader Header, IntegrationClientScriptRequest IntegrationClientScriptRequestCanonical) {
            this.Header = Header;
            this.IntegrationClientScriptRequestCanonical = IntegrationClientScriptRequestCanonical;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IncomingMessageHeader", Namespace="http://www.vendor.example/ScriptService")]
    public partial class IncomingMessageHeader {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegrationClientScriptRequest", Namespace="http://www.vendor.example/ScriptService")]
    public partial class IntegrationClientScriptRequest {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntegrationClientScriptResponse", Namespace="http://www.vendor.example/ScriptService")]
    public partial class IntegrationClientScriptResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OauthFault", Namespace="http://www.vendor.example/ScriptService")]
    public partial class OauthFault {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TokenResponse", Namespace="http://www.vendor.example/ScriptService")]
    public partial class TokenResponse {
    }
}
