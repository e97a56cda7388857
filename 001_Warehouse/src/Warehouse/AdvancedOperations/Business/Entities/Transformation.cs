namespace Warehouse.AdvancedOperations.Business.Entities
{
    using System;

    using Warehouse.Data;
    using Warehouse.Data.Model;

    /// <summary>
    /// Records one document being turned into another. Each property is mapped to a database column
    /// through its DbColumn attribute.
    /// </summary>
    public class Transformation
    {
        #region Fields

        private long _id;
        private OperationType _rootOperationType;
        /// <summary>
        /// Root is the first document in the chain, From is the source of this step and To is its
        /// result.
        /// </summary>
        private long _rootOperationId;
        private OperationType _fromOperationType;
        private long _fromOperationId;
        private OperationType _toOperationType;
        private long _toOperationId;
        private long _userId;
        private DateTime _timeStamp;
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the transformation id
        /// </summary>
        [DbColumn(DataField.Id)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets the root operation type
        /// </summary>
        [DbColumn(DataField.RootOperationType)]
        public OperationType RootOperationType
        {
            get { return _rootOperationType; }
            set { _rootOperationType = value; }
        }

        /// <summary>
        /// Gets the root operation id
        /// </summary>
        [DbColumn(DataField.RootOperationId)]
        public long RootOperationId
        {
            get { return _rootOperationId; }
            set { _rootOperationId = value; }
        }

        /// <summary>
        /// Gets the from operation type
        /// </summary>
        [DbColumn(DataField.FromOperationType)]
        public OperationType FromOperationType
        {
            get { return _fromOperationType; }
            set { _fromOperationType = value; }
        }

        /// <summary>
        /// Gets the from operation id
        /// </summary>
        [DbColumn(DataField.FromOperationId)]
        public long FromOperationId
        {
            get { return _fromOperationId; }
            set { _fromOperationId = value; }
        }

        /// <summary>
        /// Gets the to operation type
        /// </summary>
        [DbColumn(DataField.ToOperationType)]
        public OperationType ToOperationType
        {
            get { return _toOperationType; }
            set { _toOperationType = value; }
        }

        /// <summary>
        /// Gets the to operation id
        /// </summary>
        [DbColumn(DataField.ToOperationId)]
        public long ToOperationId
        {
            get { return _toOperationId; }
            set { _toOperationId = value; }
        }

        /// <summary>
        /// Gets the user requesting the transfomation
        /// </summary>
        [DbColumn(DataField.UserId)]
        public long UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// Gets the timestamp
        /// </summary>
        [DbColumn(DataField.TimeStamp)]
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// Commits any outstanding data for this transformation to the backend
        /// </summary>
        public Transformation CommitChanges()
        {
            // Saving is delegated to the shared data-access extender. The same instance is
            // returned so calls can be chained after creating or editing it.
            Configuration.DataProviderExtender.AddUpdateTransformation(this);
            return this;
        }

        /// <summary>
        ///     Gets all possible transformations
        /// </summary>
        public static LazyListModel<Transformation> GetAll()
        {
            // Results come back as a LazyListModel from the extender rather than a fully loaded
            // list.
            return Configuration.DataProviderExtender.GetAllTransformations<Transformation>();
        }

        /// <summary>
        ///     Gets a specific transformation
        /// </summary>
        /// <returns></returns>
        public static Transformation GetById(long id)
        {
            // The extender is asked for a Transformation by id, and the result is returned exactly
            // as the extender gives it.
            return Configuration.DataProviderExtender.GetTransformationById<Transformation>(id);
        }

        /// <summary>
        /// Deletes the specified transformation
        /// </summary>
        /// <param name="id"></param>
        public static void Delete(long id)
        {
            // Deletion is by id only, so no loaded instance is needed.
            Configuration.DataProviderExtender.DeleteTransformation(id);
        }

        #endregion
    }
}
