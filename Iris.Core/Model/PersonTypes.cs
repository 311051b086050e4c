/*
 * Person status and text kind enums whose shared member names carry the same numbers as in
 * ResourceTypes.
 */
using System.ComponentModel;

namespace Iris.Core.Model
{
    public enum PersonStatusType
    {
        Available = 1,
        Committed = 2,
        [Description("In Use")]
        InUse = 3,
        /// <summary>
        /// Value 4 is unused, and TemporarilyUnavailable takes 6 even though it is declared before
        /// Decommissioned (5).
        /// </summary>
        [Description("Temporarily Unavailable")]
        TemporarilyUnavailable = 6,
        Decommissioned = 5,
    }

    public enum PersonTextType
    {
        Notes = 1,
        Restrictions = 2,
        [Description("Request Instructions")]
        RequestInstructions = 3,
        [Description("Release/Return Instructions")]
        ReleaseReturnInstructions = 4,
        /// <summary>
        /// Value 5 is skipped, so ReimbursementInstructions keeps 6, the same number as in
        /// ResourceTextType.
        /// </summary>
        [Description("Reimbursement Instructions")]
        ReimbursementInstructions = 6,
    }
}
