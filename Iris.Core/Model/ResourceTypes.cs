/*
 * Resource status and text kind enums; members with multi-word names carry a Description with
 * spaced display text.
 */
using System.ComponentModel;

namespace Iris.Core.Model
{
    public enum ResourceStatusType
    {
        Available = 1,
        Committed = 2,
        [Description("In Use")]
        InUse = 3,
        /// <summary>
        /// OutOfService takes 4, the value that PersonStatusType leaves unused.
        /// </summary>
        [Description("Out Of Service")]
        OutOfService = 4,
        Decommissioned = 5,
    }

    public enum ResourceTextType
    {
        Notes = 1,
        Restrictions = 2,
        [Description("Request Instructions")]
        RequestInstructions = 3,
        [Description("Release/Return Instructions")]
        ReleaseReturnInstructions = 4,
        /// <summary>
        /// SustainabilityInstructions is the only text kind here with no PersonTextType member at
        /// the same value, 5.
        /// </summary>
        [Description("Sustainability Instructions")]
        SustainabilityInstructions = 5,
        [Description("Reimbursement Instructions")]
        ReimbursementInstructions = 6,
    }
}
