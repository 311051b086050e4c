/*
 * Pairs a column header with a function that turns one model into that column's text; both are set
 * in the constructor and cannot be changed from outside.
 */
#region Imports

using Miroro.Common.Core.Model;
using System;

#endregion Imports

namespace Miroro.Common.Core.Infrastructure
{
  public class CsvExportColumn<TModel> where TModel : ModelBase
  {
    #region Public Properties

    public string Header { get; private set; }

    public Func<TModel, string> GetValue { get; private set; }

    #endregion Public Properties

    #region Public Constructors

    public CsvExportColumn(string header, Func<TModel, string> selector)
    {
      Header = header;
      GetValue = selector;
    }

    #endregion Public Constructors
  }
}
