/*
 * Represents a restaurant order request whose header-level properties are scoped to one location,
 * partner and user. On save, each string value is tagged with "location-partner:user:", and the
 * tag is stripped again on load. Properties load lazily once and are split between the header and
 * each detail by detail id. Commit saves the operation and its properties in one read-committed
 * transaction. Annulling clears the details and commits, and on rejection it can first call back a
 * stored URI in the background.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using System.Net.Http;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Data.Model;

namespace Warehouse.Business.Operations
{
    public class RestaurantOrderRequest : OperationWithPropertiesBase<RestaurantOrderRequestDetail>
    {
        public RestaurantOrderRequest()
        {
            this.operationType = OperationType.RestaurantOrderRequest;
            this.Details = new BindList<RestaurantOrderRequestDetail>();
            this.BasePricesOnPricePlusVAT = true;
        }

        public override List<OperationProperty> Properties
        {
            get
            {
                this.LoadProperties();
                return this.properties;
            }
        }

        /// <summary>
        /// True when every detail has a positive ItemId; an empty detail list also gives true.
        /// </summary>
        public bool IsItemsOrder
        {
            get => this.Details.All(detail => detail.ItemId > 0L);
        }

        public override void Commit()
        {
            // A pending edit that the domain accepts ends the commit here, before any transaction
            // is opened.
            if (this.isPendingEdit && BusinessDomain.RequestOperationEdit(this))
                return;
            using (DbTransaction dbTransaction = new DbTransaction(BusinessDomain.DataAccessProvider, IsolationLevel.ReadCommitted))
            {
                dbTransaction.SnapshotObject(this, false);
                bool flag = true;
                // Only new operations whose type sorts below DeliveryNoteIn get a fresh id here.
                // Every other case counts as an update and first loads the existing properties.
                if (this.State == OperationState.New && this.operationType < OperationType.DeliveryNoteIn)
                {
                    this.detailsLoaded = true;
                    this.id = BusinessDomain.DataAccessProvider.CreateNewOperationId(this.operationType, this.locationId, this.State);
                    flag = false;
                }
                else
                    this.LoadAllProperties();
                BusinessDomain.DataAccessProvider.AddUpdateOperation<RestaurantOrderRequestDetail>(this, this.details, false, ItemsManagementType.Disabled, false);
                // The second argument is true only for an existing operation whose detail
                // quantities sum to zero, which an empty detail list also gives.
                this.CommitProperties(true, flag && Number.IsZero(this.details.Sum<RestaurantOrderRequestDetail>(detail => detail.Quantity)));
                this.AfterOperationSaved(flag);
                dbTransaction.Complete();
            }
        }

        private void LoadProperties()
        {
            // Runs once: after the first call the properties list is cached, and later calls
            // return at once.
            if (this.properties != null)
                return;
            List<OperationProperty> operationPropertyList;
            if (this.id > 0L)
            {
                // With location 5, partner 12 and user 3 the pattern is "^5-12:3:". Only header
                // properties tagged for exactly that combination are kept, and their tag is
                // stripped.
                string pattern = string.Format("^{0}-{1}:{2}:", this.locationId.ToString((IFormatProvider)CultureInfo.InvariantCulture), this.partnerId.ToString((IFormatProvider)CultureInfo.InvariantCulture), this.userId.ToString((IFormatProvider)CultureInfo.InvariantCulture));
                operationPropertyList = OperationProperty.GetAll(new OperationType?(this.operationType), new long?(this.id));
                this.properties = operationPropertyList.Where<OperationProperty>((Func<OperationProperty, bool>)(property => property.StringValue != null && Regex.IsMatch(property.StringValue, pattern) && !property.OperationDetailId.HasValue)).Select<OperationProperty, OperationProperty>(property => this.AfterPropertyLoad(property)).ToList<OperationProperty>();
            }
            else
            {
                operationPropertyList = new List<OperationProperty>();
                this.properties = operationPropertyList;
            }
            // Details are matched by OperationDetailId against the full unfiltered list, so their
            // values keep any tag. For a new operation they get empty lists.
            foreach (RestaurantOrderRequestDetail request in this.details.Where<RestaurantOrderRequestDetail>(detail => !detail.HasLoadedProperties))
            {
                // Copied into a local that the filter lambda captures.
                RestaurantOrderRequestDetail detailCopy = request;
                request.Properties = operationPropertyList.Where<OperationProperty>(property => property.OperationDetailId.HasValue && property.OperationDetailId.GetValueOrDefault() == detailCopy.DetailId).ToList<OperationProperty>();
            }
            foreach (RestaurantOrderRequestDetail request in this.additionalDetails.Where<RestaurantOrderRequestDetail>(detail => !detail.HasLoadedProperties))
            {
                RestaurantOrderRequestDetail additionalDetailCopy = request;
                request.Properties = operationPropertyList.Where<OperationProperty>(property => property.OperationDetailId.HasValue && property.OperationDetailId.GetValueOrDefault() == additionalDetailCopy.DetailId).ToList<OperationProperty>();
            }
        }

        public override void LoadAllProperties()
        {
            this.LoadProperties();
        }

        public override void BeforePropertyCommit(OperationProperty property)
        {
            string str = string.Format("{0}-{1}:{2}", this.locationId.ToString((IFormatProvider)CultureInfo.InvariantCulture), this.partnerId.ToString((IFormatProvider)CultureInfo.InvariantCulture), this.userId.ToString((IFormatProvider)CultureInfo.InvariantCulture));
            // A null value becomes the bare tag "5-12:3:". A value already starting with
            // digits-digits:digits plus any character is kept unchanged; otherwise "abc" becomes
            // "5-12:3:abc".
            if (property.StringValue == null)
                property.StringValue = str + ":";
            else if (!Regex.IsMatch(property.StringValue, "^\\d+-\\d+:\\d+."))
                property.StringValue = str + ":" + property.StringValue;
        }

        /// <summary>
        /// Removes the leading "digits-digits:digits:" tag. "5-12:3:abc" becomes "abc".
        /// </summary>
        public override void AfterPropertyCommit(OperationProperty property)
        {
            if (property.StringValue == null)
                return;
            property.StringValue = Regex.Replace(property.StringValue, "^\\d+-\\d+:\\d+:", "");
        }

        public void Annul(bool accepted)
        {
            // Writes one log entry per distinct non-zero reference document id, labelled by
            // whether the request was accepted.
            foreach (long operationId in this.details.Select<RestaurantOrderRequestDetail, long>(detail => detail.ReferenceDocumentId).Where<long>(referenceId => referenceId != 0L).Distinct<long>())
                InternalLogEntry.AddNew(string.Format("MobRez:{0} {1}", (object)operationId.ToString((IFormatProvider)CultureInfo.InvariantCulture), (object)(accepted ? "Prihvaćena" : "Odbijena")));
            if (!accepted)
            {
                // On rejection, a stored response URI that parses as absolute is requested with
                // GET inside DataHelper.FireAndForget. Exceptions from that request are logged,
                // not rethrown.
                string stringPropertyValue = this.GetStringPropertyValue("AndroidResponseUri");
                if (!string.IsNullOrWhiteSpace(stringPropertyValue) && Uri.TryCreate(stringPropertyValue, UriKind.Absolute, out Uri uri))
                    DataHelper.FireAndForget((Action)(() =>
                    {
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            httpClient.SendAsync(new HttpRequestMessage()
                            {
                                Method = HttpMethod.Get,
                                RequestUri = uri
                            }).Wait();
                        }
                        catch (Exception ex)
                        {
                            ErrorHandling.LogError(string.Format("MobRez:RejectCallback:Failed:{0}", (object)uri), ErrorSeverity.Error);
                            ErrorHandling.LogException(ex, (Operation)null, ErrorSeverity.Error);
                        }
                        finally
                        {
                            httpClient.Dispose();
                        }
                    }));
            }
            this.Annul();
        }

        public override void Annul()
        {
            // Commits right after clearing, so the cleared state is saved through the normal
            // Commit path.
            this.ClearDetails(true);
            this.Commit();
        }

        public static IManageableListModel<RestaurantOrderRequest> Get(long? locationId, long? customerId, long? userId, long? requestId = null, DateTime? requestDate = null)
        {
            // requestDate is cut to its date part before the query, and each returned request then
            // loads its details.
            IManageableListModel<RestaurantOrderRequest> restaurantOrderRequests = BusinessDomain.DataAccessProvider.GetRestaurantOrderRequests<RestaurantOrderRequest>(locationId, customerId, userId, requestId, (DateTime?)requestDate?.Date);
            foreach (RestaurantOrderRequest operation in (IEnumerable<RestaurantOrderRequest>)restaurantOrderRequests)
                operation.LoadDetails(false);
            return restaurantOrderRequests;
        }

        /// <summary>
        /// Lets the Select in LoadProperties strip the tag from each loaded value through
        /// AfterPropertyCommit.
        /// </summary>
        private OperationProperty AfterPropertyLoad(OperationProperty property)
        {
            this.AfterPropertyCommit(property);
            return property;
        }
    }
}
