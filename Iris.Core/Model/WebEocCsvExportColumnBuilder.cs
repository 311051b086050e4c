/*
 * Defines the CSV export layout for WebEOC configurations: eleven fixed columns, with the password
 * always written as asterisks, followed by one Org column per position up to the largest Orgs
 * count among the exported models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Model
{
  public class WebEocCsvExportColumnBuilder : ICsvExportColumnBuilder<WebEoc>
  {
    public IEnumerable<CsvExportColumn<WebEoc>> Build(IEnumerable<WebEoc> models)
    {
      var columns = new List<CsvExportColumn<WebEoc>>(15);
      // DefaultIfEmpty turns an empty input into a single null, which maps to 0, so Max does not
      // throw; with models holding 2 and 4 orgs, max is 4.
      var max = models.DefaultIfEmpty()
                      .Max(m => m != null && m.Orgs != null ? m.Orgs.Count() : 0);

      columns.Add(new CsvExportColumn<WebEoc>("Name", m => m.Name));
      columns.Add(new CsvExportColumn<WebEoc>("Description", m => m.Description));
      columns.Add(new CsvExportColumn<WebEoc>("API URL", m => m.ApiUrl));
      columns.Add(new CsvExportColumn<WebEoc>("Username", m => m.Username));
      columns.Add(new CsvExportColumn<WebEoc>("Password", m => "********"));
      columns.Add(new CsvExportColumn<WebEoc>("Position", m => m.Position));
      columns.Add(new CsvExportColumn<WebEoc>("Jurisdiction", m => m.Jurisdiction));
      columns.Add(new CsvExportColumn<WebEoc>("Incident", m => m.Incident));
      columns.Add(new CsvExportColumn<WebEoc>("BoardName", m => m.BoardName));
      columns.Add(new CsvExportColumn<WebEoc>("IsScheduled", m => m.IsScheduled.ToString()));
      columns.Add(new CsvExportColumn<WebEoc>("SendInterval", m => m.SendInterval.ToString()));

      for (var i = 0; i < max; i++)
      {
        // Copied per iteration so each lambda keeps its own position, since a lambda capturing i
        // would see its final value when rows are written. A model with fewer orgs gets an empty
        // cell.
        var index = i;
        columns.Add(new CsvExportColumn<WebEoc>("Org " + (i + 1), m => (m.Orgs != null && index < m.Orgs.Count) ? m.Orgs[index].OrgName : string.Empty ));
      }

      return columns;
    }
  }
}
