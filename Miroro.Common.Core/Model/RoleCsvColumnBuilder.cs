/*
 * Builds CSV export columns for roles: Name, Description, then one "Permission N" column for each
 * permission slot, up to the largest permission count of any role.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Miroro.Common.Core.Infrastructure;
using System.Linq;

namespace Miroro.Common.Core.Model
{
    public class RoleCsvColumnBuilder : ICsvExportColumnBuilder<Role>
    {
        public IEnumerable<CsvExportColumn<Role>> Build(IEnumerable<Role> models)
        {
            var columns = new List<CsvExportColumn<Role>>(50);
            // DefaultIfEmpty keeps Max from throwing on an empty sequence. The lone null then
            // yields 0 permission columns. Roles with 2 and 3 permissions give 3 columns.
            int permissionCount = models.DefaultIfEmpty().Max(m => m != null && m.Permissions != null ? m.Permissions.Count() : 0);
            columns.Add(new CsvExportColumn<Role>("Name", m => m.Name));
            columns.Add(new CsvExportColumn<Role>("Description", m => m.Description));
            for (int i = 0; i < permissionCount; i++)
            {
                // Each lambda captures its own index. A role with fewer permissions gets an empty
                // cell.
                var columnIndex = i;
                var columnNumber = columnIndex + 1;
                columns.Add(new CsvExportColumn<Role>("Permission " + columnNumber, m => m.Permissions != null && columnIndex < m.Permissions.Count
                    ? m.Permissions[columnIndex].Target.Name + " (" + m.Permissions[columnIndex].Operation.Name + ")"
                    : string.Empty));
            }
            return columns;
        }
    }
}
