/*
 * Gives each imported category a number, then hands it to the reuse base handler together with the
 * matcher and distinctor defined below. Import fills in a missing number from the repository
 * before the base import runs. The matcher looks up stored categories by case-insensitive name or
 * by number. The distinctor renames a colliding category through the name generator and renumbers
 * it when its number is taken.
 */
using System;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;

namespace Iris.Core.Model
{
    public class CategoryImportHandler : ImportModelEntityReuseHandler<Category>
    {
        #region constructor
        public CategoryImportHandler(IRepository repository, IAuthorizer authorizer) : base(repository, authorizer, new CategoryMatcher(repository), new CategoryDistinctor(repository), false, true) { }
        #endregion

        #region base class method overrides

        /// <summary>
        /// A number of zero counts as unset and is replaced with the next generated number before
        /// the base import runs.
        /// </summary>
        public override ModelBase Import(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, ModelBase model)
        {
            if (model != null && model is Category)
            {
                Category m = (Category)model;

                if (m.Number == 0)
                {
                    m.Number = ((CategoryDistinctor)_distinctor).GetNextNumber();
                }
            }
            return base.Import(manager, modelTypeMeta, model);
        }
        #endregion

        #region private class for matching and non-overlapping
        private class CategoryMatcher : ModelMatcher<Category>
        {
            public CategoryMatcher(IRepository repository) : base(repository)
            {
            }

            /// <summary>
            /// Returns the first stored category whose name equals the incoming one ignoring case
            /// or whose number is the same, or null when none qualifies.
            /// </summary>
            public override Category GetMatch(Category model)
            {
                return _repository.GetAll<Category>().Where(c => c.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase) ||
                c.Number == model.Number).FirstOrDefault();
            }

            /// <summary>
            /// Null on either side is never a match; otherwise the same name-or-number rule as
            /// GetMatch applies.
            /// </summary>
            public override bool IsPartialMatch(Category modelA, Category modelB)
            {
                return (modelA != null && modelB != null && (modelA.Name.Equals(modelB.Name, StringComparison.OrdinalIgnoreCase) || modelA.Number == modelB.Number));
            }
        }

        private class CategoryDistinctor : IModelDistinctor<Category>
        {
            IRepository _repository;

            ModelNameGenerator<Category> _nameGenerator;

            #region constuctor
            public CategoryDistinctor(IRepository repository)
            {
                _repository = repository;
                _nameGenerator = new ModelNameGenerator<Category>(new ModelEntityMatcher<Category>(repository), m => m.Name);
            }
            #endregion

            #region IModelDistinctor<Category> implementation
            /// <summary>
            /// The number query is deferred, so it only runs at the Any call after the name
            /// generator has set a unique name. Any stored category already holding this number
            /// sends the model to the next generated number.
            /// </summary>
            public void MakeDistinct(Category model)
            {
                var uniqueNumber = _repository.GetAll<Category>().Where(c => c.Number == model.Number).Select(c => true);

                _nameGenerator.SetUniqueName(model);

                if (uniqueNumber.Any())
                {
                    model.Number = this.GetNextNumber();
                }
            }
            #endregion

            /// <summary>
            /// With no stored categories, DefaultIfEmpty makes the max 0. Any max of 1000 or less
            /// is raised to 1000, so generated numbers start at 1001: stored numbers 5 and 40 give
            /// 1001, while 1500 gives 1501.
            /// </summary>
            public int GetNextNumber()
            {
                var max = _repository.GetAll<Category>().Select(c => c.Number).DefaultIfEmpty().Max();
                if (max <= 1000)
                {
                    max = 1000;
                }
                return max + 1;
            }
        }
        #endregion
    }
}
