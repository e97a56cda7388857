namespace Warehouse.Business.Entities
{
    /// <summary>
    /// The answer of a RequestDelete: Yes, or the reason why the entity may not be deleted.
    /// </summary>
    public enum DeletePermission
    {
        Yes = 0,
        /// <summary>The entity is used in operations.</summary>
        Used,
        /// <summary>The entity is referenced by other data and is in use right now.</summary>
        CurrentEntityIsUsed,
        /// <summary>The entity is the current one (e.g. the logged-in user) and cannot go.</summary>
        DeletingCurrentNotAllowed,
        /// <summary>The item is a material that recipes need.</summary>
        MaterialRequired,
        /// <summary>The item is a material that no recipe needs, but it is in recipes.</summary>
        MaterialNotRequired,
        RequiredDependentDataDeletionIsNotPermitted,
        SoftDeletionIsNotPermitted,
        Denied_HasReferences,
        Denied_DeleteIgnoreSet,
        Denied_Unknown
    }
}
