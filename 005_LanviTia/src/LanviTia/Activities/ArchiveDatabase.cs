/*
 * Exports and imports the SQLite database file and the autosave file through the Android document
 * picker. Each click handler first runs EnsurePermissions on a background task. That method asks
 * an owner to confirm the password, or asks anyone else to log in as a user holding a specific
 * access right, and only then launches a create-document or open-document intent. The picker's
 * answer returns to OnActivityResult, which branches by request code. The export codes stream the
 * local file into the chosen document, while the shared import code decides by file name whether
 * the picked file replaces the autosave or becomes a database file in the common app-data folder.
 * The database rows are shown only when the data access provider is the SQLite one, and the copy
 * and archive rows are always hidden.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using LanviTia.Controls;
using Warehouse.Business;
using Warehouse.Business.Entities;
using Warehouse.Data;
using Com.Refractored.FabLib;
using Java.Util;
using LanviTia.Adapters;
using Android.Database;
using Warehouse.Data.SQLite;
using Warehouse.Business.Operations;
using Android;
using Android.Animation;
using Java.Security;
using Android.Provider;
using Android.Icu.Text;
using SQLiteProvider = Warehouse.Data.SQLite.DataProvider;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_settings")]
    class ArchiveDatabase : BaseActivity
    {
        /// <summary>
        /// Both import actions use this request code, so OnActivityResult tells them apart only by
        /// the picked file's name.
        /// </summary>
        const int CHOOSE_FILE_REQUEST_CODE = 1;
        const string AUTOSAVE_EXPORT_MIME_TYPE = "application/json";
        const string DATABASE_EXPORT_MIME_TYPE = "application/octet-stream";
        /// <summary>
        /// Exported database files get this extension in place of their own. On import, a name
        /// ending with it marks the file as a database, and the extension is swapped to .db3.
        /// </summary>
        const string DATABASE_EXPORT_EXTENSION = ".bin";
        /// <summary>
        /// The request codes must differ from each other and from CHOOSE_FILE_REQUEST_CODE, because
        /// OnActivityResult branches on them and hands any other code to the base class.
        /// </summary>
        const int CHOOSE_DATABASE_EXPORT_FILE_REQUEST_CODE = 222;
        const int CHOOSE_AUTOSAVE_EXPORT_FILE_REQUEST_CODE = 333;

        /// <summary>
        /// OnCreate uses these layout view fields only after SetNavigatedContentView has set the
        /// archivedatabase layout.
        /// </summary>
        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblSaveToStorage;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private View divLoadFromStorage;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblLoadFromStorage;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblSaveAutoSaveToStorage;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblLoadAutoSaveFromStorage;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private View divCopySelectedData;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private LinearLayout lilCopySelectedData;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblCopySelectedData;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblCopySelectedDataSub;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private View divArchive;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private LinearLayout lilArchive;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblArchive;

        [AndroidView]
        [Obfuscation(Feature = "renaming")]
        private TextView lblArchiveSub;

        protected override string PageName
        {
            get
            {
                return "Archive Database";
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // When AutoLoginUser returns true, the method stops here without setting a layout, so
            // none of the view fields below are touched.
            if (AutoLoginUser())
            {
                return;
            }

            SetNavigatedContentView(Resource.Layout.archivedatabase);

            // The cast yields null for any provider that is not the SQLite one. The two database
            // rows are then hidden, so their click handlers, which dereference sqliteProvider,
            // cannot be clicked.
            SQLiteProvider sqliteProvider = BusinessDomain.DataAccessProvider as SQLiteProvider;

            lblSaveToStorage.Visibility = sqliteProvider != null ? ViewStates.Visible : ViewStates.Gone;
            lblSaveToStorage.Text = Translator.GetString("Export the database to external storage");
            lblSaveToStorage.Click += (sender, args) =>
            {
                EnsurePermissions(() =>
                {
                    // The public Downloads folder is created if it is missing and is passed as the
                    // picker's initial location.
                    Java.IO.File directory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
                    directory.Mkdirs();

                    var currentDatabaseFile = sqliteProvider.GetDataFile();

                    Intent intent = new Intent(Intent.ActionCreateDocument);
                    intent.AddCategory(Intent.CategoryOpenable);
                    intent.SetType(DATABASE_EXPORT_MIME_TYPE);
                    // The suggested name keeps the current database file's base name and replaces
                    // its extension, so a data file named shop.db3 is offered as shop.bin.
                    intent.PutExtra(Intent.ExtraTitle, Path.ChangeExtension(Path.GetFileName(currentDatabaseFile), DATABASE_EXPORT_EXTENSION));
                    intent.PutExtra(DocumentsContract.ExtraInitialUri, new Java.Net.URI(directory.Path));

                    // The chosen document's URI comes back to OnActivityResult under
                    // CHOOSE_DATABASE_EXPORT_FILE_REQUEST_CODE, and the copy happens there.
                    StartActivityForResult(intent, CHOOSE_DATABASE_EXPORT_FILE_REQUEST_CODE);
                });
            };

            divLoadFromStorage.Visibility = sqliteProvider != null ? ViewStates.Visible : ViewStates.Gone;
            lblLoadFromStorage.Text = Translator.GetString("Import database from external storage");
            lblLoadFromStorage.Click += (sender, args) =>
            {
                EnsurePermissions(() =>
                {
                    Intent intent = new Intent(Intent.ActionOpenDocument);
                    // The picker offers documents of the octet-stream type. The result shares
                    // CHOOSE_FILE_REQUEST_CODE with the autosave import.
                    intent.SetType(DATABASE_EXPORT_MIME_TYPE);

                    StartActivityForResult(intent, CHOOSE_FILE_REQUEST_CODE);
                });
            };

            lblSaveAutoSaveToStorage.Text = Translator.GetString("Export the autosave to external storage");
            lblSaveAutoSaveToStorage.Click += (sender, args) =>
            {
                EnsurePermissions(() =>
                {
                    string fileToCopy = StoragePaths.AutosaveFile;

                    // The picker opens only when the autosave file exists locally. Otherwise a
                    // toast reports it and no intent is started.
                    if (System.IO.File.Exists(fileToCopy))
                    {
                        Java.IO.File directory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
                        directory.Mkdirs();
                        
                        Intent intent = new Intent(Intent.ActionCreateDocument);
                        intent.AddCategory(Intent.CategoryOpenable);
                        intent.SetType(AUTOSAVE_EXPORT_MIME_TYPE);
                        // The suggested document name equals the autosave file's own name, which
                        // the import branch compares against to recognize an autosave.
                        intent.PutExtra(Intent.ExtraTitle, Path.GetFileName(fileToCopy));
                        intent.PutExtra(DocumentsContract.ExtraInitialUri, new Java.Net.URI(directory.Path));

                        StartActivityForResult(intent, CHOOSE_AUTOSAVE_EXPORT_FILE_REQUEST_CODE);
                    }
                    else
                    {
                        LongToast(Translator.GetString("No autosave file exists!"));
                    }
                });
            };

            lblLoadAutoSaveFromStorage.Text = Translator.GetString("Import autosave from external storage");
            lblLoadAutoSaveFromStorage.Click += (sender, args) =>
            {
                EnsurePermissions(() =>
                {
                    Intent intent = new Intent(Intent.ActionOpenDocument);
                    // Uses the same request code as the database import; the picked file's name
                    // decides which import runs.
                    intent.SetType(AUTOSAVE_EXPORT_MIME_TYPE);

                    StartActivityForResult(intent, CHOOSE_FILE_REQUEST_CODE);
                });
            };

            // The copy and archive rows get translated texts, but they are hidden in every case.
            divCopySelectedData.Visibility = ViewStates.Gone;
            lilCopySelectedData.Visibility = ViewStates.Gone;
            lblCopySelectedData.Text = Translator.GetString("Copy selected data to a new database");
            lblCopySelectedDataSub.Text = Translator.GetString("Requires a Pro license");

            divArchive.Visibility = ViewStates.Gone;
            lilArchive.Visibility = ViewStates.Gone;
            lblArchive.Text = Translator.GetString("Archive and retain selected data", "Database");
            lblArchiveSub.Text = Translator.GetString("Requires a Pro license");
            
        }

        /// <summary>
        /// Runs the checks on a background task via DataHelper.FireAndForget, because it blocks on
        /// ProxyCallActivityResultEvent while the Login activity is shown. As a result, action also
        /// runs off the UI thread, and it runs only when every check passes.
        /// </summary>
        private void EnsurePermissions(System.Action action)
        {
            DataHelper.FireAndForget(() =>
            {
                // A saved owner account only confirms its password. Any Login result other than Ok
                // ends the task here, and action is not run.
                if (BusinessDomain.LoggedInUser.IsSaved &&
                    BusinessDomain.LoggedInUser.UserLevel == UserAccessLevel.Owner)
                {
                    Intent managerLoginIntent = new Intent(this, typeof(Login));
                    managerLoginIntent.PutExtra("LoginAction", (int)Login.LoginAction.ConfirmPassword);
                    ProxyCallStartActivityForResult(managerLoginIntent);
                    ProxyCallActivityResultEvent.WaitOne();

                    if (ProxyCallResultCode != Result.Ok)
                    {
                        return;
                    }
                }
                else
                {
                    // Any other user is first told that only owners may proceed and is then asked
                    // to log in as another user. That login must succeed, and the returned user
                    // must hold the mnuOperTouchScreenManagerEndOfDayReports access right.
                    ComponentHelper.ShowAlertAndWait(this, () => Translator.GetString("Only owners can manage the database archives!"));

                    Intent managerLoginIntent = new Intent(this, typeof(Login));
                    managerLoginIntent.PutExtra("LoginAction", (int)Login.LoginAction.Impersonate);
                    ProxyCallStartActivityForResult(managerLoginIntent);
                    ProxyCallActivityResultEvent.WaitOne();

                    if (ProxyCallResultCode != Result.Ok)
                    {
                        return;
                    }

                    // The Login result carries the user id in the "userId" extra, with -1 used
                    // when it is missing. An unknown id gives a null user, which counts as no
                    // access.
                    var managerUser = User.Cache.GetById(ProxyCallResultData.GetLongExtra("userId", -1));
                    var hasAccess = managerUser != null && managerUser.HasAccess(nameof(Resource.Id.mnuOperTouchScreenManagerEndOfDayReports));

                    if (!hasAccess)
                    {
                        ComponentHelper.ShowAlertAndWait(this, () => Translator.GetString("You don't have permission to run a manager end of day report."));
                        return;
                    }
                }

                action();
            });
        }

        /// <summary>
        /// Each picker branch returns without doing anything when the picker was cancelled, that
        /// is, when resultCode is not Ok.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == CHOOSE_FILE_REQUEST_CODE)
            {
                if (resultCode != Result.Ok)
                {
                    return;
                }

                var androidUri = data.Data;
                
                DataHelper.FireAndForget(() =>
                {
                    // Only the picked document's file name is used. It forms the destination path
                    // in CommonAppDataFolder and, when compared with the autosave file's name,
                    // selects the branch. For example, picking shop.bin gives
                    // CommonAppDataFolder/shop.bin, which later becomes shop.db3.
                    var fileName = Path.GetFileName(ComponentHelper.GetFileName(androidUri, this));
                    string fullDestinationPath = Path.Combine(StoragePaths.CommonAppDataFolder, fileName);

                    //Autosave selected
                    if (fileName == Path.GetFileName(StoragePaths.AutosaveFile))
                    {
                        try
                        {
                            // Holds AutoSavePageState.FileLock while the destination file is
                            // deleted and rewritten, so other code taking that lock never sees a
                            // half-written file. The cache is invalidated afterwards so that the
                            // imported content is read again, and a fresh login is started.
                            lock (AutoSavePageState.FileLock)
                            {
                                if (System.IO.File.Exists(fullDestinationPath))
                                {
                                    System.IO.File.Delete(fullDestinationPath);
                                }

                                ComponentHelper.CopyToLocalFile(androidUri, this, fullDestinationPath);
                            }

                            AutoSavePageState.InvalidateCache();

                            LongToast(Translator.GetString("Autosave imported successfully!"));
                            StartActivity(ComponentHelper.DoLogin(this));
                        }
                        catch(Exception e)
                        {
                            ComponentHelper.ShowAlertAndWait(this, () => Translator.GetString("An error occurred importing the autosave!"));
                            ErrorHandling.LogException(e);
                        }
                    }
                    else if (fileName.EndsWith(DATABASE_EXPORT_EXTENSION))
                    {
                        try
                        {
                            //add normal extension to allow the app to detect the file as database file
                            fullDestinationPath = Path.ChangeExtension(fullDestinationPath, ".db3");

                            //Ask to overwrite an existing file
                            if (System.IO.File.Exists(fullDestinationPath))
                            {
                                // On Yes, the existing file is deleted and replaced, and the
                                // SQLite provider then reconnects. On No, the existing file is
                                // kept unchanged.
                                if (ComponentHelper.ShowQuestionAndWait(this, () => string.Format(Translator.GetString("A database file {0} already exists. Overwrite?"), fileName)))
                                {
                                    var dataProvider = BusinessDomain.DataAccessProvider as SQLiteProvider;

                                    System.IO.File.Delete(fullDestinationPath);
                                    ComponentHelper.CopyToLocalFile(androidUri, this, fullDestinationPath);

                                    if (dataProvider != null)
                                    {
                                        dataProvider.TryConnect();
                                    }
                                }
                            }
                            else
                            {
                                // When no file with that name exists, the picked document is
                                // copied in without any question or reconnect.
                                ComponentHelper.CopyToLocalFile(androidUri, this, fullDestinationPath);
                            }

                            LongToast(Translator.GetString("Database imported successfully!"));
                        }
                        catch (Exception e)
                        {
                            ComponentHelper.ShowAlertAndWait(this, () => Translator.GetString("An error occurred importing the database!"));
                            ErrorHandling.LogException(e);
                        }
                    }
                    else
                    {
                        LongToast(Translator.GetString("Invalid file type selected!"));
                    }
                });
            }
            else if (requestCode == CHOOSE_DATABASE_EXPORT_FILE_REQUEST_CODE)
            {
                if (resultCode != Result.Ok)
                {
                    return;
                }

                // Copies the current database file into the chosen document on the UI thread. The
                // output stream is flushed and closed in the finally block even when reading
                // throws, and the SQLite provider reconnects after the copy.
                var sourceStream = ContentResolver.OpenOutputStream(data.Data, "w");
                var sqliteProvider = BusinessDomain.DataAccessProvider as SQLiteProvider;

                try
                {
                    var currentDatabaseFile = sqliteProvider.GetDataFile();

                    using (var inputStream = System.IO.File.OpenRead(currentDatabaseFile))
                    {
                        // Copies in 8096-byte chunks, and the loop ends after the first read that
                        // returns fewer bytes than the buffer size. For example, a 20000-byte file
                        // is read as 8096, 8096 and 3808 bytes, and the loop stops after the third
                        // read.
                        byte[] buffer = new Byte[8096];
                        int bytesReaded;

                        do
                        {
                            bytesReaded = inputStream.Read(buffer, 0, buffer.Length);

                            if (bytesReaded > 0)
                            {
                                sourceStream.Write(buffer, 0, bytesReaded);
                            }
                        }
                        while (bytesReaded == buffer.Length);
                    }
                }
                finally
                {
                    sourceStream.Flush();
                    sourceStream.Close();
                }

                sqliteProvider.TryConnect();
            }
            else if (requestCode == CHOOSE_AUTOSAVE_EXPORT_FILE_REQUEST_CODE)
            {
                if (resultCode != Result.Ok)
                {
                    return;
                }

                // Runs the same chunked copy as the database export, from the local autosave file
                // into the chosen document. No reconnect follows.
                var destinationStream = ContentResolver.OpenOutputStream(data.Data, "w");

                try
                {
                    using (var inputStream = System.IO.File.OpenRead(StoragePaths.AutosaveFile))
                    {
                        byte[] buffer = new Byte[8096];
                        int bytesReaded;

                        do
                        {
                            bytesReaded = inputStream.Read(buffer, 0, buffer.Length);

                            if (bytesReaded > 0)
                            {
                                destinationStream.Write(buffer, 0, bytesReaded);
                            }
                        }
                        while (bytesReaded == buffer.Length);
                    }
                }
                finally
                {
                    destinationStream.Flush();
                    destinationStream.Close();
                }
            }
            else
            {
                // Request codes not handled here, such as those of the Login calls made through
                // the proxy, go to the base class.
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

    }
}
