/*
 * Lightweight V2 summary of a definition with Id, name, status name and last-updated time.
 * Equality is based on Id alone, so headers can be deduplicated in sets or dictionaries. A null
 * model leaves all values at their defaults.
 */
using Belrelin.Core.Model;
using System;
using System.Runtime.Serialization;

namespace Belrelin.Core.Api.V2
{

    [DataContract(Namespace = Namespaces.Api)]
    public class DefinitionHeader
    {
        [DataMember(Order = 0)]
        public string Id
        {
            get;
            set;
        }

        [DataMember(Order = 1)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Order = 2)]
        public string Status
        {
            get;
            set;
        }

        [DataMember(Order = 3)]
        public DateTime Updated
        {
            get;
            set;
        }

        public DefinitionHeader() { }

        public DefinitionHeader(Definition model)
        {
            if (model == null)
                return;

            Id = model.FemaId;
            Name = model.Name;
            // This reads model.StatusName rather than Status.Name as the full definition DTO does.
            Status = model.StatusName;
            Updated = model.Updated;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Two headers are equal when their Ids match under an ordinal comparison that ignores
            // case, so "ABC" equals "abc". Name, Status and Updated are ignored.
            return obj is DefinitionHeader header && obj != null && header.Id.Equals(Id, StringComparison.OrdinalIgnoreCase);
        }
    }
}
