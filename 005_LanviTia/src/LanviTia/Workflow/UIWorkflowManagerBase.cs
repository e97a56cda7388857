/*
 * Picks and prepares the UI workflow manager for the configured localization. The static
 * constructor builds one shared instance per known localization. Create instantiates
 * LockedWorkflowManagerType if it is set; otherwise it reuses the shared instance whose code
 * matches the configuration, or makes a new Global manager. Initialize then undoes the
 * restrictions, reports and product name that a previous manager recorded in shared static state.
 * ValidateDatabase checks every user and device on a background task against the business-layer
 * workflow with the same localization code, and calls onSuccess only when no errors were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Business.Reporting;
using Warehouse.Data;
using Android.Content;
using Android.App;   
using System.Threading;

namespace LanviTia.Workflow
{
  public abstract class UIWorkflowManagerBase
  {
    private static readonly UIWorkflowManagerBase[] allWorkflowManagers;
    /// <summary>
    /// Names of restriction and report nodes added by a manager. These lists are static so that the
    /// next manager's Initialize can remove them.
    /// </summary>
    protected static readonly List<string> addedRestrictions;
    protected static readonly List<string> addedReports;

    /// <summary>
    /// The product name saved before a manager changed it; null means there is nothing to restore.
    /// </summary>
    protected static string originalProductFullName;

    public static UIWorkflowManagerBase[] AllWorkflowManagers
    {
      get
      {
        return allWorkflowManagers;
      }
    }


    public abstract string LocalizationCode { get; }

    /// <summary>
    /// When set, Create ignores the localization code and builds a new instance of this type with
    /// its parameterless constructor.
    /// </summary>
    public static Type LockedWorkflowManagerType { get; set; }

    static UIWorkflowManagerBase()
    {
      addedRestrictions = new List<string>();
      addedReports = new List<string>();

      allWorkflowManagers = new UIWorkflowManagerBase[]
      {
        new UIWorkflowManagerGlobal(),
        new UIWorkflowManagerBulgariaSUPTO()
      };
    }

    /// <summary>
    /// Overrides that skip this base call leave the previous manager's tree nodes and product name
    /// in place.
    /// </summary>
    protected virtual void Initialize()
    {
      foreach (var restriction in addedRestrictions)
      {
        BusinessDomain.RestrictionTree.RemoveNode(restriction);
      }
      addedRestrictions.Clear();

      foreach (var report in addedReports)
      {
        ApplicationDomain.ReportsTree.RemoveNode(report);
      }
      addedReports.Clear();

      if(originalProductFullName != null)
      {
        DataHelper.ProductFullName = originalProductFullName;
        originalProductFullName = null;
      }
    }

    public void ValidateDatabase(Activity context, Action onSuccess)
    {
      // Runs off the calling thread, so onSuccess is also invoked on that background thread.
      DataHelper.FireAndForget(() =>
      {
        // Check for user validation errors
        var workflow = WorkflowManagerBase.AllWorkflowManagers.FirstOrDefault(w => w.LocalizationCode == LocalizationCode);
        // With no matching business workflow, the method returns without calling onSuccess.
        if (workflow == null)
          return;

        bool hadErrors = false;
        var errors = new System.Text.StringBuilder();
        foreach(var user in User.GetAll())
        {
          workflow.UserValidate(user, args =>
          {
            errors.Append("\n" + user.Name + " : " + args.Message);
            return false;
          });
        }

        // One event serves both dialogs: an AutoResetEvent resets after releasing each WaitOne, so
        // it can be set and waited on again.
        var waitEvent = new AutoResetEvent(false);

        if (errors.Length > 0)
        {
          context.RunOnUiThread(() =>
          {
            new AlertDialog.Builder(context)
              .SetMessage(Translator.GetString("Please correct the errors for these users:") + errors.ToString())
              .SetPositiveButton(Translator.GetString("OK"), (sender, args) =>
              {
                waitEvent.Set();
              })
              .Show();
          });
          waitEvent.WaitOne();
          hadErrors = true;
        }

        // Cleared so that device errors are not mixed with the user errors already shown.
        errors.Clear();

        var devices = Device.GetAll();
        for(int i = 0; i < devices.Length; i++)
        {
          var device = devices[i];
          workflow.DeviceValidate(device, args =>
          {
            errors.Append("\n" + device.Name + " : " + args.Message);
            return false;
          });
        }

        if (errors.Length > 0)
        {
          context.RunOnUiThread(() =>
          {
            new AlertDialog.Builder(context)
              .SetMessage(Translator.GetString("Please correct the errors for these devices:") + errors.ToString())
              .SetPositiveButton(Translator.GetString("OK"), (sender, args) =>
              {
                waitEvent.Set();;
              })
              .Show();
          });
          waitEvent.WaitOne();
          hadErrors = true;
        }

        // Continue
        if (!hadErrors)
          onSuccess();
      });
    }

    protected UIWorkflowManagerBase()
    {
    }

    public static UIWorkflowManagerBase Create()
    {
      if(LockedWorkflowManagerType != null)
      {
        var manager = (UIWorkflowManagerBase)Activator.CreateInstance(LockedWorkflowManagerType);
        manager.Initialize();
        return manager;
      }

      string localizationCode = BusinessDomain.AppConfiguration.LocalizationCode;
      // Only a code matching a shared instance reuses it; any other code gets a fresh Global
      // instance on each call.
      var activeManager = allWorkflowManagers.FirstOrDefault(w => w.LocalizationCode == localizationCode) ?? new UIWorkflowManagerGlobal();
      activeManager.Initialize();
      return activeManager;
    }

  }
}
