/*
 * A contact service facade that exposes two sub-services, one for contacts and one for contact
 * groups, both built from the same repository, authorizer, logger, settings and session. The
 * facade itself adds a lookup of contact types. The contact sub-service adds a phone child
 * service, a phone-type lookup, a keyword search, and an update hook that keeps a linked person's
 * name in step. The group sub-service adds a child service for group members.
 */
using LinqKit;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;

namespace Iris.Core.Model
{
    public class ContactService : ModelServiceBase<IContactService>, IContactService
    {
        /// <summary>
        /// Both sub-services are created once in the constructor; the protected setters let derived
        /// services replace them.
        /// </summary>
        public ContactSubService Contact { get; protected set; }
        public ContactGroupSubService Group { get; protected set; }

        public ContactService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IContactService> logger, IUserSettingsProvider settings, IUserOrgSession userSession) : base(repository, authorizer, logger, settings)
        {
            Contact = new ContactSubService(repository, authorizer, logger, settings, userSession);
            Group = new ContactGroupSubService(repository, authorizer, logger, settings, userSession);
        }

        /// <summary>
        /// Contact types are sorted by name; OrderBy is deferred, so the query runs when the caller
        /// enumerates it.
        /// </summary>
        public virtual IEnumerable<ContactType> GetTypes()
        {
            return _repository.GetAll<ContactType>().OrderBy(m => m.Name);
        }
    }

    [IgnoreService]
    public class ContactSubService : ModelOrgEntityService<Contact, IContactService>
    {
        public IModelChildService<Contact, ContactPhone> Phone { get; protected set; }

        public ContactSubService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IContactService> logger, IUserSettingsProvider settings, IUserOrgSession userSession) : base(repository, authorizer, logger, settings, userSession)
        {
            // The phone child service is created once here and manages ContactPhone rows under
            // their parent contact.
            Phone = new ModelChildService<Contact, ContactPhone, IContactService>(repository, authorizer, logger, settings);
        }

        public IEnumerable<PhoneType> GetPhoneTypes()
        {
            return _repository.GetAll<PhoneType>().OrderBy(m => m.Name);
        }

        /// <summary>
        /// A contact matches when the keyword appears as a substring of any one of name, title,
        /// affiliation, email or notes; each Or adds one field to the predicate.
        /// </summary>
        protected override System.Linq.Expressions.Expression<Func<Contact, bool>> GetSearchPredicate(string keyword)
        {
            return PredicateBuilder.New<Contact>()
                .Or(m => m.Name.Contains(keyword))
                .Or(m => m.Title.Contains(keyword))
                .Or(m => m.Affiliation.Contains(keyword))
                .Or(m => m.Email.Contains(keyword))
                .Or(m => m.Notes.Contains(keyword));
        }

        /// <summary>
        /// Base update handling runs first. Only when both versions exist and the name has changed
        /// does it look up a linked person and copy the new name onto it. No save is called here.
        /// </summary>
        protected override void OnUpdating(Contact modelOrig, Contact modelNew, bool isUnified = false)
        {
            base.OnUpdating(modelOrig, modelNew, isUnified);

            if (modelNew != null && modelOrig != null && modelNew.Name != modelOrig.Name)
            {
                // FirstOrDefault means at most one person is updated, and finding no linked person
                // is an allowed case.
                var person = _repository.GetAll<Person>().Where(p => p.ContactId == modelNew.Id).FirstOrDefault();
                if (person != null)
                {
                    person.Name = modelNew.Name;
                }
            }
        }
    }

    [IgnoreService]
    public class ContactGroupSubService : ModelOrgEntityService<ContactGroup, IContactService>
    {
        /// <summary>
        /// This child service manages the ContactGroupContact links that make up a group's
        /// membership.
        /// </summary>
        public IModelChildService<ContactGroup, ContactGroupContact> Contact { get; protected set; }

        public ContactGroupSubService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IContactService> logger, IUserSettingsProvider settings, IUserOrgSession userSession) : base(repository, authorizer, logger, settings, userSession)
        {
            Contact = new ModelChildService<ContactGroup, ContactGroupContact, IContactService>(repository, authorizer, logger, settings);
        }
    }

}
