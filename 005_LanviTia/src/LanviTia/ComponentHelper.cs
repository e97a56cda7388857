/*
 * Extension helpers for the Android screens. They convert between dips and pixels, bind annotated
 * fields to views by reflection, fill and restore spinners through SpinnerItemAdapter, show toasts
 * and blocking dialogs, and build intents that return to the Root activity. They also convert
 * colours and geometry, and copy content URIs and user profiles through temporary files. The
 * spinner helpers depend on Load or LoadState having installed a SpinnerItemAdapter; otherwise
 * GetSelectedValue, GetSelectedText and SetSelectedValue return null or false. Serialize and
 * DeserializeUserProfile form a pair: one writes under "profile" or "profileFile", the other reads
 * both keys and deletes any temp file it consumes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using LanviTia.Activities;
using LanviTia.Adapters;
using LanviTia.Reporting;
using Refractored.Fab;
using Newtonsoft.Json;
using Warehouse.Business;
using static Warehouse.Business.BusinessDomain;
using Warehouse.Business.Geometry;
using Warehouse.Component;
using Warehouse.Component.Documenting;
using Warehouse.Component.Managers;
using Warehouse.Data;
using Warehouse.Data.DataBinding;
using Warehouse.Sync.Common;
using Android.Media;
using Android.Database;
using Android.Support.V4.Content;
using Android.Util;
using Android.Support.V4.App;
using AlertDialog = Android.App.AlertDialog;
using Color = Android.Graphics.Color;
using Debug = System.Diagnostics.Debug;
using AsyncTask = Android.OS.AsyncTask;
using Uri = Android.Net.Uri;
using Fragment = Android.Support.V4.App.Fragment;
using Path = System.IO.Path;

namespace LanviTia
{
    static class ComponentHelper
    {
        public static void SetTitle(this IMenuItem menu, string title)
        {
            menu.SetTitle(new Java.Lang.String(title));
        }

        /// <summary>
        /// Divides by the screen density and adds 0.5 before the int cast truncates, so positive
        /// values round to the nearest dip: 45 px at density 1.5 gives 30 + 0.5, which truncates to
        /// 30.
        /// </summary>
        public static int ToDips(this Context context, int pixels)
        {
            return (int)((pixels / context.Resources.DisplayMetrics.Density) + 0.5f);
        }
        /// <summary>
        /// Multiplies by density with the same round-half-up step: 15 dips at density 1.5 gives
        /// 22.5 + 0.5 = 23 pixels.
        /// </summary>
        public static int ToPixels(this Context context, int dips)
        {
            return (int)((dips * context.Resources.DisplayMetrics.Density) + 0.5f);
        }
        /// <summary>
        /// The same conversion written from the number: 10.ToPixels(context).
        /// </summary>
        public static int ToPixels(this int dips, Context context)
        {
            return context.ToPixels(dips);
        }
        /// <summary>
        /// Same rounding as the Context overload, but it reads the metrics through the fragment's
        /// Resources, which the support library only provides while the fragment is attached to a
        /// context.
        /// </summary>
        public static int ToDips(this Fragment context, int pixels)
        {
            return (int)((pixels / context.Resources.DisplayMetrics.Density) + 0.5f);
        }
        public static int ToPixels(this Fragment context, int dips)
        {
            return (int)((dips * context.Resources.DisplayMetrics.Density) + 0.5f);
        }

        /// <summary>
        /// The owner's members are resolved against this view's hierarchy, so the owner can be a
        /// fragment or holder object while root is the layout it inflated.
        /// </summary>
        public static void LinkWidgets(this View root, object owner)
        {
            LinkWidgets(owner, root.FindViewById);
        }


        public static void LinkWidgets(this Activity root)
        {
            LinkWidgets(root, root.FindViewById);
        }


        /// <summary>
        /// Walks the owner's fields and properties and assigns to each one marked with
        /// AndroidViewAttribute the view whose Resource.Id constant has exactly the member's name.
        /// </summary>
        private static void LinkWidgets(object root, Func<int, View> findViewById)
        {
            // DeclaredOnly limits the scan to members declared on the runtime type itself, so
            // annotated members inherited from a base class are not linked.
            foreach (var member in root.GetType().GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if ((member.MemberType == MemberTypes.Field) || (member.MemberType == MemberTypes.Property))
                {
                    AndroidViewAttribute attr = null;
                    foreach (var item in member.GetCustomAttributes(false))
                    {
                        attr = item as AndroidViewAttribute;
                        if (attr != null)
                        {
                            break;
                        }
                    }

                    if (attr != null)
                    {
                        // The lookup is by name: a field called okButton resolves to
                        // Resource.Id.okButton. A member with no id of that name is skipped and
                        // keeps its current value.
                        var field = typeof(Resource.Id).GetField(member.Name);
                        if (field != null)
                        {
                            var resource = (int)field.GetValue(null);
                            // FindViewById yields null when the id is not in the hierarchy, and
                            // that null is then assigned to the member.
                            var view = findViewById(resource);
                            // If the assignment throws, for example when the member's type does
                            // not accept the found view, the exception is swallowed and the member
                            // keeps its old value.
                            try
                            {
                                var fi = member as FieldInfo;
                                if (fi != null)
                                {
                                    fi.SetValue(root, view);
                                }

                                else
                                {
                                    var pi = member as PropertyInfo;
                                    if (pi != null)
                                    {
                                        pi.SetValue(root, view, null);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the value list and the text list from the same source, then installs a new
        /// SpinnerItemAdapter. When valueMember or textMember is null, the row's own Value is used
        /// for that list.
        /// </summary>
        public static void Load(this Spinner spinner, Context context, object source, string valueMember = null,
            string textMember = null, object selected = null)
        {
            // Passed by ref so that the first GetListFromObject call creates the BindManager and
            // the second call reuses it, keeping both lists in the same row order.
            BindManager bManager = null;
            var values = GetListFromObject(ref bManager, source, valueMember);
            var texts = GetListFromObject(ref bManager, source, textMember);
            var adapter = new SpinnerItemAdapter(context, values, texts);
            spinner.Adapter = adapter;
            // With zero or one item, no selection is set and the spinner keeps the adapter's
            // default position.
            if (values.Count > 1)
            {
                spinner.SetSelection(GetSelectedRow(bManager, valueMember, selected));
            }
        }

        private static List<object> GetListFromObject(ref BindManager bManager, object source, string valueMember)
        {
            bManager = bManager ?? new BindManager(source);
            int i;
            var res = new List<object>();
            if (!string.IsNullOrEmpty(valueMember))
            {
                for (i = 0; i < bManager.Rows.Count; i++)
                {
                    res.Add(bManager.Rows[i][valueMember]);
                }
            }
            else
            {
                for (i = 0; i < bManager.Rows.Count; i++)
                {
                    res.Add(bManager.Rows[i].Value);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the index of the first row whose value, compared as a string, equals the
        /// requested value, or 0 when none does.
        /// </summary>
        private static int GetSelectedRow(BindManager bManager, string valueMember, object selectedValue)
        {
            var svalue = selectedValue?.ToString();
            for (int i = 0; i < bManager.Rows.Count; i++)
            {
                object value;
                // The named column is used only when the manager reports named columns; otherwise
                // each row's Value is compared even if valueMember was given.
                if (bManager.Columns.NamedColumns && !string.IsNullOrEmpty(valueMember))
                {
                    value = bManager.Rows[i][valueMember];
                }
                else
                {
                    value = bManager.Rows[i].Value;
                }

                var val = value?.ToString();
                // Because both sides go through ToString, a selected int 3 matches a row value of
                // 3 or "3". A null selection matches only a row whose value is null.
                if (val == svalue)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns null when the spinner's adapter is not a SpinnerItemAdapter; otherwise the
        /// adapter resolves the value at the current selection.
        /// </summary>
        public static object GetSelectedValue(this Spinner spinner)
        {
            var adapter = spinner.Adapter as SpinnerItemAdapter;
            if (adapter == null)
            {
                return null;
            }

            return adapter.GetSelectedValue(spinner);
        }
        public static object GetSelectedText(this Spinner spinner)
        {
            var adapter = spinner.Adapter as SpinnerItemAdapter;
            if (adapter == null)
            {
                return null;
            }

            return adapter.GetSelectedText(spinner);
        }

        /// <summary>
        /// Returns false, leaving the selection untouched, when there is no SpinnerItemAdapter or
        /// the adapter reports a negative index for the value.
        /// </summary>
        public static bool SetSelectedValue(this Spinner spinner, object value)
        {
            var adapter = spinner.Adapter as SpinnerItemAdapter;
            if (adapter == null)
            {
                return false;
            }

            var idx = adapter.GetIndexOfValue(value);
            if (idx < 0)
            {
                return false;
            }

            spinner.SetSelection(idx);

            return true;
        }

        /// <summary>
        /// Writes three keys that share the prefix, and LoadState reads them back with the same
        /// prefix, so both calls must use matching prefixes.
        /// </summary>
        public static void SaveState(this Spinner spinner, Bundle outState, string prefix)
        {
            if (spinner == null)
            {
                return;
            }

            // The position is stored before the adapter check, so a spinner without an adapter
            // still saves its selection.
            outState.PutInt(prefix + "Selection", spinner.SelectedItemPosition);
            var adapter = (SpinnerItemAdapter)spinner.Adapter;
            if (adapter == null)
            {
                return;
            }

            outState.PutString(prefix + "Values", JsonConvert.SerializeObject(adapter.ValuesList));
            outState.PutString(prefix + "Texts", JsonConvert.SerializeObject(adapter.TextsList));
        }

        /// <summary>
        /// Rebuilds the adapter from the JSON lists that SaveState stored and restores the saved
        /// position. Any failure, such as a missing key, is swallowed and leaves the spinner as it
        /// was.
        /// </summary>
        public static void LoadState(this Spinner spinner, Bundle bundle, string prefix, Context context)
        {
            if (spinner == null)
            {
                return;
            }

            try
            {
                // Values are read back as List<object>, so Json.NET picks their runtime types: an
                // int saved as 5 returns as a long 5.
                spinner.Adapter = new SpinnerItemAdapter(context,
                    JsonConvert.DeserializeObject<List<object>>(bundle.GetString(prefix + "Values")),
                    JsonConvert.DeserializeObject<List<string>>(bundle.GetString(prefix + "Texts")));
                spinner.SetSelection(bundle.GetInt(prefix + "Selection"));
            }
            catch (System.Exception)
            {

            }
        }

        internal static void LongToast(this Context activity, string text)
        {
            ApplicationDomain.Invoke(() => Toast.MakeText(activity, text, ToastLength.Long).Show());
        }

        internal static void ShortToast(this Context activity, string text)
        {
            ApplicationDomain.Invoke(() => Toast.MakeText(activity, text, ToastLength.Short).Show());
        }

        /// <summary>
        /// Blocks the calling thread until OK is pressed, so it must be called from a background
        /// thread. On the UI thread, the wait would block the thread that delivers the button
        /// click.
        /// </summary>
        internal static void ShowAlertAndWait(this Activity activity, System.Func<string> getMessage)
        {
            var waitHandle = new System.Threading.ManualResetEvent(false);
            activity.RunOnUiThread(() =>
            {
                // getMessage runs on the UI thread when the dialog is built, not on the calling
                // thread.
                new AlertDialog.Builder(activity).SetMessage(getMessage())
                    .SetNeutralButton(
                        Translator.GetString(
                            "OK"),
                        (object sender, DialogClickEventArgs args) => { waitHandle.Set(); }).Show();
            });
            waitHandle.WaitOne();
        }

        /// <summary>
        /// Blocks like ShowAlertAndWait and returns true only when Yes is pressed; No returns
        /// false.
        /// </summary>
        internal static bool ShowQuestionAndWait(this Activity activity, System.Func<string> getMessage)
        {
            var waitHandle = new System.Threading.ManualResetEvent(false);
            var result = false;
            activity.RunOnUiThread(() =>
            {
                new AlertDialog.Builder(activity).SetMessage(getMessage())
                            .SetPositiveButton(Translator.GetString("Yes"), (object sender, DialogClickEventArgs args) =>
                            {
                                // The result is set before the handle is signalled, so the value
                                // read after WaitOne reflects the pressed button.
                                result = true;
                                waitHandle.Set();
                            })
                            .SetNegativeButton(Translator.GetString("No"), (object sender, DialogClickEventArgs args) => { waitHandle.Set(); }).Show();
            });
            waitHandle.WaitOne();
            return result;
        }

        /// <summary>
        /// These builders only create the intent, and the caller must start it. The boolean extra
        /// tells Root which flow was requested.
        /// </summary>
        internal static Intent DoLogin(this Context context)
        {
            var intent = new Intent(context, typeof(Root));
            // ClearTop with SingleTop makes Android drop any activities above an existing Root and
            // deliver this intent to that instance instead of creating a new one.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("doLogin", true);
            return intent;
        }

        internal static Intent DoConnectError(this Context context)
        {
            var intent = new Intent(context, typeof(Root));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("doConnectError", true);
            return intent;
        }

        internal static Intent DoChooseWorkstation(this Context context)
        {
            var intent = new Intent(context, typeof(Root));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("doChooseWorkstation", true);
            return intent;
        }

        internal static Intent DoChangeDatabase(this Context context)
        {
            // The hardware state is cleared when the intent is built, even if the caller never
            // starts it.
            DeviceManager.HardwareInitialized = false;
            DeviceManager.BasicHardwareInitialized.Reset();
            var intent = new Intent(context, typeof(Root));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("doDatabase", true);
            return intent;
        }

        internal static Intent DoUpgradeDatabase(this Context context, long loggedUid)
        {
            var intent = new Intent(context, typeof(Root));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("doUpgradeDatabase", true);
            // The logged-in user id travels with the request as a long extra.
            intent.PutExtra("loggedUid", loggedUid);
            return intent;
        }

        /// <summary>
        /// Resolves a theme attribute to a colour. If the attribute does not resolve to a colour,
        /// GetColor returns its default of 0.
        /// </summary>
        internal static Color GetColorFromAttribute(this Context context, int attrResource)
        {
            var typedValue = new TypedValue();
            var array = context.ObtainStyledAttributes(typedValue.Data, new int[] { attrResource });
            var color = array.GetColor(0, 0);

            // The TypedArray must be recycled after use; the colour has already been copied out.
            array.Recycle();
            return color;
        }

        internal static Color GetColorFromResource(this Context context, int resource)
        {
            return new Color(ContextCompat.GetColor(context, resource));
        }

        internal static void MakeDark(this ImageView image, Context context)
        {
            // SrcAtop paints the gray only over pixels the image already covers, so transparent
            // areas stay transparent.
            image.SetColorFilter(GetColorFromResource(context, Resource.Color.flat_gray), PorterDuff.Mode.SrcAtop);
        }

        /// <summary>
        /// Collects matching descendants depth-first in child order. The root itself is never
        /// included, and a root that is not a ViewGroup yields an empty list.
        /// </summary>
        internal static List<T> GetAllChildViews<T>(this View root) where T:View
        {
            var views = new List<T>();
            var container = root as ViewGroup;
            if (container == null)
            {
                return views;
            }

            for (int i = 0; i < container.ChildCount; i++)
            {
                var child = container.GetChildAt(i);
                if (child is T tt)
                {
                    views.Add(tt);
                }
                // The search also descends into matched children, so a matching view nested inside
                // another matching view is returned after its parent.
                views.AddRange(child.GetAllChildViews<T>());
            }

            return views;

        }

        /// <summary>
        /// Attaches to each report filter the first data filter that covers the same set of fields.
        /// Report filters without a match are left unchanged.
        /// </summary>
        public static void SetDataFilters(this List<ReportFilterBase> filters, List<DataFilter> dataFilters)
        {
            foreach (var filter in filters)
            {
                var fields = filter.FilteredFields;
                // Order is ignored, so fields [a, b] match [b, a]. Intersect removes duplicates,
                // so fields [a, a] give a count of 1 against a length of 2 and match nothing.
                var match = dataFilters.FirstOrDefault(f => f.FilteredFields.Length == fields.Length && f.FilteredFields.Intersect(fields).Count() == fields.Length);
                if (match != null)
                {
                    filter.SetDataFilter(match);
                }
            }

        }

        public static void StartForegroundServiceCompat<T>(this Context context, Bundle args = null) where T : Service
        {
            var intent = new Intent(context, typeof(T));
            if (args != null)
            {
                intent.PutExtras(args);
            }

            // From Android 8.0 a background start must go through StartForegroundService, and the
            // service then has to call StartForeground shortly after it starts.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                context.StartForegroundService(intent);
            }
            else
            {
                context.StartService(intent);
            }
            
        }

        /// <summary>
        /// Copies the content behind the URI into a new temporary file and returns its path, which
        /// the caller then owns. It returns null when the URI is null or no descriptor could be
        /// opened.
        /// </summary>
        public static string GetLocalTempFile(this Uri uri, Activity context)
        {
            if (uri == null)
            {
                return null;
            }

            var instream = context.ContentResolver?.OpenFileDescriptor(uri, "r");
            if (instream == null)
            {
                return null;
            }
            using (var fileDescriptor = instream.FileDescriptor)
            {
                // GetTempFileName creates an empty file with a unique name, and the stream below
                // then fills it.
                var rnd = new Java.IO.File(System.IO.Path.GetTempFileName());
                using (var inputStream = new Java.IO.FileInputStream(fileDescriptor))
                using (var outputStream = new Java.IO.FileOutputStream(rnd))
                {
                    byte[] buffer = new byte[1024];
                    int len;
                    // Java's Read returns -1 at end of stream, so the loop stops on any result
                    // that is not positive.
                    while ((len = inputStream.Read(buffer)) > 0)
                    {
                        outputStream.Write(buffer, 0, len);
                    }
                }

                return rnd.Path;
            }
        }
        /// <summary>
        /// Same copy as GetLocalTempFile but into a path the caller chooses. It returns true only
        /// after the whole stream has been written.
        /// </summary>
        public static bool CopyToLocalFile(this Uri uri, Activity context, string targetFilePath)
        {
            if (uri == null)
            {
                return false;
            }

            var instream = context.ContentResolver?.OpenFileDescriptor(uri, "r");
            if (instream == null)
            {
                return false;
            }
            using (var fileDescriptor = instream.FileDescriptor)
            {
                using (var inputStream = new Java.IO.FileInputStream(fileDescriptor))
                using (var targetFile = new Java.IO.File(targetFilePath))
                using (var outputStream = new Java.IO.FileOutputStream(targetFile))
                {
                    byte[] buffer = new byte[1024];
                    int len;
                    while ((len = inputStream.Read(buffer)) > 0)
                    {
                        outputStream.Write(buffer, 0, len);
                    }
                }
                return true;
            }
        }

        public static string GetFileName(this Uri uri, Activity context)
        {
            if (uri == null)
            {
                return null;
            }

            // The descriptor is opened only to confirm the URI is readable; null is returned when
            // it cannot be opened.
            var instream = context.ContentResolver?.OpenFileDescriptor(uri, "r");
            if (instream == null)
            {
                return null;
            }

            var returnCursor = context.ContentResolver.Query(uri, null, null, null, null);
            try
            {
                if (returnCursor != null && returnCursor.MoveToFirst())
                {
                    // Takes the display name from the first row of the query, and returns null
                    // when the cursor is null or empty.
                    return returnCursor.GetString(returnCursor.GetColumnIndex(OpenableColumns.DisplayName));
                }
            }
            finally
            {
                returnCursor?.Close();
            }

            return null;
        }

        public static Color ToAndroidColor(this ColorD color)
        {
            // Expects channel values from 0 to 1 and scales them to 0–255, truncating: 0.5 becomes
            // 127.
            return new Color((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255));
        }

        /// <summary>
        /// Center and Right map directly; Left and any other value fall back to Paint.Align.Left.
        /// </summary>
        public static Paint.Align ToPaintAlign(this HorizontalAlignment align)
        {
            switch (align)
            {
                case HorizontalAlignment.Center:
                    return Paint.Align.Center;
                case HorizontalAlignment.Right:
                    return Paint.Align.Right;
                default:
                    return Paint.Align.Left;
            }
        }

        public static Layout.Alignment ToLayoutAlignment(this HorizontalAlignment align)
        {
            switch (align)
            {
                case HorizontalAlignment.Center:
                    return Layout.Alignment.AlignCenter;
                case HorizontalAlignment.Right:
                    // AlignOpposite is the end edge of the text direction, which is the right side
                    // for left-to-right text.
                    return Layout.Alignment.AlignOpposite;
                default:
                    return Layout.Alignment.AlignNormal;
            }
        }

        /// <summary>
        /// Each edge is scaled and then truncated toward zero: Left 10.7 with xScale 2 gives 21.4,
        /// which becomes 21.
        /// </summary>
        public static Rect ToRect(this RectangleD rect, double xScale = 1, double yScale = 1)
        {
            return new Rect((int)(rect.Left * xScale), (int)(rect.Top * yScale), (int)(rect.Right * xScale), (int)(rect.Bottom * yScale));
        }

        public static void Serialize(this UserProfileDescription profile, Intent intent)
        {
            var serialized = JsonConvert.SerializeObject(profile);
            // Profiles longer than 100,000 characters of JSON go to a temp file, and only its path
            // travels in the intent. Large extras can exceed Android's binder transaction limit.
            if (serialized.Length > 100000)
            {
                // TOO BIG ?! Put in a temp file ...
                var tmpPath = Path.GetTempFileName();
                File.WriteAllText(tmpPath, serialized);
                intent.PutExtra("profileFile", tmpPath);
            }
            else
            {
                intent.PutExtra("profile", serialized);
            }
        }

        /// <summary>
        /// Same size rule as the Intent overload, writing into saved instance state under the same
        /// two keys.
        /// </summary>
        public static void Serialize(this UserProfileDescription profile, Bundle outState)
        {
            var serialized = JsonConvert.SerializeObject(profile);
            if (serialized.Length > 100000)
            {
                // TOO BIG ?! Put in a temp file ...
                var tmpPath = Path.GetTempFileName();
                File.WriteAllText(tmpPath, serialized);
                outState.PutString("profileFile", tmpPath);
            }
            else
            {
                outState.PutString("profile", serialized);
            }
        }

        /// <summary>
        /// Reads a profile written by either Serialize overload. It returns null when neither
        /// source holds any data.
        /// </summary>
        public static UserProfileDescription DeserializeUserProfile(Intent intent, Bundle bundle)
        {
            // For each key the bundle is checked first and the intent second. A restored instance
            // state therefore wins over the launching intent.
            var serialized = bundle?.GetString("profile") ?? intent?.GetStringExtra("profile");
            var profileFile = bundle?.GetString("profileFile") ?? intent?.GetStringExtra("profileFile");
            if (!string.IsNullOrEmpty(profileFile))
            {
                serialized = File.ReadAllText(profileFile);
                // The temp file is deleted as soon as it is read, so a profile stored by file can
                // be restored only once.
                File.Delete(profileFile);
            }

            return !string.IsNullOrWhiteSpace(serialized) ? JsonConvert.DeserializeObject<UserProfileDescription>(serialized) : null;
        }
    }
}
