/*
 * Gives each imported definition type an order, then hands it to the reuse base handler together
 * with the matcher and distinctor defined below. Import takes a missing order from a "type N"
 * pattern in the name, or otherwise from one past the highest stored order. Matching prefers a
 * case-insensitive name match and falls back to an equal order. The distinctor sets a unique name
 * and moves a model whose order is already stored to the next free order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;

namespace Iris.Core.Model
{
    public class DefinitionTypeImportHandler : ImportModelEntityReuseHandler<DefinitionType>
    {
        #region constructor
        public DefinitionTypeImportHandler(IRepository repository, IAuthorizer authorizer) : base(repository, authorizer, new DefinitionTypeMatcher(repository), new DefinitionTypeDistinctor(repository), false, true) { }
        #endregion

        #region base class method overrides
        public override ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            if (model != null && model is DefinitionType)
            {
                DefinitionType m = (DefinitionType)model;

                // An order of zero counts as unset and is filled in before the base import runs.
                if (m.Order == 0)
                {
                    // The pattern looks anywhere in the name, ignoring case, for "type" followed
                    // by digits, with optional spaces around them. "Type 3" gives order 3, while
                    // "Type 0" or a name without the pattern takes the next order.
                    Match match = Regex.Match(m.Name, @" *type *(\d+) *", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        int n = int.Parse(match.Groups[1].Value);
                        if (n != 0)
                        {
                            m.Order = n;
                        }
                        else
                        {
                            m.Order = ((DefinitionTypeDistinctor)_distinctor).GetNextOrder();
                        }
                    }
                    else
                    {
                        m.Order = ((DefinitionTypeDistinctor)_distinctor).GetNextOrder();
                    }
                }
            }
            return base.Import(manager, modelTypeMeta, model);
        }

        #endregion

        #region private class for matching and non-overlapping
        private class DefinitionTypeMatcher : ModelMatcher<DefinitionType>
        {
            public DefinitionTypeMatcher(IRepository repository) : base(repository)
            {
            }

            /// <summary>
            /// The name lookup takes priority. Only when no stored type shares the name is the
            /// first one with an equal order returned, otherwise null.
            /// </summary>
            public override DefinitionType GetMatch(DefinitionType model)
            {
                DefinitionType type = _repository.GetAll<DefinitionType>().Where(c => c.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (type == null)
                {
                    type = _repository.GetAll<DefinitionType>().Where(c => c.Order == model.Order).FirstOrDefault();
                }

                return type;
            }

            /// <summary>
            /// Unlike GetMatch, a shared order alone is not a partial match; only a
            /// case-insensitive name match counts.
            /// </summary>
            public override bool IsPartialMatch(DefinitionType modelA, DefinitionType modelB)
            {
                return (modelA != null && modelB != null && modelA.Name.Equals(modelB.Name, StringComparison.OrdinalIgnoreCase));
            }
        }

        private class DefinitionTypeDistinctor : IModelDistinctor<DefinitionType>
        {
            IRepository _repository;

            ModelNameGenerator<DefinitionType> _nameGenerator;

            #region constuctor
            public DefinitionTypeDistinctor(IRepository repository)
            {
                _repository = repository;
                _nameGenerator = new ModelNameGenerator<DefinitionType>(new ModelEntityMatcher<DefinitionType>(repository), m => m.Name);
            }
            #endregion

            #region IModelDistinctor<DefinitionType> implementation
            /// <summary>
            /// The order query is deferred and evaluated at Any, after the name generator has set a
            /// unique name. Any stored type with the same order sends the model to the next order.
            /// </summary>
            public void MakeDistinct(DefinitionType model)
            {
                var uniqueOrder = _repository.GetAll<DefinitionType>().Where(c => c.Order == model.Order).Select(c => true);

                _nameGenerator.SetUniqueName(model);

                if (uniqueOrder.Any())
                {
                    model.Order = this.GetNextOrder();
                }
            }

            /// <summary>
            /// One past the highest stored order; with no stored types DefaultIfEmpty yields 0, so
            /// the result is 1. Stored orders 2 and 5 give 6. Unlike category numbers, there is no
            /// lower floor.
            /// </summary>
            public int GetNextOrder()
            {
                var max = _repository.GetAll<DefinitionType>().Select(dt => dt.Order).DefaultIfEmpty().Max() + 1;
                return max;
            }
            #endregion
        }
        #endregion
    }
}
