/*
 * Handles imported contact phones by reusing or adding records through the base handler, using a
 * model matcher and a nested distinctor. The distinctor keeps each phone type used once per
 * contact. On a clash it switches the type to Other and checks again, and it throws if Other is
 * taken too.
 */
using Miroro.Common.Core;
using Miroro.Common.Core.Infrastructure;
using System;
using System.Linq;

namespace Iris.Core.Model
{
    public class ContactPhoneImportHandler : ImportReuseOrAddHandler<ContactPhone>
    {
        public ContactPhoneImportHandler(IRepository repository, IAuthorizer authorizer) :
            base(repository, authorizer, new ModelMatcher<ContactPhone>(repository), new ContactPhoneDistinctor(repository)) { }

        private class ContactPhoneDistinctor : IModelDistinctor<ContactPhone>
        {
            /// <summary>
            /// This is the type that replaces a requested type which the contact already uses.
            /// </summary>
            private const int FallbackTypeId = (int)PhoneTypeValue.Other;

            private readonly IRepository _repository;

            public ContactPhoneDistinctor(IRepository repository)
            {
                _repository = repository;
            }

            public void MakeDistinct(ContactPhone model)
            {
                // phone types must be unique per contact
                if (_repository.GetAll<ContactPhone>().Where(cp => cp.ParentId == model.ContactId && cp.JoinId == model.TypeId).Select(cp => true).Any())
                {
                    // The recursion goes at most two levels. The first clash moves the type to the
                    // fallback, and a clash on the fallback throws. For example, a second number
                    // of an already used type is stored as Other unless the contact already has an
                    // Other number, in which case the import fails.
                    if (model.TypeId == FallbackTypeId)
                        throw new Exception("Phone Type for " + model.Phone + " is already in use.");

                    model.TypeId = FallbackTypeId;
                    MakeDistinct(model);
                }
            }
        }

    }
}
