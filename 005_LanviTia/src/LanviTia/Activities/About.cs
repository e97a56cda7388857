/*
 * Shows the app's About page with the product name, a fixed version string, and the company name
 * and website. It first runs the base activity setup and the auto-login check. Only then does it
 * inflate the layout and fill the labels from DataHelper. Tapping the company row opens the
 * company website with an ACTION_VIEW intent. All four labels get the large AppCompat text style
 * at the end.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Widget;
using Warehouse.Business;
using Warehouse.Data;

namespace LanviTia.Activities
{
    [Activity(Icon = "@drawable/ic_action_help")]
    class About : BaseActivity
    {
        protected override string PageName => "About";

        [AndroidView]
        private TextView lblProductName;
        [AndroidView]
        private TextView lblVersion;
        [AndroidView]
        private LinearLayout lilCompany;
        [AndroidView]
        private TextView lblCompany;
        [AndroidView]
        private TextView lblWebsite;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // When AutoLoginUser reports true, setup stops here, before any layout is set, so none
            // of the labels below are touched.
            if (AutoLoginUser())
            {
                return;
            }

            SetNavigatedContentView(Resource.Layout.About);
            this.Window.SetBackgroundDrawableResource(Resource.Drawable.bg_white);

            Title = Translator.GetString("About this app");

            lblProductName.Text = DataHelper.ProductFullName;
            lblVersion.Text = "23.5.9.1";

            lilCompany.Click += (sender, args) =>
            {
                // The website is read at tap time. An empty or whitespace value makes the tap do
                // nothing, so no intent with a blank URI is started.
                if (string.IsNullOrWhiteSpace(DataHelper.CompanyWebSite))
                {
                    return;
                }

                var uri = Android.Net.Uri.Parse(DataHelper.CompanyWebSite);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            };

            lblCompany.Text = DataHelper.CompanyName;
            lblWebsite.Text = DataHelper.CompanyWebSite;

            // The same large text appearance is applied to each of the four labels after their
            // text is set.
            lblProductName.SetTextAppearance(this, Resource.Style.TextAppearance_AppCompat_Large);
            lblVersion.SetTextAppearance(this, Resource.Style.TextAppearance_AppCompat_Large);
            lblCompany.SetTextAppearance(this, Resource.Style.TextAppearance_AppCompat_Large);
            lblWebsite.SetTextAppearance(this, Resource.Style.TextAppearance_AppCompat_Large);
        }
    }
}
