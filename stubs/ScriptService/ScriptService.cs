// Stand-in for the vendor's script web service behind TallaZa's NorveRoServiceClient, a server that
// can't be had here. It hosts the project's own INorveRoService contract with WCF's ServiceHost and
// BasicHttpBinding at the address given on its command line (http://127.0.0.1:PORT/...), and answers
// each sync operation with a response and a token, and no fault. It stops on Enter.
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using TallaZa.Mitchell1Service;

namespace ScriptService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ScriptService : INorveRoService
    {
        public IntegrationClientScriptResponse1 GetPartsAndLaborScript(IntegrationClientScriptRequest1 request)
        {
            return Answer(request);
        }

        public IntegrationClientScriptResponse1 GetVinResolverScript(IntegrationClientScriptRequest1 request)
        {
            return Answer(request);
        }

        public Task<IntegrationClientScriptResponse1> GetPartsAndLaborScriptAsync(IntegrationClientScriptRequest1 request)
        {
            return Task.FromResult(Answer(request));
        }

        public Task<IntegrationClientScriptResponse1> GetVinResolverScriptAsync(IntegrationClientScriptRequest1 request)
        {
            return Task.FromResult(Answer(request));
        }

        private static IntegrationClientScriptResponse1 Answer(IntegrationClientScriptRequest1 request)
        {
            return new IntegrationClientScriptResponse1(new IntegrationClientScriptResponse(), null, new TokenResponse());
        }

        public static ServiceHost Open(string address)
        {
            var host = new ServiceHost(new ScriptService(), new Uri(address));
            host.AddServiceEndpoint(typeof(INorveRoService), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: ScriptService.exe http://127.0.0.1:PORT/ScriptService");
                return;
            }
            ServiceHost host = Open(args[0]);
            Console.WriteLine("Listening on " + args[0] + "; press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}
