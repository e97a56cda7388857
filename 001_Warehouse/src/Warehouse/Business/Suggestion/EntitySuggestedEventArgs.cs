using System;

namespace Warehouse.Business.Suggestion
{
    /// <summary>
    /// Carries the entity a suggestion proposes (null when the user is to browse for one).
    /// </summary>
    public class EntitySuggestedEventArgs : EventArgs
    {
        public EntitySuggestedEventArgs(object entity)
        {
            Entity = entity;
        }

        public object Entity { get; private set; }
    }
}
