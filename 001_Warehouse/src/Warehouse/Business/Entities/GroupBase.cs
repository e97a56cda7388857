using System;
using System.Collections.Generic;
using System.Linq;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A node of a group tree (groups of items, partners, locations, users, and tags). The tree is
    /// kept in the codes: a child's code is its parent's code followed by
    /// <see cref="CodeLevelLength"/> more characters, so "001" is a root group and "001002" is its
    /// second child.
    /// </summary>
    public abstract class GroupBase
    {
        /// <summary>
        /// Number of code characters that each tree level adds.
        /// </summary>
        public const int CodeLevelLength = 3;

        /// <summary>
        /// Separator of the group names in a path, e.g. "Drinks\Juices".
        /// </summary>
        public const char PathSeparator = '\\';

        public abstract long Id { get; set; }

        public abstract string Name { get; set; }

        public abstract string Code { get; set; }

        /// <summary>
        /// The child groups linked by the last tree build.
        /// </summary>
        public List<GroupBase> Children { get; } = new List<GroupBase>();

        /// <summary>
        /// The code of the parent group, or null for a root group.
        /// </summary>
        public string ParentCode
        {
            get { return GetParentCode(Code); }
        }

        public static string GetParentCode(string code)
        {
            if (string.IsNullOrEmpty(code) || code.Length <= CodeLevelLength)
                return null;

            return code.Substring(0, code.Length - CodeLevelLength);
        }
    }

    /// <summary>
    /// A group tree node of a concrete group type T, with the tree helpers that use T's cache.
    /// </summary>
    public abstract class GroupBase<T> : GroupBase, ICloneable where T : GroupBase<T>, ICacheableEntity<T>, new()
    {
        private static readonly CacheGroupCollection<T> cache = new CacheGroupCollection<T>();

        protected long id = -1;
        protected string name = string.Empty;
        protected string code = string.Empty;

        /// <summary>
        /// The code as loaded or last committed; a change of code moves the children too.
        /// </summary>
        private string committedCode;

        protected GroupBase()
        {
        }

        public override long Id
        {
            get { return id; }
            set { id = value; }
        }

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// The kind of tree the group belongs to; plain groups have none.
        /// </summary>
        public virtual GroupType GroupType
        {
            get { return default(GroupType); }
        }

        /// <summary>
        /// The parent group linked by the last tree build.
        /// </summary>
        public T Parent { get; set; }

        /// <summary>
        /// The cache of the groups of type T.
        /// </summary>
        public static CacheGroupCollection<T> Cache
        {
            get { return cache; }
        }

        public virtual void CommitChanges()
        {
            DbAddUpdate();
            cache.Set((T)this, true);
            CommitParentChanges(cache);
            CommitChildrenChanges();
        }

        /// <summary>
        /// Links this group with its parent and children from the group's cache.
        /// </summary>
        protected virtual void GetGroupTree()
        {
            GetGroupTree(cache, (T)this);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        #region Data access

        // The database calls of the concrete group type, used by the shared members below. The
        // static members call them on an empty instance.

        protected virtual void DbAddUpdate()
        {
            throw new NotSupportedException();
        }

        protected virtual DeletePermission DbCanDelete(long groupId)
        {
            throw new NotSupportedException();
        }

        protected virtual void DbDelete(long groupId)
        {
            throw new NotSupportedException();
        }

        protected virtual IEnumerable<T> DbGetAll()
        {
            throw new NotSupportedException();
        }

        protected virtual T DbGetById(long groupId)
        {
            throw new NotSupportedException();
        }

        protected virtual T DbGetByCode(string groupCode)
        {
            throw new NotSupportedException();
        }

        protected virtual T DbGetByName(string groupName)
        {
            throw new NotSupportedException();
        }

        public static DeletePermission RequestDelete(long groupId)
        {
            return new T().DbCanDelete(groupId);
        }

        public static void Delete(long groupId)
        {
            new T().DbDelete(groupId);
            cache.Remove(groupId);
        }

        /// <summary>
        /// Every group, with the tree links made.
        /// </summary>
        public static T[] GetAll()
        {
            List<T> groups = GetAllFlat();
            MakeGroupTree(groups, 0);
            return groups.ToArray();
        }

        public static List<T> GetAllFlat()
        {
            if (BusinessDomain.DataAccessProvider == null)
                return new List<T>();

            return new T().DbGetAll().ToList();
        }

        public static T GetById(long groupId)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            T group = new T().DbGetById(groupId);
            cache.Set(group);
            return group;
        }

        public static T GetByCode(string groupCode)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            T group = new T().DbGetByCode(groupCode);
            cache.Set(group);
            return group;
        }

        public static T GetByName(string groupName)
        {
            if (BusinessDomain.DataAccessProvider == null)
                return null;

            T group = new T().DbGetByName(groupName);
            cache.Set(group);
            return group;
        }

        #endregion

        #region ICacheableEntity

        public T GetEntityById(long entityId)
        {
            return GetById(entityId);
        }

        public T GetEntityByCode(string entityCode)
        {
            return GetByCode(entityCode);
        }

        public T GetEntityByName(string entityName)
        {
            return GetByName(entityName);
        }

        public IEnumerable<T> GetAllEntities()
        {
            return GetAllFlat();
        }

        #endregion

        #region Tree

        /// <summary>
        /// Links Parent and Children of every group in the list by their codes. Level is the depth
        /// of the groups the walk starts from (0 = roots).
        /// </summary>
        public static void MakeGroupTree(List<T> groups, int level)
        {
            var byCode = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            foreach (T group in groups)
            {
                group.Children.Clear();
                group.Parent = null;
                if (!string.IsNullOrEmpty(group.Code) && !byCode.ContainsKey(group.Code))
                    byCode.Add(group.Code, group);
            }

            int minLength = (level + 1) * CodeLevelLength;
            foreach (T group in groups)
            {
                string parentCode = group.ParentCode;
                if (parentCode == null || parentCode.Length < minLength)
                    continue;

                if (byCode.TryGetValue(parentCode, out T parent))
                {
                    group.Parent = parent;
                    parent.Children.Add(group);
                }
            }
        }

        /// <summary>
        /// Links group with its parent and its direct children as the cache holds them.
        /// </summary>
        protected static void GetGroupTree(CacheGroupCollection<T> cache, T group)
        {
            group.Children.Clear();
            group.Parent = null;

            string parentCode = group.ParentCode;
            if (parentCode != null)
                group.Parent = cache.GetByCode(parentCode);

            if (string.IsNullOrEmpty(group.Code))
                return;

            if (cache.ParentsLookup.TryGetValue(group.Code, out List<T> children))
                foreach (T child in children)
                    group.Children.Add(child);
        }

        /// <summary>
        /// The path of the group with the given id, made of the names from the root down, e.g.
        /// "Drinks\Juices". An unknown id gives an empty string.
        /// </summary>
        public static string GetPath<TGroup>(long groupId, CacheGroupCollection<TGroup> cache)
            where TGroup : GroupBase<TGroup>, ICacheableEntity<TGroup>, new()
        {
            TGroup group = cache.GetById(groupId);
            if (group == null)
                return string.Empty;

            var names = new List<string> { group.Name };
            string parentCode = group.ParentCode;
            while (parentCode != null)
            {
                TGroup parent = cache.GetByCode(parentCode);
                if (parent == null)
                    break;

                names.Insert(0, parent.Name);
                parentCode = parent.ParentCode;
            }

            return string.Join(PathSeparator.ToString(), names);
        }

        /// <summary>
        /// Finds the group with the given path, creating the missing groups of the path on the
        /// way. Returns null for an empty path.
        /// </summary>
        public static TGroup EnsureByPath<TGroup>(string path, CacheGroupCollection<TGroup> cache)
            where TGroup : GroupBase<TGroup>, ICacheableEntity<TGroup>, new()
        {
            if (string.IsNullOrWhiteSpace(path))
                return null;

            string[] parts = path.Split(new[] { PathSeparator, '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Trim())
                .Where(p => p.Length > 0)
                .ToArray();

            TGroup current = null;
            foreach (string part in parts)
            {
                string parentKey = current?.Code ?? string.Empty;
                cache.ParentsLookup.TryGetValue(parentKey, out List<TGroup> siblings);

                TGroup found = siblings?.FirstOrDefault(g => string.Equals(g.Name, part, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    found = new TGroup { Name = part, Code = GetNextChildCode(current?.Code, siblings) };
                    found.CommitChanges();
                }

                current = found;
            }

            return current;
        }

        /// <summary>
        /// The first free code under the given parent code (null for the roots).
        /// </summary>
        protected static string GetNextChildCode<TGroup>(string parentCode, IEnumerable<TGroup> siblings)
            where TGroup : GroupBase<TGroup>, ICacheableEntity<TGroup>, new()
        {
            parentCode = parentCode ?? string.Empty;
            int max = 0;
            if (siblings != null)
                foreach (TGroup sibling in siblings)
                {
                    if (sibling.Code == null || sibling.Code.Length != parentCode.Length + CodeLevelLength)
                        continue;

                    if (int.TryParse(sibling.Code.Substring(parentCode.Length), out int number) && number > max)
                        max = number;
                }

            return parentCode + (max + 1).ToString(new string('0', CodeLevelLength));
        }

        #endregion

        #region Commit helpers

        /// <summary>
        /// Called after the group was saved: a parent given by Parent but not saved yet is saved
        /// first, and the cache gets this group's saved state.
        /// </summary>
        protected void CommitParentChanges<TGroup>(CacheGroupCollection<TGroup> cache)
            where TGroup : GroupBase<TGroup>, ICacheableEntity<TGroup>, new()
        {
            if (Parent != null && Parent.Id <= 0)
                Parent.CommitChanges();

            GetGroupTree();
        }

        /// <summary>
        /// When the group's code changed, its children get the new code as their prefix and are
        /// saved too.
        /// </summary>
        protected void CommitChildrenChanges()
        {
            string oldCode = committedCode;
            committedCode = code;
            if (string.IsNullOrEmpty(oldCode) || string.Equals(oldCode, code, StringComparison.Ordinal))
                return;

            foreach (T child in Children.OfType<T>().ToList())
            {
                if (child.Code == null || !child.Code.StartsWith(oldCode, StringComparison.Ordinal))
                    continue;

                child.committedCode = child.Code;
                child.Code = code + child.Code.Substring(oldCode.Length);
                child.CommitChanges();
            }
        }

        #endregion
    }
}
