/*
 * A full-screen card-payment prompt that shows a card image, a sum, a message and four LED
 * indicators. Its property setters write straight to the widgets, and the cached states let
 * repeated assignments skip reloading images. OnCreate publishes the instance through a static
 * slot guarded by a ManualResetEvent. Callers of Instance then block for up to two seconds until
 * the screen has finished creating.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content.PM;
using Android.Views;
using Warehouse.Business;
using Warehouse.Payments.Processors;

namespace LanviTia.Activities
{
    [Activity(NoHistory = true)]
    class SwipeCard : Activity
    {
        /// <summary>
        /// Signalled while an instance is published and reset when it is cleared, so the Instance
        /// getter waits again after each clear.
        /// </summary>
        static readonly System.Threading.ManualResetEvent swipeCardActivitySet = new System.Threading.ManualResetEvent(false);

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        ImageView imgContactless;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        TextView lblSum;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        TextView lblMessage;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        ImageView imgLed1;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        ImageView imgLed2;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        ImageView imgLed3;

        [AndroidView]
        [System.Reflection.Obfuscation(Feature = "renaming")]
        ImageView imgLed4;

        /// <summary>
        /// Start at their defaults, so the setters treat the first assignment of the default value
        /// as no change.
        /// </summary>
        CardImage cardImage;
        bool led1State, led2State, led3State, led4State;
        static SwipeCard swipeCardActivity;

        public CardImage CardImage
        {
            get { return cardImage; }
            set
            {
                // Because the field starts at the enum's default, assigning that default first
                // changes nothing, and the image keeps its layout state.
                if (cardImage == value)
                    return;
                cardImage = value;

                switch (value)
                {
                    // Any value other than the two handled below hides the image; Invisible keeps
                    // its layout space.
                    default:
                        imgContactless.Visibility = ViewStates.Invisible;
                        break;
                    case CardImage.Contactless:
                        imgContactless.SetImageResource(Resource.Drawable.contactless);
                        imgContactless.Visibility = ViewStates.Visible;
                        break;
                    case CardImage.InsertCard:
                        imgContactless.SetImageResource(Resource.Drawable.contact_card);
                        imgContactless.Visibility = ViewStates.Visible;
                        break;
                }
            }
        }

        public string Sum
        {
            set { lblSum.Text = value; }
        }

        public bool SumVisible
        {
            // Invisible rather than Gone keeps the label's space, so the layout does not shift
            // when the sum is toggled.
            set { lblSum.Visibility = value ? ViewStates.Visible : ViewStates.Invisible; }
        }

        public string Message
        {
            set { lblMessage.Text = value; }
        }

        public bool Led1State
        {
            get { return led1State; }
            set
            {
                // The flag starts false, so a first assignment of false leaves the layout's own
                // image in place rather than loading led_off.
                if (led1State == value)
                    return;
                led1State = value;

                imgLed1.SetImageResource(value ? Resource.Drawable.led_on : Resource.Drawable.led_off);
            }
        }

        public bool Led2State
        {
            get { return led2State; }
            set
            {
                if (led2State == value)
                    return;
                led2State = value;

                imgLed2.SetImageResource(value ? Resource.Drawable.led_on : Resource.Drawable.led_off);
            }
        }

        public bool Led3State
        {
            get { return led3State; }
            set
            {
                if (led3State == value)
                    return;
                led3State = value;

                imgLed3.SetImageResource(value ? Resource.Drawable.led_on : Resource.Drawable.led_off);
            }
        }

        public bool Led4State
        {
            get { return led4State; }
            set
            {
                if (led4State == value)
                    return;
                led4State = value;

                imgLed4.SetImageResource(value ? Resource.Drawable.led_on : Resource.Drawable.led_off);
            }
        }

        public static SwipeCard Instance
        {
            get
            {
                // The wait result is ignored, so after a 2000 ms timeout this returns whatever the
                // field holds, possibly null.
                swipeCardActivitySet.WaitOne(2000);
                return swipeCardActivity;
            }
            set
            {
                // Null clears the slot and resets the event, so later getters wait for the next
                // published instance.
                if (value == null)
                {
                    swipeCardActivity = null;
                    swipeCardActivitySet.Reset();
                }
                else
                {
                    swipeCardActivity = value;
                    swipeCardActivitySet.Set();
                }
            }
        }

        public static bool InstanceCreated
        {
            // Reads the field without waiting, unlike Instance, so it reports the current state
            // immediately.
            get { return swipeCardActivity != null; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.swipecard);

            // The [AndroidView] fields are not assigned anywhere else in this class, so this must
            // run before any property setter that touches a widget.
            ComponentHelper.LinkWidgets(this);

            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            Message = Translator.GetString("Please scan card");

            // Publishing last means callers released from the wait get a screen whose layout is
            // set and whose message is already set.
            SwipeCard.Instance = this;
        }
    }
}
