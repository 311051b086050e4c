/*
 * Keeps a fixed registry describing each WebEOC data type: its DTO class, whether it is a
 * top-level entity or a child of another type, and, for join children, which type it links. The
 * static constructor builds both lookups once, one from the enum value to its description and one
 * from the DTO class back to the enum value. Callers map a DTO class to its type, fetch a
 * description, or list entity, child and join types, with entries marked IsInternal left out of
 * the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iris.Core.WebEoc.Api.V1;

namespace Iris.Core.Model
{
  public class WebEocTypeInfo
  {
    private static readonly IDictionary<WebEocType, WebEocTypeInfo> _infoMap;
    private static readonly IDictionary<Type, WebEocType> _typeMap;

    static WebEocTypeInfo()
    {
      // Fourteen entries: six entities, then eight children of Resource, six of which are joins
      // naming the type they link; ResourceContactGroupContact is the only internal one.
      var infos = new WebEocTypeInfo[]
      {
        new WebEocTypeInfo
        {
          Type = WebEocType.Certification,
          DtoType = typeof (CertificationDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.Contact,
          DtoType = typeof (ContactDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ContactGroup,
          DtoType = typeof (ContactGroupDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.Contract,
          DtoType = typeof (ContractDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.CustomAttributeValue,
          DtoType = typeof (CustomAttributeValueDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.Resource,
          DtoType = typeof (ResourceDto),
          IsEntity = true
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceCertification,
          DtoType = typeof (ResourceCertificationDto),
          IsChild = true,
          IsChildJoin = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.Certification
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceContact,
          DtoType = typeof (ResourceContactDto),
          IsChild = true,
          IsChildJoin = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.Contact
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceContactGroup,
          DtoType = typeof (ResourceContactGroupDto),
          IsChild = true,
          IsChildJoin = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.ContactGroup
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceContactGroupContact,
          DtoType = typeof(ResourceContactGroupContactDto),
          IsChild = true,
          IsChildJoin = true,
          IsInternal = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.Contact
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceContract,
          DtoType = typeof (ResourceContractDto),
          IsChild = true,
          IsChildJoin = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.Contract
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceCustomAttributeValue,
          DtoType = typeof (ResourceCustomAttributeValueDto),
          IsChild = true,
          IsChildJoin = true,
          ParentType = WebEocType.Resource,
          JoinType = WebEocType.CustomAttributeValue
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceDefinitionCoreCapability,
          DtoType = typeof (ResourceDefinitionCoreCapabilityDto),
          IsChild = true,
          ParentType = WebEocType.Resource
        },
        new WebEocTypeInfo
        {
          Type = WebEocType.ResourceLink,
          DtoType = typeof (ResourceLinkDto),
          IsChild = true,
          ParentType = WebEocType.Resource
        }
      };

      _infoMap = new Dictionary<WebEocType, WebEocTypeInfo>(infos.Length);
      _typeMap = new Dictionary<Type, WebEocType>(infos.Length);
      foreach (var info in infos)
      {
        // Add throws on a repeated enum value or DTO class, which would fail the static
        // constructor and make every later use of the class throw TypeInitializationException.
        _infoMap.Add(info.Type, info);
        _typeMap.Add(info.DtoType, info.Type);
      }
    }

    public WebEocType Type { get; set; }
    public Type DtoType { get; set; }
    public bool IsEntity { get; set; }
    public bool IsChild { get; set; }
    public bool IsChildJoin { get; set; }
    public bool IsInternal { get; set; }
    /// <summary>
    /// Set on every child entry and left null on entity entries.
    /// </summary>
    public WebEocType? ParentType { get; set; }
    /// <summary>
    /// Set only on join children, naming the linked type, such as Certification for
    /// ResourceCertification.
    /// </summary>
    public WebEocType? JoinType { get; set; }

    public static WebEocType GetType(Type type)
    {
      // Types outside the ModelBaseDto hierarchy are rejected here; a derived type that is not
      // registered fails at the indexer with KeyNotFoundException instead.
      if (!typeof(ModelBaseDto).IsAssignableFrom(type))
      { throw new Exception("Type must be derived from " + typeof(ModelBaseDto).Name); }

      return _typeMap[type];
    }

    /// <summary>
    /// Throws KeyNotFoundException for an enum value without an entry.
    /// </summary>
    public static WebEocTypeInfo GetInfo(WebEocType type) { return _infoMap[type]; }

    public static WebEocTypeInfo GetInfo(Type type) { return _infoMap[GetType(type)]; }

    /// <summary>
    /// Yields all six entity types, as none of them is internal.
    /// </summary>
    public static IEnumerable<WebEocType> GetEntityTypes() 
    { return _infoMap.Where(kvp => kvp.Value.IsEntity && !kvp.Value.IsInternal)
                     .Select(kvp => kvp.Key); }

    /// <summary>
    /// Yields seven of the eight children, since ResourceContactGroupContact is internal.
    /// </summary>
    public static IEnumerable<WebEocType> GetChildTypes()
    { return _infoMap.Where(kvp => kvp.Value.IsChild && !kvp.Value.IsInternal)
                     .Select(kvp => kvp.Key); }

    /// <summary>
    /// Yields five join types; ResourceDefinitionCoreCapability and ResourceLink are children but
    /// not joins, and the internal join is skipped.
    /// </summary>
    public static IEnumerable<WebEocType> GetChildJoinTypes()
    { return _infoMap.Where(kvp => kvp.Value.IsChildJoin && !kvp.Value.IsInternal)
                     .Select(kvp => kvp.Key); }
  }
}
