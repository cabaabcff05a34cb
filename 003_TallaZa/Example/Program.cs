/*
 * A command-line sample that takes four arguments: an INI path, a section, a key and a service
 * address. It reads the key and sends it through Logger after a console trace listener is added.
 * Then it calls both script operations of a NorveRoServiceClient over BasicHttpBinding at that
 * address, and closes the client after both calls.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using TallaZa;
using TallaZa.Mitchell1Service;

namespace TallaZa.Example
{
    /// <summary>
    /// A caller's part: reads a key from an INI file and logs it to the console, then asks the
    /// script service for both scripts and prints what came back.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Fewer than four arguments prints the usage and exits before touching the file or the
            // network.
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: TallaZa.Example.exe <ini file> <section> <key> <service address>");
                return;
            }
            // The listener is added before Logger.Log, so anything written through Trace from here
            // on appears on the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            var ini = new IniFile(args[0]);
            // The key is passed before the section (args[2], then args[1]), the reverse of their
            // order on the command line.
            Logger.Log(TraceLevel.Info, args[2] + "=" + ini.Read(args[2], args[1]));

            var client = new NorveRoServiceClient(new BasicHttpBinding(), new EndpointAddress(args[3]));
            OauthFault fault;
            TokenResponse token;
            // Both calls send an empty header and request. The fault and token come back through
            // out parameters, beside the returned response.
            IntegrationClientScriptResponse response = client.GetVinResolverScript(new IncomingMessageHeader(),
                new IntegrationClientScriptRequest(), out fault, out token);
            Print("GetVinResolverScript", response, fault, token);
            response = client.GetPartsAndLaborScript(new IncomingMessageHeader(), new IntegrationClientScriptRequest(),
                out fault, out token);
            Print("GetPartsAndLaborScript", response, fault, token);
            client.Close();
        }

        private static void Print(string operation, IntegrationClientScriptResponse response, OauthFault fault, TokenResponse token)
        {
            // Reports only whether each part arrived (null or not), never its content.
            Console.WriteLine("{0}: response {1}, token {2}, fault {3}", operation,
                response != null ? "received" : "none", token != null ? "received" : "none",
                fault != null ? "received" : "none");
        }
    }
}
