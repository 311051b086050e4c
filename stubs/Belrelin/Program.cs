// Stand-in for the Belrelin definition library's SOAP service (Belrelin.Core.Api.V2 WebService, SOAP 1.1 over
// basicHttpBinding, namespace http://www.ptaccenter.org/Belrelin.Core.Api.V2), the server at IRIS's DefinitionServiceUrl
// setting that DefinitionBelrelinClient downloads national resource and position definitions from.
// Usage: mono Belrelin.exe <port> <definitions.xml> [--page-size N]   (N defaults to 50)
// Listens on http://127.0.0.1:<port>/ (the DefinitionServiceUrl value) with a WCF ServiceHost.
// The definitions file, read once at start, is the DataContractSerializer XML of DefinitionLibrary below: root
// <Definitions xmlns="http://www.ptaccenter.org/Belrelin.Core.Api.V2"> holding <Resources> (a list of
// <ResourceDefinition>, Belrelin.Core.Api.V2.DefinitionResourceDto) and <Positions> (a list of <PositionDefinition>,
// DefinitionPositionDto). DataContractSerializer reads members in their DataMember order only (an element out of
// order is skipped): keep each element where definitions.xml, the example shipped with this program, has it.
// As in the library, a changed definition carries a later <Updated>: IRIS asks only for definitions updated since its
// last download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Belrelin.Core.Api.V2;

namespace Belrelin
{
    [DataContract(Name = "Definitions", Namespace = Namespaces.Api)]
    public class DefinitionLibrary
    {
        [DataMember(Order = 0)]
        public List<DefinitionResourceDto> Resources { get; set; }

        [DataMember(Order = 1)]
        public List<DefinitionPositionDto> Positions { get; set; }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port, pageSize = 50;
            if (args.Length < 2 || !int.TryParse(args[0], out port)
                || (args.Length == 4 && (args[2] != "--page-size" || !int.TryParse(args[3], out pageSize) || pageSize < 1))
                || (args.Length != 2 && args.Length != 4))
            {
                Console.Error.WriteLine("usage: mono Belrelin.exe <port> <definitions.xml> [--page-size N]");
                return 1;
            }

            DefinitionLibrary library;
            using (var stream = File.OpenRead(args[1]))
            {
                library = (DefinitionLibrary)new DataContractSerializer(typeof(DefinitionLibrary)).ReadObject(stream);
            }
            var resources = library.Resources ?? new List<DefinitionResourceDto>();
            var positions = library.Positions ?? new List<DefinitionPositionDto>();

            var address = new Uri($"http://127.0.0.1:{port}/");
            var host = new ServiceHost(new WebService(resources, positions, pageSize), address);
            host.AddServiceEndpoint(typeof(IWebService), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine($"Belrelin definition service stand-in listening on {address} ({resources.Count} resources, {positions.Count} positions, {pageSize} per page)");

            // Runs until killed (stdin may be closed when started in the background).
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
