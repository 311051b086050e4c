/*
 * Reset question entity with no members of its own; Copy builds a new ResetQuestion and fills it
 * from this one.
 */
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    public class ResetQuestion : ModelEntity
    {

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var question = new ResetQuestion();
            question.Copy(this, deep, keepIds);
            return question;
        }
    }
}
