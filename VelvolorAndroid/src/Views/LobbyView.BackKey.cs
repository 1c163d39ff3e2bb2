/*
 * Handles the back key for the lobby activity, using the shared currentFragment string to choose a
 * path. On the Cashier screen, the key only closes an open other-bank popup in the payment methods
 * fragment. On Account, Settings or Contact Us, it returns to the lobby fragment. Anywhere else it
 * shows an exit confirmation whose wording and Yes action depend on how many game rooms GlobalApp
 * lists as open.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Gms.Common;
using Android.Widget;
using Android.Locations;
using Android.Net;
using MvvmCross.Droid.Support.V7.AppCompat;
using MonoRummy;
using Android.Support.V4.View;
using Velvolor.Android.Adapters;
using Android.Support.V7.Widget;
using Square.Picasso;
using Plugin.CurrentActivity;
using Android.Runtime;
using MonoRummy.Global;
using Com.Appsflyer;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Android.Support.V4.App;
using Velvolor.Android.Views.Fragments.LobbyFragments.Cashier;
using Java.Util;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, ILocationListener
    {
        public override void OnBackPressed()
        {
            // navigate to lobby screen
            // if its lobby, exit screen
            // else go to lobby screen

            App.Logger.WriteToFile(GlobalApp.LogTags.BACK_KEY.ToString(), "OnBackPressed");
            // The Yes handler captures this value when the dialog is built. For example, two open
            // games set it to 2, so Yes takes the logout branch.
            int RoomsCount = 0;

            if (currentFragment == "Cashier")
                   {
                  
                 // The fragment is fetched from the presenter by name; a null result means the
                 // Cashier back press does nothing.
                 PaymentMethodsFragmentViewNew paymentMethodsFragmentViewNew = (PaymentMethodsFragmentViewNew)this.presenter.GetFragment("PaymentMethodsFragmentViewNew");
 
                    if (paymentMethodsFragmentViewNew != null)
                    {
                        if (paymentMethodsFragmentViewNew.IsVisible && paymentMethodsFragmentViewNew.IsOtherBankPopupVisible)
                        {


                            // Clears and hides the full-screen holder, then resets the fragment's
                            // flag so the next back press does not try to close the popup again.
                            FullPopUpHolder.RemoveAllViews();


                            FullPopUpHolder.Visibility = ViewStates.Gone;

                            paymentMethodsFragmentViewNew.IsOtherBankPopupVisible = false;
                             return;

                            }
                     }
                  

                      // On the Cashier screen the back key never reaches the exit dialog, whether
                      // or not a popup was open.
                      return;
                 
                   }


                 if (currentFragment == "Account"
                             || currentFragment == "Settings"
                              || currentFragment == "Contact Us")
                     {
                        // Once this is cleared, a later back press from the lobby falls through to
                        // the exit dialog.
                        currentFragment = string.Empty;
                        presenter.NavigateToLobbyFragment();
                        return;
                     }


            AlertDialog alert = new AlertDialog.Builder(this).Create();



            // If OpenGames is null, neither branch runs, so no message is set and RoomsCount stays
            // 0, which sends Yes down the exit path.
            if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count <= 0)
            {
                RoomsCount = 0;

                alert.SetMessage("Are you sure you want to exit?");
            }
            else if (GlobalApp.Current.OpenGames != null && GlobalApp.Current.OpenGames.Count > 0)
            {
                RoomsCount = GlobalApp.Current.OpenGames.Count;
                alert.SetMessage("You have currently joined game rooms, are you sure you want to exit?");
            }


            alert.SetButton("Yes", (senderAlert, args) =>
            {
                if (RoomsCount > 0)
                {
                    // With rooms joined, pending requests are cancelled before the logout command
                    // runs, and IsBackPressedLogout is set afterwards.
                    CancelPendingRequests();
                    _LobbyViewModel.LogoutCommand.Execute();
                    GlobalApp.Current.IsBackPressedLogout = true;
                }

                else if (RoomsCount <= 0)
                {
                    // With no rooms joined, listeners are removed and both the .NET and Java
                    // collectors are asked to run before the process is killed.
                    _LobbyViewModel.RemoveSfsListerns.Execute();
                    System.GC.Collect(System.GC.MaxGeneration);
                    Java.Lang.Runtime.GetRuntime().Gc();

                    Process.KillProcess(Process.MyPid());
                    // The MAIN/HOME intent with NewTask brings the launcher to the front.
                    Intent homeIntent = new Intent("android.intent.action.MAIN");
                    homeIntent.AddCategory("android.intent.category.HOME");
                    homeIntent.AddCategory("android.intent.category.LAUNCHER");
                    homeIntent.AddFlags(ActivityFlags.NewTask);
                    homeIntent.AddFlags(ActivityFlags.SingleTop);
                    homeIntent.AddFlags(ActivityFlags.ClearTop);
                    homeIntent.PutExtra("EXIT", true);
                    StartActivity(homeIntent);

                    _LobbyViewModel.CloseLobbyViewModel.Execute();
                    RunOnUiThread(() =>
                    {
                        this.Finish();
                    });
                }

             

            });

            alert.SetButton2("No", (senderAlert, args) =>
            {
                alert.Dismiss();
            });

            // Showing the dialog is posted to the UI thread.
            RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
    }
}
