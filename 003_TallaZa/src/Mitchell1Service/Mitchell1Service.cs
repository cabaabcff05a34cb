namespace TallaZa.Mitchell1Service {
    using System.Diagnostics;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IntegrationClientScriptResponse", WrapperNamespace="http://www.vendor.example/ScriptService", IsWrapped=true)]
    public class IntegrationClientScriptResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public IntegrationClientScriptResponse IntegrationClientScriptResponse;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public OauthFault OauthFault;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public TokenResponse OauthToken;
        
        public IntegrationClientScriptResponse1() {
        }
        
        public IntegrationClientScriptResponse1(IntegrationClientScriptResponse IntegrationClientScriptResponse, OauthFault OauthFault, TokenResponse OauthToken) {
            this.IntegrationClientScriptResponse = IntegrationClientScriptResponse;
            this.OauthFault = OauthFault;
            this.OauthToken = OauthToken;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class NorveRoServiceClient : System.ServiceModel.ClientBase<TallaZa.Mitchell1Service.INorveRoService>, TallaZa.Mitchell1Service.INorveRoService {
        
        public NorveRoServiceClient() {
        }
        
        public NorveRoServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NorveRoServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NorveRoServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NorveRoServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 TallaZa.Mitchell1Service.INorveRoService.GetPartsAndLaborScript(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request) {
            return base.Channel.GetPartsAndLaborScript(request);
        }
        
        public IntegrationClientScriptResponse GetPartsAndLaborScript(IncomingMessageHeader Header, IntegrationClientScriptRequest IntegrationClientScriptRequestCanonical, out OauthFault OauthFault, out TokenResponse OauthToken) {
            TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 inValue = new TallaZa.Mitchell1Service.IntegrationClientScriptRequest1();
            inValue.Header = Header;
            inValue.IntegrationClientScriptRequestCanonical = IntegrationClientScriptRequestCanonical;
            TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 retVal = ((TallaZa.Mitchell1Service.INorveRoService)(this)).GetPartsAndLaborScript(inValue);
            OauthFault = retVal.OauthFault;
            OauthToken = retVal.OauthToken;
            return retVal.IntegrationClientScriptResponse;
        }
        
        public System.Threading.Tasks.Task<TallaZa.Mitchell1Service.IntegrationClientScriptResponse1> GetPartsAndLaborScriptAsync(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request) {
            return base.Channel.GetPartsAndLaborScriptAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 TallaZa.Mitchell1Service.INorveRoService.GetVinResolverScript(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request) {
            return base.Channel.GetVinResolverScript(request);
        }
        
        public IntegrationClientScriptResponse GetVinResolverScript(IncomingMessageHeader Header, IntegrationClientScriptRequest IntegrationClientScriptRequestCanonical, out OauthFault OauthFault, out TokenResponse OauthToken) {
            TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 inValue = new TallaZa.Mitchell1Service.IntegrationClientScriptRequest1();
            inValue.Header = Header;
            inValue.IntegrationClientScriptRequestCanonical = IntegrationClientScriptRequestCanonical;
            TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 retVal = ((TallaZa.Mitchell1Service.INorveRoService)(this)).GetVinResolverScript(inValue);
            OauthFault = retVal.OauthFault;
            OauthToken = retVal.OauthToken;
            return retVal.IntegrationClientScriptResponse;
        }
        
        public System.Threading.Tasks.Task<TallaZa.Mitchell1Service.IntegrationClientScriptResponse1> GetVinResolverScriptAsync(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request) {
            return base.Channel.GetVinResolverScriptAsync(request);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Mitchell1Service.INorveRoService")]
    public interface INorveRoService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INorveRoService/GetPartsAndLaborScript", ReplyAction="http://tempuri.org/INorveRoService/GetPartsAndLaborScriptResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(OauthFault), Action="http://tempuri.org/INorveRoService/GetPartsAndLaborScriptOauthFaultFault" +
            "", Name="OauthFault", Namespace="http://www.vendor.example/ScriptService")]
        TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 GetPartsAndLaborScript(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INorveRoService/GetPartsAndLaborScript", ReplyAction="http://tempuri.org/INorveRoService/GetPartsAndLaborScriptResponse")]
        System.Threading.Tasks.Task<TallaZa.Mitchell1Service.IntegrationClientScriptResponse1> GetPartsAndLaborScriptAsync(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INorveRoService/GetVinResolverScript", ReplyAction="http://tempuri.org/INorveRoService/GetVinResolverScriptResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(OauthFault), Action="http://tempuri.org/INorveRoService/GetVinResolverScriptOauthFaultFault" +
            "", Name="OauthFault", Namespace="http://www.vendor.example/ScriptService")]
        TallaZa.Mitchell1Service.IntegrationClientScriptResponse1 GetVinResolverScript(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/INorveRoService/GetVinResolverScript", ReplyAction="http://tempuri.org/INorveRoService/GetVinResolverScriptResponse")]
        System.Threading.Tasks.Task<TallaZa.Mitchell1Service.IntegrationClientScriptResponse1> GetVinResolverScriptAsync(TallaZa.Mitchell1Service.IntegrationClientScriptRequest1 request);
    }
}
