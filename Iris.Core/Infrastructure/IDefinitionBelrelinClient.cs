/*
 * Declares a scheduled task for Belrelin definitions. It reports service availability and
 * refreshes or reads overall counts. For each definition type TDef, it gets counts, downloads
 * headers or full DTOs, and records a last-updated time.
 */
namespace Iris.Core.Infrastructure
{

    public interface IDefinitionBelrelinClient : Miroro.Common.Core.Infrastructure.IScheduledTask
    {
        bool IsServiceAvailable { get; }
        Iris.Core.Model.DefinitionFullDownloadResults RefreshCounts();
        Iris.Core.Model.DefinitionFullDownloadResults GetCounts();
        Iris.Core.Model.DefinitionCounts GetCounts<TDef>() where TDef : Belrelin.Core.Model.Definition;
        Iris.Core.Model.DefinitionHeaderDownloadResults DownloadHeaders<TDef>() where TDef : Belrelin.Core.Model.Definition;
        Iris.Core.Model.DefinitionDtoDownloadResults<TDefDto> DownloadDefinitions<TDef, TDefDto>() where TDef : Belrelin.Core.Model.Definition where TDefDto : Belrelin.Core.Api.V2.DefinitionDto;
        void UpdateLastUpdatedTime<TDef>() where TDef : Belrelin.Core.Model.Definition;
    }
}
