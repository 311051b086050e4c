/*
 * WebEoc entity service. Add, Update and ReplaceOrgs take the organization ids linked to a record,
 * and Check tests one record by id. Send and Purge each accept one id or a sequence of ids, and
 * Send returns results in the matching single or sequence form.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;

namespace Iris.Core.Model
{
    public interface IWebEocService : IModelEntityService<WebEoc>, IDisposable
    {
        WebEoc Add(WebEoc model, IEnumerable<int> orgIds);
        WebEoc Update(WebEoc model, IEnumerable<int> orgIds);

        IEnumerable<WebEocOrg> ReplaceOrgs(int webEocId, IEnumerable<int> orgIds);

        bool Check(int id, bool throwException = false);

        WebEocSendResults Send(int id);
        IEnumerable<WebEocSendResults> Send(IEnumerable<int> ids);
        void Purge(int id);
        void Purge(IEnumerable<int> ids);
        IEnumerable<Org> GetOrgs();
    }
}
