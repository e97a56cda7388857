using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business.Entities;

namespace Warehouse.Business
{
    /// <summary>
    /// A right in the restriction tree (a menu entry, a button, a report). Each node knows which
    /// access levels it is denied to by default and the restrictions set per user; user id -1
    /// applies to everyone (e.g. a feature the connected device does not support). A right is
    /// granted only when the node and all its parents are granted.
    /// </summary>
    public class RestrictionNode
    {
        private const long AllUsersId = -1;
        private readonly Func<string> valueGetter;
        private readonly HashSet<UserAccessLevel> restrictedByDefault = new HashSet<UserAccessLevel>();
        private readonly Dictionary<long, UserRestrictionState> restrictions = new Dictionary<long, UserRestrictionState>();
        private readonly HashSet<long> loadedUsers = new HashSet<long>();
        private readonly List<RestrictionNode> children;
        private string value;

        public RestrictionNode(string name, Func<string> valueGetter, params RestrictionNode[] children)
        {
            Name = name;
            this.valueGetter = valueGetter;
            value = valueGetter != null ? valueGetter() : name;
            this.children = new List<RestrictionNode>(children ?? new RestrictionNode[0]);
        }

        /// <summary>
        /// The key of the right.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The caption, in the language of the moment the node was built or last translated.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        public List<RestrictionNode> Children
        {
            get { return children; }
        }

        /// <summary>
        /// Denies the right by default to the given access levels; returns this node for chaining.
        /// </summary>
        public RestrictionNode RestrictByDefaultFor(params UserAccessLevel[] levels)
        {
            foreach (UserAccessLevel level in levels)
                restrictedByDefault.Add(level);

            return this;
        }

        private IEnumerable<RestrictionNode> AllNodes()
        {
            yield return this;
            foreach (RestrictionNode child in children)
                foreach (RestrictionNode node in child.AllNodes())
                    yield return node;
        }

        public RestrictionNode FindNode(string name)
        {
            return AllNodes().FirstOrDefault(n => n.Name == name);
        }

        /// <summary>
        /// The nodes from this one down to the named node, or null when it is not in the tree.
        /// </summary>
        private List<RestrictionNode> FindPath(string name)
        {
            if (Name == name)
                return new List<RestrictionNode> { this };

            foreach (RestrictionNode child in children)
            {
                List<RestrictionNode> path = child.FindPath(name);
                if (path != null)
                {
                    path.Insert(0, this);
                    return path;
                }
            }

            return null;
        }

        /// <summary>
        /// Inserts the nodes as siblings right after the named node; false when it is not found.
        /// </summary>
        public bool InsertAfter(string name, params RestrictionNode[] nodes)
        {
            List<RestrictionNode> path = FindPath(name);
            if (path == null || path.Count < 2)
                return false;

            List<RestrictionNode> siblings = path[path.Count - 2].children;
            siblings.InsertRange(siblings.IndexOf(path[path.Count - 1]) + 1, nodes);
            return true;
        }

        /// <summary>
        /// Removes the named node with its children; false when it is not found.
        /// </summary>
        public bool RemoveNode(string name)
        {
            List<RestrictionNode> path = FindPath(name);
            if (path == null || path.Count < 2)
                return false;

            return path[path.Count - 2].children.Remove(path[path.Count - 1]);
        }

        public void SetRestriction(long userId, string name, UserRestrictionState state)
        {
            RestrictionNode node = FindNode(name);
            if (node == null)
                return;

            if (userId != AllUsersId)
                node.EnsureLoaded(userId);

            node.restrictions[userId] = state;
        }

        /// <summary>
        /// Whether the logged-in user has the named right. Names not in the tree are granted.
        /// </summary>
        public bool HasAccess(string name)
        {
            List<RestrictionNode> path = FindPath(name);
            if (path == null)
                return true;

            User user = BusinessDomain.LoggedInUser;
            foreach (RestrictionNode node in path)
                if (node.GetState(user.Id, user.UserLevel) != UserRestrictionState.Allowed)
                    return false;

            return true;
        }

        private UserRestrictionState GetState(long userId, UserAccessLevel level)
        {
            UserRestrictionState state;
            if (restrictions.TryGetValue(AllUsersId, out state) && state != UserRestrictionState.Allowed)
                return state;

            EnsureLoaded(userId);
            if (restrictions.TryGetValue(userId, out state))
                return state;

            return restrictedByDefault.Contains(level) ? UserRestrictionState.Restricted : UserRestrictionState.Allowed;
        }

        /// <summary>
        /// Reads the user's saved restrictions into the tree the first time they are needed.
        /// </summary>
        private void EnsureLoaded(long userId)
        {
            if (userId < 0 || loadedUsers.Contains(userId) || !BusinessDomain.IsDatabaseConnected)
                return;

            List<RestrictionNode> nodes = AllNodes().ToList();
            foreach (RestrictionNode node in nodes)
                node.loadedUsers.Add(userId);

            foreach (UserRestriction restriction in UserRestriction.GetByUser(userId))
            {
                RestrictionNode node = nodes.FirstOrDefault(n => n.Name == restriction.Name);
                if (node != null)
                    node.restrictions[userId] = restriction.State;
            }
        }

        /// <summary>
        /// Sets every right of the user to the default of the access level.
        /// </summary>
        public void ResetLevelRestrictions(long userId, UserAccessLevel level)
        {
            foreach (RestrictionNode node in AllNodes())
            {
                node.loadedUsers.Add(userId);
                node.restrictions[userId] = node.restrictedByDefault.Contains(level) ? UserRestrictionState.Restricted : UserRestrictionState.Allowed;
            }
        }

        /// <summary>
        /// Writes the restrictions of every user held in the tree to the database.
        /// </summary>
        public void SaveRestrictions()
        {
            foreach (RestrictionNode node in AllNodes())
                foreach (KeyValuePair<long, UserRestrictionState> pair in node.restrictions)
                    if (pair.Key >= 0)
                        new UserRestriction { UserId = pair.Key, Name = node.Name, State = pair.Value }.CommitChanges();
        }

        /// <summary>
        /// Drops the restrictions read or set so far, so the users' are read again from the database
        /// (and those set for everyone, such as the device's fiscal reports, are set again by the caller).
        /// </summary>
        public void ReloadRestrictions()
        {
            foreach (RestrictionNode node in AllNodes())
            {
                node.loadedUsers.Clear();
                node.restrictions.Clear();
            }
        }

        /// <summary>
        /// Takes the captions again in the current language.
        /// </summary>
        public void TranslateRecursive()
        {
            foreach (RestrictionNode node in AllNodes())
                if (node.valueGetter != null)
                    node.value = node.valueGetter();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
