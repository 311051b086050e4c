/*
 * Groups the contact and contact group sub-services with a contact type lookup, and is disposable.
 */
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IContactService : IDisposable
    {
        ContactSubService Contact { get; }
        ContactGroupSubService Group { get; }

        IEnumerable<ContactType> GetTypes();
    }
}
