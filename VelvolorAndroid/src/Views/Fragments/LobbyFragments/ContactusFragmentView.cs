/*
 * Shows the contact-us page in the lobby: OnCreateView inflates a bound layout and loads fonts
 * through the activity set in OnAttach. BindInfo then looks up the email and phone views, styles
 * them and wires their clicks. Tapping the address opens a mailto intent with a subject and body
 * filled in, and tapping the number opens the dialer.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using System;
using System.Text;
using Velvolor.Android.Utility;
using static Android.Views.View;
using Android.App;
using Android.Net;
using MvvmCross.Binding.Droid.BindingContext;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    /// <summary>
    /// Plain MvxFragment with no typed view model; it casts Activity to LobbyView only to set the
    /// header.
    /// </summary>
    public class ContactusFragmentView : MvxFragment
    {
        View view;
        private Typeface typefaceAvanti, typefacePaddington, typefacePaddingtonBold, typefacerobotomedium, typefacerobotoregular;
        Activity mActivity;
        /// <summary>
        /// Only the seven fields that BindInfo looks up are assigned; the rest stay null.
        /// </summary>
        private TextView txtgeneralenquiry, txtinfo, txtbankenquery, txtbank, txtmarketingenquery, txtaffiliate, txtfeedbackenquery, txtfeedback, txtsep, txthelpline, txtnumber, txttimings, txtemailus, txtcontactemailid, txtemailcontactmsg, txtor, txtcallus, txtcontactnumber, txtcallustiming;
        private ImageView imgcall;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle
            savedInstanceState)
        {
            // ignore the exception telling you that view is 
            // not used - it is rather used through the BindingInflate method
           
            base.OnCreateView(inflater, container, savedInstanceState);
            // BindingInflate attaches MvvmCross bindings in PageContactus; the font loads below
            // need mActivity already set by OnAttach.
            view = this.BindingInflate(Resource.Layout.PageContactus, null);
            if (view != null)
            {
                typefaceAvanti = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/AvantiProB_0.otf");
                typefacePaddington = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/PaddingtonSC_0.ttf");
                typefacerobotomedium = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Medium.ttf");
                typefacerobotoregular = Typeface.CreateFromAsset(mActivity.ApplicationContext.Assets, "fonts/Roboto-Regular.ttf");

                BindInfo();
            }
            return view;
        }

      
        /// <summary>
        /// Each start sets the lobby header to CONTACT US, so the host activity must be a
        /// LobbyView.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            ((LobbyView)Activity).UpdateNavigationHeader("CONTACT US", "", "");
        }

        /// <summary>
        /// Uses only the two Roboto faces: Medium for the email and call labels and values, Regular
        /// for the timing and message text.
        /// </summary>
        private void SetFonts()
        {
            txtemailus.SetTypeface(typefacerobotomedium, TypefaceStyle.Bold);
            txtcontactemailid.SetTypeface(typefacerobotomedium, TypefaceStyle.Bold);
            txtor.SetTypeface(typefacerobotomedium, TypefaceStyle.Normal);
            txtcallus.SetTypeface(typefacerobotomedium, TypefaceStyle.Bold);
            txtcontactnumber.SetTypeface(typefacerobotomedium, TypefaceStyle.Bold);
            txtcallustiming.SetTypeface(typefacerobotoregular, TypefaceStyle.Normal);
            txtemailcontactmsg.SetTypeface(typefacerobotoregular, TypefaceStyle.Normal);
        }


        private void BindInfo()
        {
            // set text 
            txtemailus = view.FindViewById<TextView>(Resource.Id.txtemailus);
            txtcontactemailid = view.FindViewById<TextView>(Resource.Id.txtcontactemailid);
            txtemailcontactmsg = view.FindViewById<TextView>(Resource.Id.txtemailcontactmsg);
            txtor = view.FindViewById<TextView>(Resource.Id.txtor);
            txtcallus = view.FindViewById<TextView>(Resource.Id.txtcallus);
            txtcontactnumber = view.FindViewById<TextView>(Resource.Id.txtcontactnumber);
            txtcallustiming = view.FindViewById<TextView>(Resource.Id.txtcallustiming);

            // Must follow the lookups above, since SetFonts writes to these fields.
            SetFonts();

            // Builds the URI from the address currently shown, as "mailto:" + text +
            // "?subject=ISSUE&body=Message Here", and opens it with ActionView so a mail app
            // receives the draft.
            txtcontactemailid.Click += (a, b) => {
                Intent intent = new Intent(Intent.ActionView);
                StringBuilder mailUri = new StringBuilder("mailto:");
                mailUri.Append(txtcontactemailid.Text);
                mailUri.Append("?subject=").Append("ISSUE");
                mailUri.Append("&body=").Append("Message Here");
                intent.SetData(global::Android.Net.Uri.Parse(mailUri.ToString()));
                StartActivity(intent); 
            };

            txtcontactnumber.Click += (a, b) => {
                // start the native dialer activity:
                var uri = global::Android.Net.Uri.Parse("tel:18005550100");
                var intent = new Intent(Intent.ActionDial, uri);
                StartActivity(intent);
            };
        }
    }
}
