/*
 * Represents a workstation group whose Id, Name and Code map onto the GroupBase backing fields.
 * Its static methods read groups through BusinessDomain.DataAccessProvider and keep each result in
 * a shared group cache. CommitChanges saves the group, refreshes the cache and then lets the base
 * class commit the parent and children. GetAll arranges the flat list into a tree before returning
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
	/// <summary>
	/// A group for workstations.
	/// </summary>
	public class WorkstationsGroup : GroupBase<WorkstationsGroup>, ICacheableEntity<WorkstationsGroup>
	{
		public WorkstationsGroup() : base()
		{
		}

		private static readonly CacheGroupCollection<WorkstationsGroup> cache = new CacheGroupCollection<WorkstationsGroup>();


		[DbColumn(939)]
		public override long Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		[DbColumn(940, 255)]
		public override string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		[DbColumn(941, 255)]
		public override string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		public static CacheGroupCollection<WorkstationsGroup> Cache { get => cache; }

		public override void CommitChanges()
		{
			// The group is saved and cached before its parent and children are committed. The
			// parent step is handed this same cache.
			BusinessDomain.DataAccessProvider.AddUpdateWorkstationsGroup(this);
            cache.Set(this);
			CommitParentChanges(cache);
			CommitChildrenChanges();
		}

		public static DeletePermission RequestDelete(long groupId)
		{
			return BusinessDomain.DataAccessProvider.CanDeleteWorkstationsGroup(groupId);
		}

		public static void Delete(long groupId)
		{
            BusinessDomain.DataAccessProvider.DeleteWorkstationsGroup(groupId);
            cache.Remove(groupId);
        }

		public static WorkstationsGroup[] GetAll()
		{
			var g = GetAllFlat();
			// MakeGroupTree arranges the flat list into parent/child links in place, and the
			// arranged list is then copied to the array.
			MakeGroupTree(g, 0);
			return g.ToArray();
		}

		public static List<WorkstationsGroup> GetAllFlat()
		{
			// Returns an empty list instead of failing when no data provider is set.
			if (BusinessDomain.DataAccessProvider == null)
			{
				return new List<WorkstationsGroup>();
			}
			return BusinessDomain.DataAccessProvider.GetAllWorkstationsGroups<WorkstationsGroup>().ToList();
		}

		public static WorkstationsGroup GetById(long groupId)
		{
			WorkstationsGroup g = BusinessDomain.DataAccessProvider.GetWorkstationsGroupById<WorkstationsGroup>(groupId);
			// The fetched group goes into the cache with the second argument false before it is
			// returned; GetByCode and GetByName do the same.
			cache.Set(g, false);
			return g;
		}

		public static WorkstationsGroup GetByCode(string code)
		{
			WorkstationsGroup g = BusinessDomain.DataAccessProvider.GetWorkstationsGroupByCode<WorkstationsGroup>(code);
			cache.Set(g, false);
			return g;
		}

		public static WorkstationsGroup GetByName(string groupName)
		{
			WorkstationsGroup g = BusinessDomain.DataAccessProvider.GetWorkstationsGroupByName<WorkstationsGroup>(groupName);
			cache.Set(g, false);
			return g;
		}

		protected override void GetGroupTree()
		{
			GetGroupTree(cache, this);
		}

		#region IEntityUtils<WorkstationsGroup> Members

		public WorkstationsGroup GetEntityById(long entityId)
		{
			return GetById(entityId);
		}

		public WorkstationsGroup GetEntityByCode(string entityCode)
		{
			return GetByCode(entityCode);
		}

		public WorkstationsGroup GetEntityByName(string entityName)
		{
			return GetByName(entityName);
		}

		public IEnumerable<WorkstationsGroup> GetAllEntities()
		{
			// Unlike GetAll, this returns the flat list without building the tree.
			return GetAllFlat();
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Hides the base Clone and returns a shallow memberwise copy.
		/// </summary>
		public new object Clone()
		{
			return this.MemberwiseClone();
		}

		#endregion
	}
}
