/*
 * Checks three parts of TallaZa: an INI reader, a trace logger, and a WCF client calling an
 * in-process service host. The INI test writes a two-section file and reads keys with and without
 * a section name. The logger test captures Trace output through a temporary listener. The service
 * test opens the host on a local address, calls two operations through a BasicHttpBinding client,
 * and closes the host in finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using TallaZa;
using TallaZa.Mitchell1Service;
using Xunit;

namespace Program.Tests
{
    public class TallaZaTests
    {
        [Fact]
        public void IniFileReadsKeysOfTheGivenOrTheAssemblySection()
        {
            string path = Path.Combine(Ui.TempFolder(), "tz.ini");
            File.WriteAllText(path, "[TallaZa]\nServer=alpha\n[Other]\nServer=beta\n");
            var ini = new IniFile(path);

            // With no section given, Read uses the section named TallaZa.
            Assert.Equal("alpha", ini.Read("Server"));
            Assert.Equal("beta", ini.Read("Server", "Other"));
            // A missing key reads as an empty string, not null.
            Assert.Equal("", ini.Read("Missing"));
        }

        [Fact]
        public void LoggerWritesOneTraceLineWithLevelLabelAndBracesKept()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            // Trace listeners are global, so the finally removes this one before other tests write
            // traces.
            Trace.Listeners.Add(listener);
            try
            {
                // No arguments are passed, so the braces must come out literally.
                Logger.Log(TraceLevel.Warning, "value {0} kept");
                Logger.Log(TraceLevel.Info, "info");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            string[] lines = writer.ToString().TrimEnd().Split('\n');
            Assert.Equal(2, lines.Length);
            // Field 0 is the level label, 1 the process name and 4 the message. Fields 2 and 3 are
            // not checked.
            string[] fields = lines[0].TrimEnd('\r').Split(new[] { ", " }, StringSplitOptions.None);
            Assert.Equal("WARNING:", fields[0]);
            Assert.Equal(Process.GetCurrentProcess().ProcessName, fields[1]);
            Assert.Equal("value {0} kept", fields[4]);
            // The INFO label is padded to the width of WARNING: ("INFO:" plus three spaces is 8
            // characters, the same as "WARNING:").
            Assert.StartsWith("INFO:   , ", lines[1]);
        }

        [Fact]
        public void ClientGetsTheScriptsResponsesWithTokenFromTheService()
        {
            // A fixed local port, which must be free when the test runs.
            const string address = "http://127.0.0.1:8737/ScriptService";
            ServiceHost host = ScriptService.ScriptService.Open(address);
            try
            {
                var client = new NorveRoServiceClient(new BasicHttpBinding(), new EndpointAddress(address));
                OauthFault fault;
                TokenResponse token;

                // Each call returns its result and fills the fault and token out parameters.
                Assert.NotNull(client.GetVinResolverScript(new IncomingMessageHeader(), new IntegrationClientScriptRequest(), out fault, out token));
                Assert.NotNull(token);
                Assert.Null(fault);
                Assert.NotNull(client.GetPartsAndLaborScript(new IncomingMessageHeader(), new IntegrationClientScriptRequest(), out fault, out token));
                Assert.NotNull(token);
                Assert.Null(fault);
                // The client is closed before the host it talks to.
                client.Close();
            }
            finally
            {
                host.Close();
            }
        }
    }
}
