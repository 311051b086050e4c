/*
 * Declares a definition download service. Its service URL and refresh interval are read separately
 * but set together through Update; femaId lists feed GetReferenceMap, and Download takes a
 * DefinitionUpdateOption for each femaId.
 */
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface ICombinedDefinitionDownloadService
    {
        string GetServiceUrl();
        double GetRefreshInterval();
        void Update(string serviceUrl, double refreshInterval);

        IEnumerable<string> GetExistingFemaIds();
        IDictionary<string, IEnumerable<Asset>> GetReferenceMap(IEnumerable<string> femaIds);
        DefinitionFullDownloadResults RefreshCounts();
        DefinitionFullDownloadResults GetCounts();
        DefinitionHeaderDownloadResults DownloadHeaders();
        DefinitionFullDownloadResults Download(IDictionary<string, DefinitionUpdateOption> defOptions);
    }
}
