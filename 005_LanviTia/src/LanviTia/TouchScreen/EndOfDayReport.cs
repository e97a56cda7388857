/*
 * Runs an end-of-day report entity: manager and operator reports first need either a password
 * confirmation or a login by a user with the right permission, then the shifts of operators with
 * open work may be ended, each report id is printed under a progress dialog, and finally the shift
 * ends and the run is logged. The background body waits on the activity's proxy result event and
 * on a shared AutoResetEvent, so it can pause for login activities and UI-thread dialogs. Report
 * ids that TryPrintReport does not handle fall back to add-in actions found under an extension
 * path. CheckForOpenOrders blocks ending a user's day while that user still has restaurant orders.
 */
using Android.App;
using Android.Content;
using LanviTia.Activities;
using LanviTia.Controls;
using Mono.Addins;
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using Warehouse.Data;
using Warehouse.Data.Model;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Operations;
using Warehouse.TouchScreen;

namespace LanviTia.TouchScreen
{
	internal class EndOfDayReport : EndOfDayReportBase
	{
		/// <summary>
		/// Cache of add-in actions. It stays null until CustomActions is first read.
		/// </summary>
		private static List<Warehouse.Presentation.ICustomEndOfDayAction> customActions;
		public static List<Warehouse.Presentation.ICustomEndOfDayAction> CustomActions
		{
			get
			{
				if (customActions == null)
				{
					customActions = new List<Warehouse.Presentation.ICustomEndOfDayAction>();
					// Every type registered under this extension path in this assembly is created
					// through its parameterless constructor.
					foreach (Type type in Mono.Addins.ExtensionAttribute.GetAllTypes(typeof(EndOfDayReport).Assembly, "/Warehouse/Presentation/CustomEndOfDayAction"))
					{
						Warehouse.Presentation.ICustomEndOfDayAction custAction = null;
						try
						{
							custAction = Activator.CreateInstance(type) as Warehouse.Presentation.ICustomEndOfDayAction;
						}
						catch (Exception)
						{
							// A type whose constructor throws is skipped, so one failing add-in
							// does not stop the others. A type that does not implement the
							// interface yields null and is dropped below.
							continue;
						}
						if (custAction != null) customActions.Add(custAction);
					}
				}
				// The list is built once. Later reads return the same instance, even when it is
				// empty.
				return customActions;
			}
		}

		public EndOfDayReport(Entity entity)
			: base(entity)
		{
		}

		public void Run(BaseActivity context, long locationId)
		{
			// The WaitOne calls inside block whichever thread runs this body. They wait on work
			// posted with RunOnUiThread, so this body must not run on the UI thread.
			DataHelper.FireAndForget(() =>
			{
				if (entity.Type == "ItemManagerReport")
				{
					// When the layout allows manager reports, the current user only confirms their
					// password.
					if (LayoutConfigurationBase.AllowManagerEndOfDayReports)
					{
						var login = new Intent(context, typeof(Login));
						login.PutExtra("LoginAction", (int)Login.LoginAction.ConfirmPassword);
						context.ProxyCallStartActivityForResult(login);
						// Blocks until the Login activity returns. Any result other than Ok aborts
						// the whole run.
						context.ProxyCallActivityResultEvent.WaitOne();
						if (context.ProxyCallResultCode != Result.Ok) return;
					}
					else
					{
						// Otherwise another user must log in through impersonation. The returned
						// userId (-1 when absent) must resolve to a cached user who holds the
						// manager permission.
						ComponentHelper.ShowAlertAndWait(context, () => Translator.GetString("A user with permission to run manager end of day report needs to login."));
						var login = new Intent(context, typeof(Login));
						login.PutExtra("LoginAction", (int)Login.LoginAction.Impersonate);
						context.ProxyCallStartActivityForResult(login);
						context.ProxyCallActivityResultEvent.WaitOne();
						if (context.ProxyCallResultCode != Result.Ok) return;
						long loggedInUserId = context.ProxyCallResultData.GetLongExtra("userId", -1);
						User loggedInUser = User.Cache.GetById(loggedInUserId);
						bool allowed = loggedInUser != null && loggedInUser.HasAccess("mnuOperTouchScreenManagerEndOfDayReports");
						if (!allowed)
						{
							ComponentHelper.ShowAlertAndWait(context, () => Translator.GetString("You don't have permission to run a manager end of day report."));
							return;
						}
					}
				}
				// The same gate as above applies to operator reports, using the operator
				// permission key.
				if (entity.Type == "ItemOperatorReport")
				{
					if (LayoutConfigurationBase.AllowOperatorEndOfDayReports)
					{
						var login = new Intent(context, typeof(Login));
						login.PutExtra("LoginAction", (int)Login.LoginAction.ConfirmPassword);
						context.ProxyCallStartActivityForResult(login);
						context.ProxyCallActivityResultEvent.WaitOne();
						if (context.ProxyCallResultCode != Result.Ok) return;
					}
					else
					{
						ComponentHelper.ShowAlertAndWait(context, () => Translator.GetString("A user with permission to run operator end of day report needs to login."));
						var login = new Intent(context, typeof(Login));
						login.PutExtra("LoginAction", (int)Login.LoginAction.Impersonate);
						context.ProxyCallStartActivityForResult(login);
						context.ProxyCallActivityResultEvent.WaitOne();
						if (context.ProxyCallResultCode != Result.Ok) return;
						long loggedInUserId = context.ProxyCallResultData.GetLongExtra("userId", -1);
						User loggedInUser = User.Cache.GetById(loggedInUserId);
						bool allowed = loggedInUser != null && loggedInUser.HasAccess("mnuOperTouchScreenOperatorEndOfDayReports");
						if (!allowed)
						{
							ComponentHelper.ShowAlertAndWait(context, () => Translator.GetString("You don't have permission to run an operator end of day report."));
							return;
						}
					}
				}

				// This event is shared by every UI-thread hop below. Each Set is paired with one
				// WaitOne, so it is reset before it is reused.
				AutoResetEvent waitHandle = new AutoResetEvent(false);
				CustomProgressDialog progress = null;

				if (entity.ReportIds.Contains((int)Actions.EndShift))
				{
					if (entity.Type == "ItemManagerReport")
					{
						// Collects the operators who have non-deleted sales at this location, as
						// (name, user id) pairs.
						DataQuery query = ReportProvider.CreateDataQuery();
						query.Filters.Add(new DataFilter(DataFilterLogic.Equals, DataField.StrgId) { Values = new object[] { locationId } });
						query.Filters.Add(new DataFilter(DataFilterLogic.NotEquals, DataField.OpnState) { Values = new object[] { OperationOption.Deleted } });
						var operators = new List<Tuple<string, long>>();
						var pos = Sale.GetAll(query);
						if (pos.Count > 0)
						{
							operators = pos.GroupBy(s => s.UserName)
								.Select(g => new Tuple<string, long>(g.Key, g.First().UserId))
								.OrderBy(n => n.Item2)
								.ToList();
						}
						// Merges in operators with restaurant orders at any Location entity. Union
						// drops pairs that match in both name and id, and the result is ordered by
						// id. For example, sales give (A,3) and orders give (A,3),(B,1), so the
						// list is [(B,1),(A,3)].
						var restaurants = RestaurantOrder.Get((long?)null, null, null);
						if (restaurants.Count > 0)
						{
							var allLocations = new HashSet<long>(Entity.Get()
								.Where(e => e.Type == "Location")
								.Select(e => e.EntityId));
							operators = restaurants
								.Where(o => allLocations.Contains(o.LocationId))
								.GroupBy(o => o.UserName)
								.Select(g => new Tuple<string, long>(g.Key, g.First().UserId))
								.Union(operators)
								.OrderBy(n => n.Item2)
								.ToList();
						}
						if (operators.Count > 0)
						{
							bool endTheDay = false;
							((Activity)context).RunOnUiThread(() =>
							{
								new AlertDialog.Builder(context)
									.SetMessage(string.Format(Translator.GetString("Please, ask the following operators to run an end of day report, before ending the day for the location:{0}"), "\n\n" + string.Join("\n", operators)))
									.SetPositiveButton(Translator.GetString("Close"), new EventHandler<DialogClickEventArgs>((sender, args) => waitHandle.Set()))
									.SetNeutralButton(Translator.GetString("End the day for these operators"), new EventHandler<DialogClickEventArgs>((sender, args) =>
									{
										endTheDay = true;
										waitHandle.Set();
									}))
									.Show();
							});
							waitHandle.WaitOne();

							// Close aborts the run. Only the neutral button goes on to end these
							// operators' day.
							if (!endTheDay) return;
							bool continueEndDay = true;
							foreach (var o in operators)
							{
								// An operator with open orders is skipped, but the loop still ends
								// the other operators' shifts before the run aborts.
								if (!CheckForOpenOrders(context, o.Item2))
								{
									continueEndDay = false;
									continue;
								}
								EndShift(locationId: null, userId: o.Item2);
							}
							if (!continueEndDay) return;
						}
					}
					if (entity.Type == "ItemOperatorReport")
					{
						// An operator report stops here if the logged-in user still has open
						// orders.
						if (!CheckForOpenOrders(context, BusinessDomain.LoggedInUser.Id)) return;
					}
				}

				ApplicationDomain.AcquireWakeLock(interval: 30000);
				try
				{
					((Activity)context).RunOnUiThread(() =>
					{
						progress = CustomProgressDialog.Create(context, Translator.GetString("Printing report..."));
						progress.Show();
						waitHandle.Set();
					});
					// Waits until the dialog exists before printing. The callbacks still use ?.
					// because the finally block sets progress to null.
					waitHandle.WaitOne();
					foreach (var reportId in entity.ReportIds)
					{
						Action<string> progressAction = (m) =>
							((Activity)context).RunOnUiThread(() => progress?.SetTitle(m));
						Action<double> reportProgressAction = (p) =>
							((Activity)context).RunOnUiThread(() => progress?.SetProgressWithText(p));

						// Built-in reports are tried first. An id that TryPrintReport rejects is
						// matched to a custom action by Type, and an id with no match is skipped.
						if (!TryPrintReport((Actions)reportId, progressAction, locationId, reportProgressAction))
						{
							var customReport = CustomActions.FirstOrDefault(c => c.Type == reportId);
							if (customReport != null)
							{
								((Activity)context).RunOnUiThread(() => progress?.SetTitle(customReport.ProgressMessage));
								customReport.Run(locationId, (p) => ((Activity)context).RunOnUiThread(() => progress?.SetProgressWithText(p)));
							}
						}
					}
				}
				finally
				{
					((Activity)context).RunOnUiThread(() =>
					{
						// Runs even when printing throws. The wait below ensures the dialog is
						// dismissed before the shift ends and the run is logged.
						progress?.Dismiss();
						progress = null;
						waitHandle.Set();
					});
					waitHandle.WaitOne();
				}

				if (entity.ReportIds.Contains((int)Actions.EndShift))
				{
					ComponentHelper.ShortToast(context, Translator.GetString("Processing operations..."));
					// The shift ends after printing. For manager reports it is scoped to the
					// location, and for operator reports to the logged-in user. Any other entity
					// type passes null for both.
					EndShift(
						locationId: entity.Type == "ItemManagerReport" ? locationId : (long?)null,
						userId: entity.Type == "ItemOperatorReport" ? BusinessDomain.LoggedInUser.Id : (long?)null
					);
				}
				// Only a run that reaches the end is logged. Runs that return early log nothing.
				ApplicationLogEntry.AddNew(string.Format(Translator.GetString("End of day report was run ({0})"), entity.Name));
			});
		}

		/// <summary>
		/// Returns true when the user has no restaurant orders. Otherwise it shows the distinct
		/// locations in sorted order, waits for the alert to close, and returns false.
		/// </summary>
		private static bool CheckForOpenOrders(BaseActivity context, long userId)
		{
			List<string> locations = new List<string>();
			var orders = RestaurantOrder.Get((long?)null, null, userId);
			if (orders.Count > 0)
			{
				locations = orders
					.GroupBy(o => o.Location)
					.Select(g => g.Key)
					.OrderBy(l => l)
					.ToList();
			}
			if (locations.Count == 0) return true;
			ComponentHelper.ShowAlertAndWait(context, () => string.Format(Translator.GetString("Please, before ending the day, finish the orders at locations:{0}"), "\n\n" + string.Join("\n", locations)));
			return false;
		}
	}
}
