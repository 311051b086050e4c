/*
 * Training record kinds numbered 1 to 4, with no member at 0.
 */
using System.ComponentModel;

namespace Iris.Core.Model
{
    public enum TrainingType
    {
        Education = 1,
        Training = 2,
        Experience = 3,
        [Description("License/Certification")]
        LicenseCertification = 4
    }
}
