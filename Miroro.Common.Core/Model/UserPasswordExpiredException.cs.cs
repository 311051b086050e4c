/*
 * Adds no members to Exception; callers tell it apart only by type.
 */
#region Imports

using System;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  public class UserPasswordExpiredException : Exception
  {
  }
}
