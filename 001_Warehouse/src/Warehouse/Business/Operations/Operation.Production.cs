using System.Linq;
using Warehouse.Business.Entities;
using Warehouse.Data;

namespace Warehouse.Business.Operations
{
    public partial class Operation<T1, T2>
    {
        /// <summary>
        /// For lines whose items are missing at the location and can be produced from a recipe,
        /// makes a complex production of the missing quantity first. Returns true when one was
        /// made.
        /// </summary>
        public bool AutomaticProduction(AutoProductionContext context = null)
        {
            if (context == null)
                context = new AutoProductionContext(locationId);

            bool produced = false;
            foreach (T1 detail in details)
            {
                if (detail.Sign >= 0 || !detail.ItemCanBeAutoProduced())
                    continue;

                double missing = detail.Quantity - Item.GetAvailability(detail.ItemId, locationId);
                if (missing <= 0)
                    continue;

                ComplexRecipe recipe = BusinessDomain.DataAccessProvider.GetAllComplexRecipesByProductId<ComplexRecipe>(detail.ItemId).FirstOrDefault();
                if (recipe == null)
                    continue;

                var production = new ComplexProduction { LocationId = locationId, PartnerId = partnerId, UserId = userId, Date = date };
                if (!production.AddRecipe(recipe, GetPriceGroup()))
                    continue;

                // The recipe is written for the quantity it produces of the item; it is scaled to
                // the missing quantity.
                double produces = production.Products.Where(p => p.ItemId == detail.ItemId).Sum(p => p.Quantity);
                if (produces <= 0)
                    continue;

                double factor = missing / produces;
                foreach (ComplexProductionDetail ingredient in production.Ingredients)
                    ingredient.Quantity *= factor;
                foreach (ComplexProductionDetail product in production.Products)
                    product.Quantity *= factor;

                production.Commit(context);
                produced = true;
            }

            return produced;
        }
    }
}
