// Stand-in for SQL Server's Entity Framework 6 provider (System.Data.SqlClient / EntityFramework.SqlServer),
// on PostgreSQL: the provider manifest, i.e. the store types and how EDM types map onto them.
// Strings are citext, so comparisons, LIKE, ordering and unique indexes ignore case as SQL Server's default collation does.
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;

namespace PostgreSqlEntityFramework
{
    public sealed class PostgreSqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public const string Token = "PostgreSQL";

        // The Precision facets of the date and time types are those of SQL Server's datetime, datetimeoffset and time,
        // so that models that migrations recorded for SQL Server compare equal to this provider's models.
        private const string ManifestXml =
            "<ProviderManifest Namespace=\"PostgreSql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\">" +
            "<Types>" +
            "<Type Name=\"boolean\" PrimitiveTypeKind=\"Boolean\"/>" +
            "<Type Name=\"tinyint\" PrimitiveTypeKind=\"Byte\"/>" +
            "<Type Name=\"int2\" PrimitiveTypeKind=\"Int16\"/>" +
            "<Type Name=\"int4\" PrimitiveTypeKind=\"Int32\"/>" +
            "<Type Name=\"int8\" PrimitiveTypeKind=\"Int64\"/>" +
            "<Type Name=\"float4\" PrimitiveTypeKind=\"Single\"/>" +
            "<Type Name=\"float8\" PrimitiveTypeKind=\"Double\"/>" +
            "<Type Name=\"numeric\" PrimitiveTypeKind=\"Decimal\"><FacetDescriptions>" +
            "<Precision Minimum=\"1\" Maximum=\"1000\" DefaultValue=\"18\" Constant=\"false\"/>" +
            "<Scale Minimum=\"0\" Maximum=\"1000\" DefaultValue=\"2\" Constant=\"false\"/>" +
            "</FacetDescriptions></Type>" +
            "<Type Name=\"citext\" PrimitiveTypeKind=\"String\"><FacetDescriptions>" +
            "<MaxLength Minimum=\"1\" Maximum=\"1073741823\" DefaultValue=\"1073741823\" Constant=\"false\"/>" +
            "<Unicode DefaultValue=\"true\" Constant=\"true\"/>" +
            "<FixedLength DefaultValue=\"false\" Constant=\"true\"/>" +
            "</FacetDescriptions></Type>" +
            "<Type Name=\"text\" PrimitiveTypeKind=\"String\"><FacetDescriptions>" +
            "<MaxLength Minimum=\"1\" Maximum=\"1073741823\" DefaultValue=\"1073741823\" Constant=\"false\"/>" +
            "<Unicode DefaultValue=\"true\" Constant=\"true\"/>" +
            "<FixedLength DefaultValue=\"false\" Constant=\"true\"/>" +
            "</FacetDescriptions></Type>" +
            "<Type Name=\"timestamp\" PrimitiveTypeKind=\"DateTime\"><FacetDescriptions><Precision DefaultValue=\"3\" Constant=\"true\"/></FacetDescriptions></Type>" +
            "<Type Name=\"timestamptz\" PrimitiveTypeKind=\"DateTimeOffset\"><FacetDescriptions><Precision Minimum=\"0\" Maximum=\"7\" DefaultValue=\"7\" Constant=\"false\"/></FacetDescriptions></Type>" +
            "<Type Name=\"interval\" PrimitiveTypeKind=\"Time\"><FacetDescriptions><Precision Minimum=\"0\" Maximum=\"7\" DefaultValue=\"7\" Constant=\"false\"/></FacetDescriptions></Type>" +
            "<Type Name=\"uuid\" PrimitiveTypeKind=\"Guid\"/>" +
            "<Type Name=\"bytea\" PrimitiveTypeKind=\"Binary\"><FacetDescriptions>" +
            "<MaxLength Minimum=\"1\" Maximum=\"1073741823\" DefaultValue=\"1073741823\" Constant=\"false\"/>" +
            "<FixedLength DefaultValue=\"false\" Constant=\"true\"/>" +
            "</FacetDescriptions></Type>" +
            "</Types>" +
            "</ProviderManifest>";

        public static readonly PostgreSqlProviderManifest Instance = new PostgreSqlProviderManifest();

        private PostgreSqlProviderManifest()
            : base(XmlReader.Create(new StringReader(ManifestXml)))
        {
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Every information type throws here, including the store schema definition and
            // mapping, which SQL Server's provider manifest supplies as XML readers.
            throw new ProviderIncompatibleException("The PostgreSQL stand-in provider has no " + informationType + ".");
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveType edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (edmType.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    int? maxLength = FacetInt(storeType, "MaxLength");
                    return maxLength.HasValue
                        ? TypeUsage.CreateStringTypeUsage(edmType, true, false, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(edmType, true, false);
                case PrimitiveTypeKind.Binary:
                    int? binaryLength = FacetInt(storeType, "MaxLength");
                    return binaryLength.HasValue
                        ? TypeUsage.CreateBinaryTypeUsage(edmType, false, binaryLength.Value)
                        : TypeUsage.CreateBinaryTypeUsage(edmType, false);
                case PrimitiveTypeKind.Decimal:
                    return TypeUsage.CreateDecimalTypeUsage(edmType,
                        (byte)(FacetInt(storeType, "Precision") ?? 18), (byte)(FacetInt(storeType, "Scale") ?? 2));
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edmType);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            PrimitiveType storeType = StoreType(StoreTypeName(kind));
            switch (kind)
            {
                // Every EDM string becomes citext whatever its Unicode and FixedLength facets, and
                // the flags passed on are always Unicode and never fixed length; SQL Server's
                // manifest instead picks nchar, char, nvarchar or varchar from those facets, with
                // max for an unbounded length.
                case PrimitiveTypeKind.String:
                    int? maxLength = FacetInt(edmType, "MaxLength");
                    return maxLength.HasValue
                        ? TypeUsage.CreateStringTypeUsage(storeType, true, false, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(storeType, true, false);
                // Binary always becomes bytea and is never fixed length, while SQL Server's
                // manifest chooses between binary and varbinary from the FixedLength facet.
                case PrimitiveTypeKind.Binary:
                    int? binaryLength = FacetInt(edmType, "MaxLength");
                    return binaryLength.HasValue
                        ? TypeUsage.CreateBinaryTypeUsage(storeType, false, binaryLength.Value)
                        : TypeUsage.CreateBinaryTypeUsage(storeType, false);
                case PrimitiveTypeKind.Decimal:
                    return TypeUsage.CreateDecimalTypeUsage(storeType,
                        (byte)(FacetInt(edmType, "Precision") ?? 18), (byte)(FacetInt(edmType, "Scale") ?? 2));
                default:
                    return TypeUsage.CreateDefaultTypeUsage(storeType);
            }
        }

        public override bool SupportsInExpression()
        {
            return true;
        }

        private PrimitiveType StoreType(string name)
        {
            foreach (PrimitiveType type in GetStoreTypes())
            {
                if (type.Name == name)
                {
                    return type;
                }
            }
            throw new NotSupportedException("No PostgreSQL store type " + name + ".");
        }

        // The name of the store type in this manifest for an EDM primitive type kind.
        public static string StoreTypeName(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return "boolean";
                case PrimitiveTypeKind.Byte: return "tinyint";
                case PrimitiveTypeKind.SByte: return "int2";
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.String: return "citext";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Time: return "interval";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.Binary: return "bytea";
                default: throw new NotSupportedException("No PostgreSQL type for " + kind + ".");
            }
        }

        // The PostgreSQL type to write in SQL (casts, DDL) for an EDM primitive type kind.
        public static string SqlTypeName(PrimitiveTypeKind kind)
        {
            return kind == PrimitiveTypeKind.Byte ? "int2" : StoreTypeName(kind);
        }

        public static int? FacetInt(TypeUsage type, string name)
        {
            Facet facet;
            if (type.Facets.TryGetValue(name, false, out facet) && facet.Value != null && !facet.IsUnbounded && facet.Value is IConvertible)
            {
                return Convert.ToInt32(facet.Value);
            }
            return null;
        }
    }
}
