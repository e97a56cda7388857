/*
 * Resolves location, customer and item ids through their caches. When a cache lookup returns null,
 * the first Entity record that points at that id with a matching type is deleted, and null is
 * still returned to the caller.
 */
using System;
using System.Linq;
using Warehouse.Business.Entities;

namespace Warehouse.TouchScreen
{
    internal static class EntityCache
    {
        public static Location GetLocation(long locationId)
        {
            var result = Location.Cache.GetById(locationId);

            if (result == null)
            {
                DeleteEntity(locationId,
                    e => e.Type == nameof(Location) || e.Type == "LocationGroup");
            }

            return result;
        }

        public static Partner GetCustomer(long partnerId)
        {
            var result = Partner.Cache.GetById(partnerId);

            if (result == null)
            {
                DeleteEntity(partnerId, e => e.Type == "Customer");
            }

            return result;
        }

        public static Item GetItem(long itemId)
        {
            // Negative ids return null at once, so they cause no cache lookup and no Entity
            // deletion.
            if (itemId < 0)
            {
                return null;
            }

            var result = Item.Cache.GetById(itemId);

            if (result == null)
            {
                DeleteEntity(itemId, e => e.Type == nameof(Item));
            }

            return result;
        }

        private static void DeleteEntity(long entityId, Func<Entity, bool> p)
        {
            // Filters by id first, then the predicate picks the first record of a matching type,
            // so at most one record is deleted per call.
            var brokenEntity = Entity.Get(true).Where(e => e.EntityId == entityId).FirstOrDefault(p);

            if (brokenEntity != null)
            {
                Entity.Delete(brokenEntity.Id);
            }
        }
    }
}
