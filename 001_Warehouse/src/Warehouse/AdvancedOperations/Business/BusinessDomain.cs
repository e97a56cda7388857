using System;
using Android.Business;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.Data;

namespace Warehouse.AdvancedOperations.Business
{
    /// <summary>
    /// Inside the Warehouse.AdvancedOperations namespaces "Business.BusinessDomain" and
    /// "BusinessDomain" name this class; it forwards to <see cref="Warehouse.Business.BusinessDomain"/>.
    /// </summary>
    public static class BusinessDomain
    {
        /// <summary>
        /// Each member reads or writes the Warehouse.Business.BusinessDomain value on every call,
        /// so nothing is cached here.
        /// </summary>
        public static AndroidConfigurationHolder AppConfiguration
        {
            get { return Warehouse.Business.BusinessDomain.AppConfiguration; }
        }

        public static DataProvider DataAccessProvider
        {
            get { return Warehouse.Business.BusinessDomain.DataAccessProvider; }
        }

        public static User LoggedInUser
        {
            get { return Warehouse.Business.BusinessDomain.LoggedInUser; }
            // Setting the user here sets it on Warehouse.Business.BusinessDomain for the whole
            // program.
            set { Warehouse.Business.BusinessDomain.LoggedInUser = value; }
        }

        public static RestrictionNode RestrictionTree
        {
            get { return Warehouse.Business.BusinessDomain.RestrictionTree; }
        }

        public static DateTime Now
        {
            get { return Warehouse.Business.BusinessDomain.Now; }
        }

        public static DateTime Today
        {
            get { return Warehouse.Business.BusinessDomain.Today; }
        }

        public static bool RequestOperationEdit(Operation operation)
        {
            return Warehouse.Business.BusinessDomain.RequestOperationEdit(operation);
        }
    }
}
