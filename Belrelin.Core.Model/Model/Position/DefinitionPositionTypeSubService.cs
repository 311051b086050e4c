/*
 * Builds new position type records for a position definition with a configured placeholder
 * description. Everything else comes from the generic child service it derives from.
 */
using Newtonsoft.Json;
using Miroro.Common.Core.Model;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Belrelin.Core.Model.Position
{
    [IgnoreService]
    public class DefinitionPositionTypeSubService : ModelChildService<DefinitionPosition, DefinitionPositionType, IDefinitionBaseService>
    {
        public DefinitionPositionTypeSubService(Miroro.Common.Core.Infrastructure.IRepository repository, Miroro.Common.Core.Infrastructure.IAuthorizer authorizer, Miroro.Common.Core.Infrastructure.ILogger<IDefinitionBaseService> logger, Miroro.Common.Core.Infrastructure.IUserSettingsProvider settings) : base(repository, authorizer, logger, settings)
        {
        }

        public override DefinitionPositionType GetDefault(bool isTemplate = false)
        {
            var position = base.GetDefault(isTemplate);
            // Replaces whatever description the base default set with the EmptyCellText system
            // setting, passing "Not Applicable" as the default value, so a new position type
            // starts with placeholder text instead of an empty description.
            position.Description = _settings.GetSystemValue<string>(DefinitionSettings.EmptyCellText, "Not Applicable");

            return position;
        }
    }
}
