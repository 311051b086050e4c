/*
 * Manages the permission rows of a role. The three-argument Add expands an operation set into one
 * to three RolePermission rows. Each row goes through the single-row Add override, which returns
 * an existing matching row instead of inserting a duplicate. The result is the list of rows,
 * whether new or existing.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Model
{
    [IgnoreService]
    public class RolePermissionSubService : ModelChildService<Role, RolePermission, IRoleService>
    {
        public RolePermissionSubService(IRepository repository, IAuthorizer authorizer,
            ILogger<IRoleService> logger, IUserSettingsProvider settings)
            : base(repository, authorizer, logger, settings)
        {
            
        }

        /// <summary>
        /// For example, CreateUpdate gives Read, Create and Update rows, and Delete gives Read and
        /// Delete rows. Any other set gives one row, whose operation is looked up by name.
        /// </summary>
        public IEnumerable<RolePermission> Add(int roleId, int targetId, OperationSetType operationSet)
        {
            // Capacity 3 matches the largest set, CreateUpdate.
            var permissions = new List<RolePermission>(3);
            switch (operationSet)
            {
                case OperationSetType.CreateUpdate:
                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int) OperationType.Read,
                                        }));

                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int) OperationType.Create,
                                        }));

                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int)OperationType.Update,
                                        }));
                    break;
                case OperationSetType.Delete:
                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int) OperationType.Read,
                                        }));

                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int) OperationType.Delete,
                                        }));
                    break;
                // The set value's member name is parsed as an OperationType name, so every other
                // OperationSetType member needs a same-named OperationType member. If no such
                // member exists, Enum.Parse throws ArgumentException and nothing is added.
                default:
                    permissions.Add(Add(new RolePermission
                                        {
                                            RoleId      = roleId,
                                            TargetId    = targetId,
                                            OperationId = (int) Enum.Parse(typeof (OperationType), operationSet.ToString())
                                        }));
                    break;
            }
            
            return permissions;
        }

        /// <summary>
        /// Looks for a stored row whose ParentId equals the model's RoleId and whose TargetId and
        /// OperationId also match. If one exists it is returned and base.Add is skipped, so
        /// repeated calls stay idempotent. SingleOrDefault throws InvalidOperationException if more
        /// than one row already matches.
        /// </summary>
        public override RolePermission Add(RolePermission model)
        {
            var perm = _repository.GetAll<RolePermission>()
                .Where(rp => rp.ParentId == model.RoleId )
                .Where(rp => rp.TargetId == model.TargetId)
                .Where(rp => rp.OperationId == model.OperationId)
                .SingleOrDefault();

            if (perm != null)
                return perm;

            return base.Add(model);
        }
    }
}
