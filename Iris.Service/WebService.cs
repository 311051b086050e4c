/*
 * Shared base for the service endpoints: it holds the API service, turns raw query-string text
 * into typed values, builds the sort-and-paging object and reads the caller's address from the
 * current call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Iris.Core.Api;
using Iris.Core.Model;

using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;

namespace Iris.Service
{
	public abstract class WebService : IWebService
	{
		#region Private variables
		
		protected IApiService _apiService;

		#endregion

		#region Constructors

		public WebService(IApiService apiService)
		{
			_apiService = apiService;
		}

		#endregion

		#region Public methods
		
		/// <summary>
		/// Disposing the endpoint also disposes the injected API service.
		/// </summary>
		public void Dispose()
		{
			_apiService.Dispose();
		}
		
		#endregion

		#region Protected static methods

		/// <summary>
		/// Blank input gives null; any other text must parse, so "abc" throws FormatException.
		/// </summary>
		protected static int? GetNullableInteger(string value)
		{
			return String.IsNullOrWhiteSpace(value) ? null : (int?)int.Parse(value);
		}
		
		protected static bool? GetNullableBoolean(string value)
		{
			return String.IsNullOrWhiteSpace(value) ? null : (bool?)bool.Parse(value);
		}
		
		protected static DateTime? GetNullableDateTime(string value)
		{
			return String.IsNullOrWhiteSpace(value) ? null : (DateTime?)DateTime.Parse(value);
		}
		
		/// <summary>
		/// "3,7" yields [3, 7] and blank yields an empty list; an empty item, as in "3,,7", throws.
		/// </summary>
		protected static IList<int> GetIntegerList(string integerList)
		{
			return String.IsNullOrWhiteSpace(integerList) ?
				new List<int>() :
				integerList.Split(',').Select(integer => int.Parse(integer)).ToList();
		}

		/// <summary>
		/// A positive offset wins over page: offset 40 with page 3 gives an offset-based request,
		/// while offset 0 with page 3 gives an OrderedPage.
		/// </summary>
		protected OrderedOffset GetOrderedOffset<TAsset>(string order, bool isAscending, int offset, int page)
			where TAsset : Asset
		{
			order = TranslateOrder(order);
			return offset > 0 ?
				new OrderedOffset(typeof(TAsset), order, isAscending, offset) :
				new OrderedPage(typeof(TAsset), order, isAscending, page);
		}

		/// <summary>
		/// Matching ignores case, so "STATUS" becomes "Status.Name"; an unknown key gives an empty
		/// string.
		/// </summary>
		protected virtual string TranslateOrder(string order)
		{
			if (string.IsNullOrWhiteSpace(order))
			{
				return string.Empty;
			}

			switch (order.ToLower())
			{
				case "name": return "Name";
				case "org": return "Org.Name";
				case "alias": return "Alias";
				case "status": return "Status.Name";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Works only inside a service operation, where OperationContext.Current holds the remote
		/// endpoint property.
		/// </summary>
		protected static string GetIpAddress()
		{
			var property = (RemoteEndpointMessageProperty)OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];

			return property.Address;
		}

		#endregion
	}
}
