/*
 * Shows files and folders by name, each with a folder or file icon, built from a list of
 * FileSystemInfo entries. The layout given to the base class is not used for rows; GetView
 * inflates its own icon-and-title layout instead.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace LanviTia.Adapters
{
    class FileListAdapter : ArrayAdapter<FileSystemInfo>
    {
        public FileListAdapter(Context context, IList<FileSystemInfo> items)
            : base(context, Android.Resource.Layout.SimpleListItem1, items)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
#pragma warning disable 618
                convertView = inflater.Inflate(Resource.Layout.general_listitem, null);
#pragma warning restore 618
            }

            var layout = (LinearLayout)convertView;
            var entry = base.GetItem(position);

            var image = layout.FindViewById<ImageView>(Resource.Id.icon1);
            image.Visibility = ViewStates.Visible;
            // CheckIsDirectory picks the icon, and ComponentHelper then darkens it.
            image.SetImageResource(CheckIsDirectory(entry) ? Resource.Drawable.ic_folder_solid : Resource.Drawable.file_icon);
            ComponentHelper.MakeDark(image, convertView.Context);

            var t = layout.FindViewById<TextView>(Resource.Id.title);
            t.Text = entry.Name;

            return convertView;
        }

        /// <summary>
        /// Null or nonexistent entries count as files and get the file icon; otherwise the
        /// Directory attribute bit decides.
        /// </summary>
        private static bool CheckIsDirectory(FileSystemInfo fsi)
        {
            if (fsi == null || !fsi.Exists)
                return false;
            return (fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }
    }
}
