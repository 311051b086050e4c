using System;

namespace Iris.Service
{
	/// <summary>
	/// Base of the versioned web service contracts (V1, V2) and of the abstract <see cref="WebService"/>.
	/// </summary>
	public interface IWebService : IDisposable
	{
	}
}
