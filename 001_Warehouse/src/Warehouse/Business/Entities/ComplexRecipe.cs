using System.Collections.Generic;
using System.Linq;
using Warehouse.Data;

namespace Warehouse.Business.Entities
{
    /// <summary>
    /// A recipe of a complex production: the ingredients used and the products made, each with its
    /// quantity. Recipes are kept as operations of type <see cref="OperationType.COMPLEX"/>; the
    /// operation number is the recipe id.
    /// </summary>
    public class ComplexRecipe
    {
        /// <summary>
        /// Recipes read by id, kept until a clear is requested (for example when a sync brings
        /// changed recipes).
        /// </summary>
        public class RecipeCache
        {
            private readonly Dictionary<long, ComplexRecipe> recipes = new Dictionary<long, ComplexRecipe>();

            public ComplexRecipe GetById(long id)
            {
                lock (recipes)
                {
                    if (recipes.TryGetValue(id, out ComplexRecipe cached))
                        return cached;
                }

                ComplexRecipe recipe = BusinessDomain.DataAccessProvider.GetComplexRecipeById<ComplexRecipe>(id);
                if (recipe == null)
                    return null;

                // The rows are read now, so the cached recipe does not go back to the database.
                recipe.Ingredients.Count();
                recipe.Products.Count();

                lock (recipes)
                    recipes[id] = recipe;

                return recipe;
            }

            public void ClearRequest()
            {
                lock (recipes)
                    recipes.Clear();
            }
        }

        private static readonly RecipeCache cache = new RecipeCache();

        private List<ComplexRecipeDetail> ingredients;
        private List<ComplexRecipeDetail> products;

        public static RecipeCache Cache
        {
            get { return cache; }
        }

        [DbColumn(DataField.OperationNumber)]
        public long Id { get; set; } = -1;

        /// <summary>
        /// The items the recipe uses.
        /// </summary>
        public List<ComplexRecipeDetail> Ingredients
        {
            get { return ingredients ?? (ingredients = LoadDetails(false)); }
        }

        /// <summary>
        /// The items the recipe makes.
        /// </summary>
        public List<ComplexRecipeDetail> Products
        {
            get { return products ?? (products = LoadDetails(true)); }
        }

        private List<ComplexRecipeDetail> LoadDetails(bool productRows)
        {
            if (Id <= 0 || BusinessDomain.DataAccessProvider == null)
                return new List<ComplexRecipeDetail>();

            return BusinessDomain.DataAccessProvider.GetComplexRecipeDetails<ComplexRecipeDetail>(Id, productRows).ToList();
        }

        public static ComplexRecipe GetById(long id)
        {
            return cache.GetById(id);
        }
    }
}
