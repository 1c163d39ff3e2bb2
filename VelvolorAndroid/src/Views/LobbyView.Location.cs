/*
 * Handles the lobby activity's location flow and its full-screen pop-ups. Permission handling in
 * GetWritePermission and OnRequestPermissionsResult leads to InitializeLocationManager, which
 * registers this activity as the location listener. Each fix is stored in _currentLocation and
 * reverse geocoded. While the view model's _iPBlock is still null, geocoding also triggers
 * ExecuteCheckLocationRestriction, which passes the coordinates to the view model's IpBlock
 * command. Pop-ups are shown by clearing FullPopUpHolder and inflating a layout into it, so one
 * replaces another. When location cannot be obtained, the chain of pop-ups ends at an OK button
 * that calls ExitApp.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messanger;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using Newtonsoft.Json;
using Velvolor.Android.Views.Fragments;
using Velvolor.Android.Views.Fragments.LobbyFragments;
using Velvolor.Android.Views.Fragments.LobbyFragments.MTT;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velvolor.Android.Views
{
    /// <summary>
    ///     The lobby view.
    /// </summary>
    public partial class LobbyView : MvxAppCompatActivity, global::Android.App.FragmentManager.IOnBackStackChangedListener, ILocationListener
    {
        #region TourneyLobbyFromGame

        /// <summary>
        /// Opens the tournament lobby fragment for obj.ConfigId. A null obj or a ConfigId of zero
        /// or less does nothing. If cached tournament games exist, the lookup and fragment switch
        /// run on the UI thread. Otherwise a join request is sent to the server and no fragment is
        /// shown here.
        /// </summary>
        private void OpenTourneyLobbyFromGame(ShowTourneyLobbyFromGame obj)
        {
            try
            {
                App.Logger.WriteToFile(GlobalApp.LogTags.LOGCHECK.ToString(), "OpenTourneyLobbyFromGame");

                if (obj == null)
                {
                    return;
                }

                if (obj.ConfigId > 0)
                {
                    if (GlobalApp.Current.TourneyGames != null && GlobalApp.Current.TourneyGames.Count > 0)
                    {
                        this.RunOnUiThread(() =>
                        {
                            // Takes the first cached entry whose configId matches. When none
                            // matches, tourneyViewModel is null, so only the loader and header
                            // changes below take effect.
                            TourneyLobbyViewModel tourneyViewModel =
                                GlobalApp.Current.TourneyGames.Find(a => a.configId == obj.ConfigId)
                                    ?.TourneyViewModel;
                            this.OnShowLoader(new LobbyLoaderMessage(this, false, ""));

                            // The navigation header replaces the lobby header while the tournament
                            // lobby is displayed.
                            LinearLayout llnavigationheader = this.FindViewById<LinearLayout>(Resource.Id.ll_navigationheader);
                            LinearLayout ll_lobbyheader = FindViewById<LinearLayout>(Resource.Id.ll_lobbyheader);

                            RunOnUiThread(() =>
                            {
                                llnavigationheader.Visibility = ViewStates.Visible;
                                ll_lobbyheader.Visibility = ViewStates.Gone;
                            });
                            // Both branches build and show the same fragment, so the result does
                            // not depend on IsLobbyView.
                            if (GlobalApp.Current.IsLobbyView)
                            {
                                if (tourneyViewModel != null)
                                {
                                    mttLobbyFragment = new MttLobbyFragmentView { ViewModel = tourneyViewModel };
                                    this.presenter.ShowFragment(mttLobbyFragment, true);
                                }
                            }
                            else
                            {
                                if (tourneyViewModel != null)
                                {
                                    mttLobbyFragment = new MttLobbyFragmentView { ViewModel = tourneyViewModel };
                                    this.presenter.ShowFragment(mttLobbyFragment, true);
                                }
                            }
                        });
                    }
                    else
                    {
                        ISmartfoxService smartfoxService = Mvx.Resolve<ISmartfoxService>();
                        // The join parameters are positional: config id, "false", an empty string,
                        // "Lobby", "TOURNEY". For ConfigId 42 the list sent is "42", "false", "",
                        // "Lobby", "TOURNEY".
                        List<string> sfsObject = new List<string>();
                        sfsObject.Add(obj.ConfigId.ToString());
                        sfsObject.Add("false");
                        sfsObject.Add(string.Empty);
                        sfsObject.Add("Lobby");
                        sfsObject.Add("TOURNEY");
                        smartfoxService.SendSfsRequest("game.joinRoom", sfsObject, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView OpenTourneyLobbyFromLobby");
            }
        }

        #endregion TourneyLobbyFromGame

        #region Location

        /// <summary>
        /// Sets up location delivery. It picks the best enabled provider for coarse accuracy and
        /// medium power; if there is none, it shows the enable-location alert and stops. Otherwise
        /// it registers this activity for updates. Unless both the GPS and network providers are
        /// off, it then resolves an address at once from whatever _currentLocation already holds.
        /// </summary>
        public void InitializeLocationManager()
        {
            try
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "InitializeLocationManager");
                _locationManager =
                    (LocationManager)this.GetSystemService(LocationService);

                // Coarse accuracy with medium power lets network-based providers qualify, not only
                // GPS.
                Criteria criteriaForLocationService = new Criteria { Accuracy = Accuracy.Coarse, PowerRequirement = Power.Medium };

                _locationProvider = _locationManager.GetBestProvider(criteriaForLocationService, true);

                // Passing true limits both the best-provider pick above and this list to providers
                // that are currently enabled.
                var providerList = _locationManager.GetProviders(criteriaForLocationService, true);

                if (string.IsNullOrEmpty(_locationProvider))
                {
                    buildAlertMessageNoGps();
                    return;
                }

                if (_locationManager.IsProviderEnabled(_locationProvider))
                {
                    // Updates arrive at OnLocationChanged no more often than every 2000 ms, and
                    // only after a move of at least 1 metre.
                    _locationManager.RequestLocationUpdates(
                        _locationProvider,
                        2000,
                        1,
                        this);
                }

                // Only the GPS and network providers are checked here, whichever provider was
                // chosen above. With both off, the alert is shown regardless of the registration
                // above.
                if (!_locationManager.IsProviderEnabled(LocationManager.GpsProvider)
                    && !_locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
                {
                    buildAlertMessageNoGps();
                }
                else
                {
                    // _locationProvider is overwritten with the first enabled matching provider,
                    // or with an empty string when the list is empty. The registration above keeps
                    // the provider it was given.
                    if (providerList.Any())
                    {
                        this._locationProvider = providerList.First();
                    }
                    else
                    {
                        this._locationProvider = string.Empty;
                    }

                    // GetAddress is not awaited, so this method returns before geocoding finishes.
                    this.GetAddress();
                }
            }
            catch (Exception ex)
            {
                App.Logger.ReportException(ex, "LobbyView InitializelocationManager");
            }
        }

        /// <summary>
        /// Builds a native alert that cannot be dismissed by tapping outside it. OK opens the
        /// system location settings screen. Cancel opens the in-app location pop-up in its "OK"
        /// form, whose button exits the app.
        /// </summary>
        private void buildAlertMessageNoGps()
        {
            AlertDialog alert = new AlertDialog.Builder(this).Create();
            alert.SetCanceledOnTouchOutside(false);
            alert.SetTitle("Location Access");
            alert.SetMessage("Device Location is off, Kindly enable the device location.");
            alert.SetButton(
                "OK",
                (c, ev) =>
                {
                    Intent intent = new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
                    StartActivity(intent);
                });
            // An empty message makes EnableLocationPopUp show its default text, and the "OK" label
            // selects the exit handler and hides the close control.
            alert.SetButton2("Cancel", (c, ev) => this.EnableLocationPopUp(string.Empty, "OK"));
            alert.Show();
        }

        /// <summary>
        ///     Location changed.
        /// </summary>
        /// <param name="location">Location.</param>
        public async void OnLocationChanged(Location location)
        {
            App.Logger.WriteToFile(
                GlobalApp.LogTags.LOGCHECK.ToString(),
                "OnLocationChanged");
            // Each fix from the provider replaces the stored location. A null location clears it
            // and skips geocoding.
            this._currentLocation = location;
            if (this._currentLocation != null)
            {
                // The listener signature forces async void, so the location manager does not wait
                // for geocoding to finish.
                await this.ReverseGeocodeCurrentLocation();
            }
        }

        /// <summary>
        ///     Providers the disabled.
        /// </summary>
        /// <param name="provider">Provider.</param>
        public void OnProviderDisabled(string provider)
        {
            // The alert is shown only while GlobalApp.Current.IsLobbyView is set; anywhere else, a
            // disabled provider is ignored.
            if (GlobalApp.Current.IsLobbyView)
            {
                this.buildAlertMessageNoGps();
            }
        }

        /// <summary>
        ///     Providers the enabled.
        /// </summary>
        /// <param name="provider">Provider.</param>
        public void OnProviderEnabled(string provider)
        {
            Console.WriteLine("lobby view location provider " + provider);
        }

        /// <summary>
        ///     Statuses the changed.
        /// </summary>
        /// <param name="provider">Provider.</param>
        /// <param name="status">Status.</param>
        /// <param name="extras">Extras.</param>
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        /// <summary>
        ///     Gets the address for location.
        /// </summary>
        private async void GetAddress()
        {
            // Discards the returned address; the call is made for what happens inside, including
            // the restriction check.
            await this.ReverseGeocodeCurrentLocation();
        }

        /// <summary>
        ///     Reverse geocode current location.
        /// </summary>
        private async Task<Address> ReverseGeocodeCurrentLocation()
        {
            // Returns the first geocoded address for _currentLocation, or null when there is no
            // location or no result.
            Address address = null;
            try
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "ReverseGeoCodeCurrentLocation");
                IList<Address> addressList = null;
                if (this._currentLocation != null)
                {
                    Geocoder geocoder = new Geocoder(this);

                    // While the view model has no _iPBlock result yet, every geocode with a known
                    // location also starts the restriction check. The check is not awaited and is
                    // started before the address lookup.
                    if (this._LobbyViewModel._iPBlock == null)
                    {
                        this.ExecuteCheckLocationRestriction();
                    }

                    // Asks for at most 10 candidate addresses; only the first is used.
                    addressList =
                        await geocoder.GetFromLocationAsync(
                            this._currentLocation.Latitude,
                            this._currentLocation.Longitude,
                            10);
                }

                if (addressList != null && addressList.Count() > 0)
                {
                    address = addressList.FirstOrDefault();
                }

                if (!string.IsNullOrEmpty(address.GetAddressLine(0)))
                {
                    string.IsNullOrEmpty(address.AdminArea.Trim());
                }

                // The first address line and AdminArea are only written to the console.
                Console.WriteLine("Address is " + address.GetAddressLine(0) + " state is " + address.AdminArea);
            }
            catch (Exception ex)
            {
                // Any exception is reported, and the method returns the address assigned so far,
                // which may be null.
                App.Logger.ReportException(ex, "LobbyView ReverseGeaoCodeCurrentLocation");
            }

            return address;
        }

        /// <summary>
        ///     Executes the check location restriction.
        /// </summary>
        public void ExecuteCheckLocationRestriction()
        {
            App.Logger.WriteToFile(
                GlobalApp.LogTags.LOGCHECK.ToString(),
                "ExecuteCheckLocationRestriction");
            // With a known location, the coordinates are sent as strings to the view model's
            // IpBlock command. Without one, location setup starts, so a later fix can come back
            // here through OnLocationChanged and ReverseGeocodeCurrentLocation.
            if (this._currentLocation != null)
            {
                GetLatLong _latLongparam = new GetLatLong();
                // Latitude and longitude are sent as the default string form of each double.
                _latLongparam.Lat = this._currentLocation.Latitude.ToString();
                _latLongparam.Long = this._currentLocation.Longitude.ToString();

                this._LobbyViewModel.IpBlock.Execute(_latLongparam);
            }
            else
            {
                if (_currentLocation == null)
                {
                    InitializeLocationManager();
                }
            }
        }

        /// <summary>
        /// Collects every entry of this.permissions that is not yet granted. On API level 23 or
        /// later with at least one missing, it requests them with code 100, and
        /// OnRequestPermissionsResult starts location setup once all are granted. Otherwise,
        /// including below API 23, it starts location setup directly.
        /// </summary>
        private void GetWritePermission(string msg)
        {
            try
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "GetWritePermission");
                if (string.IsNullOrEmpty(msg))
                {
                    msg =
                        "App requires additional permissions to operate smoothly. Kindly click on ‘Allow’ in next screen to give permissions. App will not collect any personal data without your consent.";
                }

                List<string> lstPermissionsNeeded = new List<string>();

                foreach (var permission in this.permissions)
                {
                    if (ContextCompat.CheckSelfPermission(this, permission) != Permission.Granted)
                    {
                        lstPermissionsNeeded.Add(permission);
                    }
                }

                if ((int)Build.VERSION.SdkInt >= 23 && lstPermissionsNeeded.Count > 0)
                {
                    ActivityCompat.RequestPermissions(this, lstPermissionsNeeded.ToArray(), 100);
                    // IsLocationEnabled is set when the request is sent, before the user answers.
                    this.IsLocationEnabled = true;
                }
                else
                {
                    this.InitializeLocationManager();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Raises the request permissions result event.
        /// </summary>
        /// <param name="requestCode">Request code.</param>
        /// <param name="permissions">Permissions.</param>
        /// <param name="grantResults">Grant results.</param>
        public override async void OnRequestPermissionsResult(
            int requestCode,
            string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            App.Logger.WriteToFile(
                GlobalApp.LogTags.LOGCHECK.ToString(),
                "OnRequestPermissionResult");
            bool IsAllPermissionGranted = false;
            // Code 100 is the request sent by GetWritePermission. Code 101 leads to the sign-up
            // fragment. Any other code falls through to location setup.
            switch (requestCode)
            {
                case 100:
                    {
                        // The flag follows each result until the first denial, which shows the
                        // location pop-up with the "DETECT LOCATION" button and ends the loop. For
                        // Granted, Denied the pop-up is shown and setup is skipped; for Granted,
                        // Granted setup runs. An empty array leaves the flag false, so nothing
                        // happens.
                        foreach (Permission result in grantResults)
                        {
                            if (result == Permission.Granted)
                            {
                                IsAllPermissionGranted = true;
                            }
                            else
                            {
                                IsAllPermissionGranted = false;
                                this.EnableLocationPopUp(
                                    "Please enable your location in order to play rummy. If already enabled then please wait till we fetch your location.",
                                    "DETECT LOCATION");
                                // This break leaves only the foreach; the case still reaches the
                                // check below, with the flag false.
                                break;
                            }
                        }

                        if (IsAllPermissionGranted)
                        {
                            this.InitializeLocationManager();
                        }
                    }

                    break;

                case 101:
                    {
                        // A denial here asks again through GetWritePermission with a firmer
                        // message. That request uses code 100, so its answer is handled by the
                        // case above, not this one.
                        foreach (Permission result in grantResults)
                        {
                            if (result == Permission.Granted)
                            {
                                IsAllPermissionGranted = true;
                            }
                            else
                            {
                                IsAllPermissionGranted = false;
                                this.GetWritePermission(
                                    "App can not proceed until the requisite permissions are given. Kindly ‘Allow’ all permissions for uninterrupted game play.");
                                break;
                            }
                        }

                        // The email account list is shown only when all results were granted and
                        // the current fragment's type name is exactly SignUpFragmentView.
                        if (IsAllPermissionGranted && this.presenter.GetCurrentFragment().GetType().Name.Equals("SignUpFragmentView"))
                        {
                            (this.presenter.GetCurrentFragment() as SignUpFragmentView).ShowEmailAccounts();
                        }
                    }

                    break;

                default:
                    // Unknown request codes still start location setup.
                    this.InitializeLocationManager();
                    break;
            }
        }

        #endregion Location

        private void ExitApp()
        {
            App.Logger.WriteToFile(
                GlobalApp.LogTags.LOGCHECK.ToString(),
                "ExitApp");
            // Requests a full collection in both the .NET and the Java runtime, then kills this
            // process by its own id.
            GC.Collect(GC.MaxGeneration);
            Java.Lang.Runtime.GetRuntime().Gc();

            // for killing application
            Process.KillProcess(Process.MyPid());

            // The intent targets the home launcher, clears the task above it and carries an EXIT
            // extra set to true.
            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            intent.AddCategory(Intent.CategoryLauncher);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtra("EXIT", true);
            this.StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        ///     Shows the location restriction pop up.
        /// </summary>
        /// <param name="_geoIpBlock">Geo ip block.</param>
        public void ShowLocationRestrictionPopUp(GeoIpBlock _geoIpBlock)
        {
            // Does nothing when FullPopUpHolder is null. The title is the block result's
            // blocked_state and the body is its display_message_geoip rendered as HTML. OK exits
            // the app and the close control is hidden, so the pop-up has no other way out.
            if (this.FullPopUpHolder != null)
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "ShowLcoationRestrictionPopUp");
                this.OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                RelativeLayout.LayoutParams backgroundViewParams = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);

                View frameViewFullPopUp = null;

                frameViewFullPopUp = this.LayoutInflater.Inflate(Resource.Layout.FullPopUp, null);
                frameViewFullPopUp.LayoutParameters = backgroundViewParams;

                TextView txtTitle_Blocked = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopTitle);
                TextView txtMsg_Blocked = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopMessg);
                TextView btnClose_Blocked = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtClose);
                txtTitle_Blocked.Text = _geoIpBlock.blocked_state;
                txtMsg_Blocked.SetText(Html.FromHtml(_geoIpBlock.display_message_geoip), TextView.BufferType.Spannable);

                Button btn_Ok = frameViewFullPopUp.FindViewById<Button>(Resource.Id.btnYes);
                btn_Ok.Text = "OK";
                // Removing the handler before adding it keeps exactly one subscription on this
                // button.
                btn_Ok.Click -= this.BtnLocation_Ok;
                btn_Ok.Click += this.BtnLocation_Ok;

                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.AddView(frameViewFullPopUp);
                this.FullPopUpHolder.Visibility = ViewStates.Visible;
                btnClose_Blocked.Visibility = ViewStates.Gone;
                this.IsForGoToBuyChips = false;
            }
        }

        /// <summary>
        ///     Enables the location pop up.
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <param name="btn_msg">Button message.</param>
        public void EnableLocationPopUp(string msg, string btn_msg)
        {
            // Builds the in-app location pop-up in one of two forms, chosen by the exact button
            // text. "DETECT LOCATION" wires the button to BtnLocation_Click for another attempt
            // and leaves the close control visible. Any other text hides the close control and
            // wires the button to exit the app.
            if (this.FullPopUpHolder != null)
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "EnableLcoationpopUp");
                this.OnShowLoader(new LobbyLoaderMessage(this, false, string.Empty));
                RelativeLayout.LayoutParams backgroundViewParams = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);

                View frameViewFullPopUp = null;

                frameViewFullPopUp = this.LayoutInflater.Inflate(Resource.Layout.FullPopUp, null);
                frameViewFullPopUp.LayoutParameters = backgroundViewParams;

                TextView txtTitle = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopTitle);
                TextView txtMsg = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopMessg);
                TextView btnClose = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtClose);
                Button btn_Ok = frameViewFullPopUp.FindViewById<Button>(Resource.Id.btnYes);

                // Closing reopens this pop-up in its "OK" form, so dismissing the detect form
                // leaves only the exit path.
                btnClose.Click -= this.txtClose_EL_Click;
                btnClose.Click += this.txtClose_EL_Click;
                btn_Ok.Visibility = ViewStates.Visible;

                btn_Ok.Text = btn_msg;

                if (btn_msg == "DETECT LOCATION")
                {
                    btn_Ok.Click -= this.BtnLocation_Click;
                    btn_Ok.Click += this.BtnLocation_Click;
                }
                else
                {
                    btnClose.Visibility = ViewStates.Gone;
                    btn_Ok.Click -= this.BtnLocation_Ok;
                    btn_Ok.Click += this.BtnLocation_Ok;
                }

                // Invisible rather than Gone, so the hidden title still takes its layout space.
                txtTitle.Visibility = ViewStates.Invisible;

                if (!string.IsNullOrEmpty(msg))
                {
                    txtMsg.Text = msg;
                }
                else
                {
                    // A null or empty msg shows this default text.
                    txtMsg.Text =
                        "Location Information is required to allow you to play on the platform. To know more or report any issues Kindly contact 1800 555 0199";
                }

                txtMsg.SetTextColor(Color.Black);
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.AddView(frameViewFullPopUp);
                this.FullPopUpHolder.Visibility = ViewStates.Visible;
                this.IsForGoToBuyChips = false;
            }
        }

        /// <summary>
        ///     On click event for enabling location pop up
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void txtClose_EL_Click(object sender, EventArgs e)
        {
            if (this.FullPopUpHolder != null)
            {
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.Visibility = ViewStates.Gone;
            }

            // EnableLocationPopUp clears the holder again before adding its new view.
            this.EnableLocationPopUp(string.Empty, "OK");
        }

        /// <summary>
        /// Handles OK on the restriction pop-up and on the "OK" form of the location pop-up: it
        /// ends the app.
        /// </summary>
        private void BtnLocation_Ok(object sender, EventArgs e)
        {
            this.ExitApp();
        }

        private void ShowReleaseNotes(string releaseNotes)
        {
            // Shows nothing unless the holder exists and the notes are non-empty. The notes are
            // rendered as HTML. Both the close control and the OK button hide the pop-up and save
            // IsSeen as true.
            if (this.FullPopUpHolder != null && !string.IsNullOrEmpty(releaseNotes))
            {
                App.Logger.WriteToFile(
                    GlobalApp.LogTags.LOGCHECK.ToString(),
                    "ShowReleaseNotes");
                RelativeLayout.LayoutParams backgroundViewParams = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);

                View frameViewFullPopUp = null;

                frameViewFullPopUp = this.LayoutInflater.Inflate(Resource.Layout.BtnFullPopUp, null);
                frameViewFullPopUp.LayoutParameters = backgroundViewParams;

                TextView txtTitle = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopTitle1);
                TextView txtMsg = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopMessg1);
                TextView btnClose = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtClose3);
                btnClose.Visibility = ViewStates.Gone;

                txtMsg.SetText(Html.FromHtml(releaseNotes), TextView.BufferType.Spannable);
                txtMsg.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);

                // The close control wired here is looked up by txtClose; the txtClose3 view above
                // is the one hidden.
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtClose).Click += this.CloseWhatsNewPopUp;

                Button btnWhatsNew = frameViewFullPopUp.FindViewById<Button>(Resource.Id.btnOk1);
                btnWhatsNew.Click += this.BtnWhatsNew_Click;

                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.AddView(frameViewFullPopUp);
                this.FullPopUpHolder.Visibility = ViewStates.Visible;
            }
        }

        private void CloseWhatsNewPopUp(object sender, EventArgs e)
        {
            if (this.FullPopUpHolder != null)
            {
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.Visibility = ViewStates.Gone;
            }

            ISharedPreferencesEditor edit = this.prefs.Edit();
            edit.PutBoolean("IsSeen", true);
            // Apply saves the preference in the background without blocking the UI thread.
            edit.Apply();
        }

        private void BtnWhatsNew_Click(object sender, EventArgs e)
        {
            if (this.FullPopUpHolder != null)
            {
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.Visibility = ViewStates.Gone;
            }

            ISharedPreferencesEditor edit = this.prefs.Edit();
            edit.PutBoolean("IsSeen", true);
            edit.Apply();
        }

        /// <summary>
        /// Hides the pop-up. With no fix yet, it restarts from the permission check; with a fix, it
        /// goes straight to the restriction check.
        /// </summary>
        private void BtnLocation_Click(object sender, EventArgs e)
        {
            if (this.FullPopUpHolder != null)
            {
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.Visibility = ViewStates.Gone;
            }

            if (this._currentLocation is null)
            {
                this.GetWritePermission(string.Empty);
            }
            else
            {
                this.ExecuteCheckLocationRestriction();
            }
        }

        private void ShowClaimTourneyTktPopup(ShowClaimTourneyTkt obj)
        {
            // Lists every ticket in obj.Tkts as a row, sets the subtitle and button text by ticket
            // count, and shows the result in FullPopUpHolder.
            App.Logger.WriteToFile(
                GlobalApp.LogTags.LOGCHECK.ToString(),
                "ShowCliamTourneyTicketPopUp");

            RelativeLayout.LayoutParams backgroundViewParams = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent);

            View frameViewFullPopUp = null;

            frameViewFullPopUp = this.LayoutInflater.Inflate(Resource.Layout.ClaimTourneyTkt, null);
            frameViewFullPopUp.LayoutParameters = backgroundViewParams;
            TextView btnClaimNow = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtClose1);
            TextView txtSubTitle = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtCTourneyTktSubTitle);
            LinearLayout container = frameViewFullPopUp.FindViewById<LinearLayout>(Resource.Id.containerCTourneyTkt);
            container.RemoveAllViews();
            // count is 1-based: odd rows get #E3E3E3, even rows #CCCCCC, and every row except the
            // last gets a bottom border. With 3 tickets, rows 1 and 3 are lighter, row 2 is
            // darker, and borders appear under rows 1 and 2.
            int count = 1;
            foreach (TourneyTkts tkt in obj.Tkts)
            {
                LinearLayout tktView = (LinearLayout)this.LayoutInflater.Inflate(
                    Resource.Layout.ClaimTourneyTktItem,
                    null);

                TextView txeTktCountAndName = tktView.FindViewById<TextView>(Resource.Id.txtItemCTT1);
                View viewBorderBottom = tktView.FindViewById<View>(Resource.Id.viewCtBottomBorder);
                // Each row shows the count, three non-breaking spaces and the upper-cased, trimmed
                // ticket name, all underlined.
                txeTktCountAndName.SetText(
                    Html.FromHtml(
                        "<u>" + tkt.count + "&nbsp;&nbsp;&nbsp;" + tkt.tkt_name.ToUpper().Trim() + "</u>"),
                    TextView.BufferType.Spannable);
                txeTktCountAndName.SetTextColor(Color.Black);
                txeTktCountAndName.SetTypeface(this.calibariBold, TypefaceStyle.Bold);

                if (count % 2 == 0)
                {
                    tktView.SetBackgroundColor(
                        Color.ParseColor(
                        "#CCCCCC"));
                }
                else
                {
                    tktView.SetBackgroundColor(
                        Color.ParseColor(
                            "#E3E3E3"));
                }

                if (count < obj.Tkts.Count)
                {
                    viewBorderBottom.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewBorderBottom.Visibility = ViewStates.Gone;
                }

                container.AddView(tktView);
                count++;
            }

            // The claim button passes every ticket in obj.Tkts to the view model at once, then
            // calls ClearPopup.
            btnClaimNow.Click += (a, b) =>
            {
                this._LobbyViewModel.ClaimTourneyTkt(obj.Tkts);
                this.ClearPopup();
            };
            // With an empty list, neither branch runs and the layout's own texts remain.
            if (obj.Tkts.Count == 1)
            {
                txtSubTitle.Text = "You have received this ticket:";
                btnClaimNow.Text = "CLAIM NOW";
            }
            else if (obj.Tkts.Count > 1)
            {
                txtSubTitle.Text = "You have received these tickets:";
                btnClaimNow.Text = "CLAIM ALL NOW";
            }

            btnClaimNow.SetTypeface(this.calibariBold, TypefaceStyle.Normal);
            txtSubTitle.SetTypeface(this.calibariRegular, TypefaceStyle.Normal);
            frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtCTourneyTktTitle1).SetTypeface(this.calibariBold, TypefaceStyle.Normal);

            this.FullPopUpHolder.RemoveAllViews();
            this.FullPopUpHolder.AddView(frameViewFullPopUp);
            this.FullPopUpHolder.Visibility = ViewStates.Visible;
        }

        /// <summary>
        ///     Knows the more pop up.
        /// </summary>
        /// <param name="roomName">Room name.</param>
        /// <param name="isKnowMore">false = more info, true=knowmore</param>
        public void KnowMorePopUp(string roomName, bool isKnowMore)
        {
            // Leaves the tournament lobby for roomName on every call. The loyalty pop-up follows
            // only when isKnowMore is true, so false only exits the lobby.
            ExitTourneyLobby(new OnTourneyLobbyExit(this, roomName));
            if (isKnowMore)
            {
                RelativeLayout.LayoutParams backgroundViewParams = new RelativeLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);

                View frameViewFullPopUp =
                    this.LayoutInflater.Inflate(Resource.Layout.LoyaltyPointInfo, null);
                frameViewFullPopUp.LayoutParameters = backgroundViewParams;
                LinearLayout loginLoyalty = frameViewFullPopUp.FindViewById<LinearLayout>(Resource.Id.loginLoyalty);
                RelativeLayout rlLoyalty = frameViewFullPopUp.FindViewById<RelativeLayout>(Resource.Id.rlLoyalty);
                // The layout has two sections: the login one is hidden and the loyalty details are
                // shown.
                loginLoyalty.Visibility = ViewStates.Gone;
                rlLoyalty.Visibility = ViewStates.Visible;
                ImageView imgClose = frameViewFullPopUp.FindViewById<ImageView>(Resource.Id.ivClose);

                //UI Text Set
                TextView txtLoyaltyPointTitle = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtFullPopTitle);
                TextView txtReadMore = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.txtReadMore);
                TextView tvLoyaltyPoint = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.tvLoyaltyPoint);
                TextView tvLoyalityLevel = frameViewFullPopUp.FindViewById<TextView>(Resource.Id.tvLoyalityLevel);

                txtLoyaltyPointTitle.Text = "LOYALTY POINTS";
                txtReadMore.SetText(Html.FromHtml("<u>Read more</u>"), TextView.BufferType.Spannable);

                // Points and level are read from the view model's account entity when the pop-up
                // opens; they do not refresh while it stays open.
                tvLoyaltyPoint.Text = "Loyalty Points: " + _LobbyViewModel.accountEntity.LoyaltyPoints;
                tvLoyalityLevel.Text = "Loyalty Level: " + _LobbyViewModel.accountEntity.LoyaltyLevel;

                // Read more opens the loyalty page in an external viewer and also closes the
                // pop-up.
                txtReadMore.Click += (a, b) =>
                {
                    global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("https://www.cardgames.example/loyalty-program");
                    Intent intent = new Intent(Intent.ActionView, uri);
                    this.StartActivity(intent);

                    this.FullPopUpHolder.RemoveAllViews();
                    this.FullPopUpHolder.Visibility = ViewStates.Gone;
                };

                imgClose.Click += (a, b) =>
                {
                    this.FullPopUpHolder.RemoveAllViews();
                    this.FullPopUpHolder.Visibility = ViewStates.Gone;
                };

                txtLoyaltyPointTitle.SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                txtReadMore.SetTypeface(this.calibariBold, TypefaceStyle.Normal);
                tvLoyalityLevel.SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                tvLoyaltyPoint.SetTypeface(this.calibariBold, TypefaceStyle.Bold);

                // Each of these fixed text views of the layout is styled one by one, so a view
                // added to the layout needs its own line here.
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality5).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality6).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality7).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality9).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality11).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality13).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality15).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality17).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality8).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality10).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality12).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality14).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality16).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality18).SetTypeface(this.calibariBold, TypefaceStyle.Bold);
                frameViewFullPopUp.FindViewById<TextView>(Resource.Id.Loyality19).SetTypeface(this.calibariBold, TypefaceStyle.Bold);

                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.AddView(frameViewFullPopUp);
                this.FullPopUpHolder.Visibility = ViewStates.Visible;
            }
        }
    }
}
