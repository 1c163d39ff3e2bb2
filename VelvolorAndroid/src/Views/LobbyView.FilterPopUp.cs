/*
 * Builds a sort-and-filter pop-up for the lobby, fills it from the filters saved in
 * GlobalApp.Current, and shows it inside FullPopUpHolder. The caption of
 * lobbyFragmentView.btn13card picks the mode: "TOURNEY" gives tournament mode, which uses
 * TourneyGameRoomListFilters, and any other caption gives game-room mode, which uses
 * GameRoomListFilters. The user's choices live in locals that the click handlers capture (sortKey,
 * sortValue, fourSortValue, tableKeyValues) and in the checkbox states. The sort button writes
 * them back into the shared dictionary, runs LoadVariantGames or LoadTourneys on the view model,
 * and hides the holder. Reset restores the defaults and nulls the shared dictionary at once, while
 * close only hides the pop-up.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MonoRummy.Messenger;
using MonoRummy.Services;
using MonoRummy.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Plugin.CurrentActivity;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velvolor.Android.Views
{
    public partial class LobbyView : MvxAppCompatActivity, FragmentManager.IOnBackStackChangedListener, ILocationListener
    {
        private void ShowLobbyFilterPopUp(ShowLobbyFilter obj)
        {
            // All work is posted to the UI thread because Android allows view changes only on the
            // thread that owns the views, so the caller may run on any thread. Each call makes a
            // fresh layout and a fresh set of captured locals, so nothing from an earlier pop-up
            // carries over except what was saved in GlobalApp.Current.
            RunOnUiThread(() =>
            {
                var logger = App.Logger;
                logger.WriteToFile(GlobalApp.LogTags.Core.ToString(), "Showlobbyfilter");
                // Any earlier pop-up content is dropped before the new one is built, and the
                // holder is cleared again just before the new layout is added.
                if (this.FullPopUpHolder != null)
                {
                    this.FullPopUpHolder.RemoveAllViews();
                }
                // The mode hangs on this caption alone. If the fragment or its button is null,
                // btnText stays empty, which is not "TOURNEY", so the pop-up opens in game-room
                // mode.
                var btnText = string.Empty;
                if (lobbyFragmentView != null)
                {
                    if (lobbyFragmentView.btn13card != null)
                        btnText = lobbyFragmentView.btn13card.Text;
                }

                // Both dimensions are MatchParent, so the pop-up fills FullPopUpHolder.
                RelativeLayout.LayoutParams relativeParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                View layoutView = null;
                // The layout is inflated with no parent, so Android ignores the layout_ attributes
                // of the XML root. That is why layout parameters are set by hand on the next line.
                layoutView = LayoutInflater.Inflate(Resource.Layout.sort_layout, null);
                layoutView.LayoutParameters = relativeParams;
                ImageView btnFilterClose = layoutView.FindViewById<ImageView>(Resource.Id.btnFilterClose);


                Button btnsort = layoutView.FindViewById<Button>(Resource.Id.btnsort);
                TextView txtreset = layoutView.FindViewById<TextView>(Resource.Id.txtreset);

                TextView lblerror = layoutView.FindViewById<TextView>(Resource.Id.lblerror);
                TextView txtsort = layoutView.FindViewById<TextView>(Resource.Id.txtsort);
                TextView txtsortType = layoutView.FindViewById<TextView>(Resource.Id.txtsortType);
                TextView lblFilter = layoutView.FindViewById<TextView>(Resource.Id.lblFilter);

                // calibariRegular is a typeface held by the activity. It is applied here to labels
                // and below to most checkboxes and buttons.
                txtsort.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                txtsortType.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                lblFilter.SetTypeface(calibariRegular, TypefaceStyle.Normal);


                // These two boxes pick the game-room sort field. Only one of them is meant to be
                // checked at a time, and sortKey follows whichever is selected.
                CheckBox chkfiltermultiplier = layoutView.FindViewById<CheckBox>(Resource.Id.chkfiltermultiplier);
                CheckBox chkfilterplayer = layoutView.FindViewById<CheckBox>(Resource.Id.chkfilterplayer);
                // These two boxes pick the sort direction, kept in sortValue as 1 for ascending
                // and 2 for descending. Both modes share them.
                CheckBox chksortascending = layoutView.FindViewById<CheckBox>(Resource.Id.chksortascending);
                CheckBox chksortdescending = layoutView.FindViewById<CheckBox>(Resource.Id.chksortdescending);

                // These four boxes pick the tournament sort field, kept in fourSortValue as 1 to 4
                // in this order: status, club, start time, registration time.
                CheckBox chkstatustourney = layoutView.FindViewById<CheckBox>(Resource.Id.chkstatustourney);
                CheckBox chkclubtourney = layoutView.FindViewById<CheckBox>(Resource.Id.chkclubtourney);
                CheckBox chkstarttourney = layoutView.FindViewById<CheckBox>(Resource.Id.chkstarttourney);
                CheckBox chkregtourney = layoutView.FindViewById<CheckBox>(Resource.Id.chkregtourney);

                // The table-size boxes mirror the contents of tableKeyValues. Each checked box has
                // an entry whose value is its seat count.
                CheckBox chktablesize2 = layoutView.FindViewById<CheckBox>(Resource.Id.chktablesize2);
                CheckBox chktablesize4 = layoutView.FindViewById<CheckBox>(Resource.Id.chktablesize4);
                CheckBox chktablesize6 = layoutView.FindViewById<CheckBox>(Resource.Id.chktablesize6);

                // The ended and joined boxes, and the six tier boxes below, are plain on/off
                // flags. The sort button reads their Checked state directly; no local variable
                // tracks them.
                CheckBox chkendedtournaments = layoutView.FindViewById<CheckBox>(Resource.Id.chkendedtournaments);
                CheckBox chkjoinedtournaments = layoutView.FindViewById<CheckBox>(Resource.Id.chkjoinedtournaments);

                CheckBox chkimgbronze = layoutView.FindViewById<CheckBox>(Resource.Id.chkimgbronze);
                CheckBox chkimgsilver = layoutView.FindViewById<CheckBox>(Resource.Id.chkimgsilver);
                CheckBox chkimggold = layoutView.FindViewById<CheckBox>(Resource.Id.chkimggold);
                CheckBox chkimgplatinum = layoutView.FindViewById<CheckBox>(Resource.Id.chkimgplatinum);
                CheckBox chkimgdiamond = layoutView.FindViewById<CheckBox>(Resource.Id.chkimgdiamond);
                CheckBox chkimgking = layoutView.FindViewById<CheckBox>(Resource.Id.chkimgking);

                // This row is hidden in every mode. It is hidden again in the game-room seeding
                // branch and in the tournament visibility block.
                var ll13cards = layoutView.FindViewById<LinearLayout>(Resource.Id.ll13cards);
                ll13cards.Visibility = ViewStates.Gone;
                // chkfiltermultiplier, chkfilterplayer and the six tier boxes do not get the
                // custom typeface.
                chksortascending.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chksortdescending.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkstatustourney.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkclubtourney.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkstarttourney.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkregtourney.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chktablesize2.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chktablesize4.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chktablesize6.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkendedtournaments.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                chkjoinedtournaments.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                var chkclearall = layoutView.FindViewById<TextView>(Resource.Id.chkclearall);
                chkclearall.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                txtreset.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                btnsort.SetTypeface(calibariRegular, TypefaceStyle.Normal);
                lblerror.SetTypeface(calibariRegular, TypefaceStyle.Normal);

                // These locals are captured by the click handlers and read by the sort button.
                // sortKey names the game-room sort field. sortValue is the direction: 0 for none,
                // 1 for ascending, 2 for descending. fourSortValue is the tournament sort field,
                // where 0 means none.
                string sortKey = string.Empty;
                int sortValue = 0;
                int fourSortValue = 0;
                // Holds the chosen table sizes under the keys TABLE2, TABLE4 and TABLE6, with seat
                // counts as values. If it is empty when sort is pressed, the save is refused.
                Dictionary<string, int> tableKeyValues = new Dictionary<string, int>();
                // Tournament seeding. The caption starts as "START TIME", and a saved FOURSORT
                // entry replaces it. Each saved key checks its box, so a key that is missing
                // leaves its box at the layout's default.
                if (btnText == "TOURNEY")
                {
                    txtsortType.Text = "START TIME";
                    if (GlobalApp.Current.TourneyGameRoomListFilters != null && GlobalApp.Current.TourneyGameRoomListFilters.Count > 0)
                    {
                        foreach (var c in GlobalApp.Current.TourneyGameRoomListFilters)
                        {
                            switch (c.Key)
                            {
                                // Only 1 and 2 check a box. Any other value is still copied into
                                // sortValue, so a saved START of 3 shows no direction but is
                                // written back unchanged on the next sort.
                                case "START":
                                    {
                                        if (c.Value == 1)
                                        {
                                            chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                                            chksortascending.Checked = true;
                                        }
                                        else if (c.Value == 2)
                                        {
                                            chksortdescending.SetButtonDrawable(Resource.Drawable.checked_img);
                                            chksortdescending.Checked = true;
                                        }

                                        sortValue = c.Value;
                                    }
                                    break;
                                // For END, JOINED and the tier keys, only the presence of the key
                                // counts. The sort button stores them with the value 0.
                                case "END":
                                    {
                                        chkendedtournaments.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkendedtournaments.Checked = true;
                                    }
                                    break;
                                case "JOINED":
                                    {
                                        chkjoinedtournaments.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkjoinedtournaments.Checked = true;
                                    }
                                    break;
                                // The numbers 1 to 4 match the values the four tournament click
                                // handlers assign. For any other value no box is checked and the
                                // caption stays "START TIME", but fourSortValue still keeps that
                                // value.
                                case "FOURSORT":
                                    {
                                        switch (c.Value)
                                        {
                                            case 1:
                                                chkstatustourney.SetButtonDrawable(Resource.Drawable.checked_img);
                                                chkstatustourney.Checked = true;
                                                break;
                                            case 2:
                                                chkclubtourney.SetButtonDrawable(Resource.Drawable.checked_img);
                                                chkclubtourney.Checked = true;
                                                break;
                                            case 3:
                                                chkstarttourney.SetButtonDrawable(Resource.Drawable.checked_img);
                                                chkstarttourney.Checked = true;
                                                break;
                                            case 4:
                                                chkregtourney.SetButtonDrawable(Resource.Drawable.checked_img);
                                                chkregtourney.Checked = true;
                                                break;
                                        }
                                        fourSortValue = c.Value;
                                        // txtsortType was already used above without a check, so
                                        // at this point the null test never changes the outcome.
                                        if (txtsortType != null)
                                        {
                                            switch (fourSortValue)
                                            {
                                                case 1:
                                                    txtsortType.Text = "STATUS";
                                                    break;
                                                case 2:
                                                    txtsortType.Text = "CLUB TOURNEY";
                                                    break;
                                                case 3:
                                                    txtsortType.Text = "START TIME";
                                                    break;
                                                case 4:
                                                    txtsortType.Text = "REG. TIME";
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                                case "BRONZE":
                                    {
                                        chkimgbronze.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimgbronze.Checked = true;
                                    }
                                    break;
                                case "SILVER":
                                    {
                                        chkimgsilver.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimgsilver.Checked = true;
                                    }
                                    break;
                                case "GOLD":
                                    {
                                        chkimggold.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimggold.Checked = true;
                                    }
                                    break;
                                case "PLATINUM":
                                    {
                                        chkimgplatinum.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimgplatinum.Checked = true;
                                    }
                                    break;
                                case "DIAMOND":
                                    {
                                        chkimgdiamond.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimgdiamond.Checked = true;
                                    }
                                    break;
                                case "ROYALE":
                                    {
                                        chkimgking.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chkimgking.Checked = true;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // With no saved tournament filters, both sort values stay 0, which the
                        // sort button reads as no choice and so leaves START and FOURSORT out.
                        sortValue = 0;
                        fourSortValue = 0;
                    }
                }
                else if (GlobalApp.Current.GameRoomListFilters != null && GlobalApp.Current.GameRoomListFilters.Count > 0)
                {
                    var llPlayerTable = layoutView.FindViewById<LinearLayout>(Resource.Id.ll13cards);
                    llPlayerTable.Visibility = ViewStates.Gone;
                    foreach (var c in GlobalApp.Current.GameRoomListFilters)
                    {
                        switch (c.Key)
                        {
                            case "Multiplier":
                                {
                                    // The caption follows GameType and GameVariant. For GameType
                                    // "POOL" with an empty variant it becomes "SORT BY BUY-IN".
                                    // For GameType "POINTS" with variant "13card" it is left as it
                                    // was. For an empty GameType or "TOURNEY" it becomes "SORT BY
                                    // MULTIPLIER".
                                    if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && GlobalApp.Current.GameType != "TOURNEY")
                                    {
                                        if (string.IsNullOrEmpty(GlobalApp.Current.GameVariant))
                                            txtsortType.Text = "SORT BY BUY-IN";
                                    }
                                    else
                                        txtsortType.Text = "SORT BY MULTIPLIER";
                                    chkfiltermultiplier.Checked = true;
                                    // The field boxes use the checked12 and unchecked12 images,
                                    // while the other boxes use checked_img and unchecked_img.
                                    // Every change to Checked is paired with a matching drawable
                                    // so that the picture keeps up with the state.
                                    chkfiltermultiplier.SetButtonDrawable(Resource.Drawable.checked12);
                                    if (c.Value == 1)
                                    {
                                        chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chksortascending.Checked = true;
                                    }
                                    else if (c.Value == 2)
                                    {
                                        chksortdescending.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chksortdescending.Checked = true;
                                    }

                                    // If the saved filters hold both Multiplier and Multiplayer,
                                    // the one enumerated last sets sortKey and sortValue, and both
                                    // field boxes end up checked.
                                    sortKey = "Multiplier";
                                    sortValue = c.Value;
                                }
                                break;
                            case "Multiplayer":
                                {
                                    txtsortType.Text = "SORT BY MULTIPLAYER";
                                    chkfilterplayer.Checked = true;
                                    chkfilterplayer.SetButtonDrawable(Resource.Drawable.checked12);
                                    if (c.Value == 1)
                                    {
                                        chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chksortascending.Checked = true;
                                    }
                                    else if (c.Value == 2)
                                    {
                                        chksortdescending.SetButtonDrawable(Resource.Drawable.checked_img);
                                        chksortdescending.Checked = true;
                                    }

                                    sortKey = "Multiplayer";
                                    sortValue = c.Value;
                                }
                                break;
                            case "TABLE2":
                                {
                                    chktablesize2.SetButtonDrawable(Resource.Drawable.checked_img);
                                    chktablesize2.Checked = true;
                                    // tableKeyValues starts empty and dictionary keys are unique,
                                    // so each Add here runs at most once and cannot throw.
                                    tableKeyValues.Add("TABLE2", 2);
                                }
                                break;
                            case "TABLE4":
                                {
                                    chktablesize4.SetButtonDrawable(Resource.Drawable.checked_img);
                                    chktablesize4.Checked = true;
                                    tableKeyValues.Add("TABLE4", 4);
                                }
                                break;
                            case "TABLE6":
                                {
                                    chktablesize6.SetButtonDrawable(Resource.Drawable.checked_img);
                                    chktablesize6.Checked = true;
                                    tableKeyValues.Add("TABLE6", 6);
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // With no saved game-room filters, the defaults apply: ascending by Multiplier
                    // with all three table sizes selected. These are the same values that reset
                    // restores.
                    if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && GlobalApp.Current.GameType != "TOURNEY")
                    {
                        if (string.IsNullOrEmpty(GlobalApp.Current.GameVariant))
                            txtsortType.Text = "SORT BY BUY-IN";
                    }
                    else
                        txtsortType.Text = "SORT BY MULTIPLIER";

                    chkfiltermultiplier.Checked = true;
                    chkfiltermultiplier.SetButtonDrawable(Resource.Drawable.checked12);
                    chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                    chksortascending.Checked = true;
                    chktablesize2.SetButtonDrawable(Resource.Drawable.checked_img);
                    chktablesize2.Checked = true;
                    chktablesize4.SetButtonDrawable(Resource.Drawable.checked_img);
                    chktablesize4.Checked = true;
                    chktablesize6.SetButtonDrawable(Resource.Drawable.checked_img);
                    chktablesize6.Checked = true;
                    sortKey = "Multiplier";
                    sortValue = 1;

                    tableKeyValues.Add("TABLE2", 2);
                    tableKeyValues.Add("TABLE4", 4);
                    tableKeyValues.Add("TABLE6", 6);
                }

                // Selecting a field does not touch sortValue, so the chosen direction carries over
                // when the user switches between Multiplier and Multiplayer.
                chkfiltermultiplier.Click += (a, b) =>
                {
                    if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && GlobalApp.Current.GameType != "TOURNEY")
                    {
                        if (string.IsNullOrEmpty(GlobalApp.Current.GameVariant))
                            txtsortType.Text = "SORT BY BUY-IN";
                    }
                    else
                        txtsortType.Text = "SORT BY MULTIPLIER";
                    // Checked is forced true because CompoundButton toggles itself before Click
                    // fires. Without this, a second tap on the selected box would leave neither
                    // field box checked.
                    chkfiltermultiplier.Checked = true;
                    chkfilterplayer.Checked = false;
                    chkfiltermultiplier.SetButtonDrawable(Resource.Drawable.checked12);
                    chkfilterplayer.SetButtonDrawable(Resource.Drawable.unchecked12);
                    sortKey = "Multiplier";
                };
                chkfilterplayer.Click += (a, b) =>
                {
                    txtsortType.Text = "SORT BY MULTIPLAYER";
                    chkfilterplayer.Checked = true;
                    chkfiltermultiplier.Checked = false;
                    chkfilterplayer.SetButtonDrawable(Resource.Drawable.checked12);
                    chkfiltermultiplier.SetButtonDrawable(Resource.Drawable.unchecked12);
                    sortKey = "Multiplayer";
                };
                // The direction boxes act as a radio pair. Forcing Checked true here undoes the
                // framework's toggle when the user taps an already selected box, so sortValue
                // always matches a checked box.
                chksortascending.Click += (a, b) =>
                {
                    chksortdescending.Checked = false;
                    chksortascending.Checked = true;
                    chksortdescending.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                    sortValue = 1;
                };
                chksortdescending.Click += (a, b) =>
                {
                    chksortascending.Checked = false;
                    chksortdescending.Checked = true;
                    chksortdescending.SetButtonDrawable(Resource.Drawable.checked_img);
                    chksortascending.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    sortValue = 2;
                };
                // Unlike the radio pairs, the table boxes toggle freely. By the time Click fires,
                // Checked already holds the new state, and the handler makes tableKeyValues and
                // the drawable match it.
                chktablesize2.Click += (a, b) =>
                {
                    if (chktablesize2.Checked)
                    {
                        chktablesize2.SetButtonDrawable(Resource.Drawable.checked_img);
                        // Dictionary.Add throws on a key that already exists, so any old entry is
                        // removed first. Remove on a key that is absent just returns false.
                        if (tableKeyValues.ContainsKey("TABLE2"))
                        {
                            tableKeyValues.Remove("TABLE2");
                        }
                        tableKeyValues.Add("TABLE2", 2);
                    }
                    else
                    {
                        chktablesize2.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        tableKeyValues.Remove("TABLE2");
                    }
                };
                chktablesize4.Click += (a, b) =>
                {
                    if (chktablesize4.Checked)
                    {
                        chktablesize4.SetButtonDrawable(Resource.Drawable.checked_img);
                        if (tableKeyValues.ContainsKey("TABLE4"))
                        {
                            tableKeyValues.Remove("TABLE4");
                        }
                        tableKeyValues.Add("TABLE4", 4);
                    }
                    else
                    {
                        chktablesize4.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        tableKeyValues.Remove("TABLE4");
                    }
                };
                chktablesize6.Click += (a, b) =>
                {
                    if (chktablesize6.Checked)
                    {
                        chktablesize6.SetButtonDrawable(Resource.Drawable.checked_img);
                        if (tableKeyValues.ContainsKey("TABLE6"))
                        {
                            tableKeyValues.Remove("TABLE6");
                        }
                        tableKeyValues.Add("TABLE6", 6);
                    }
                    else
                    {
                        chktablesize6.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        tableKeyValues.Remove("TABLE6");
                    }
                };
                // This handler only swaps the drawable. The flag itself is read from Checked when
                // sort is pressed.
                chkendedtournaments.Click += (a, b) =>
                {
                    if (chkendedtournaments.Checked)
                    {
                        chkendedtournaments.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkendedtournaments.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkjoinedtournaments.Click += (a, b) =>
                {
                    if (chkjoinedtournaments.Checked)
                    {
                        chkjoinedtournaments.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkjoinedtournaments.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                // The four tournament sort boxes are mutually exclusive. Each handler checks its
                // own box, clears the other three, and sets fourSortValue to its number, which is
                // the same number the FOURSORT seeding reads.
                chkstatustourney.Click += (a, b) =>
                {
                    chkstatustourney.Checked = true;
                    chkclubtourney.Checked = false;
                    chkstarttourney.Checked = false;
                    chkregtourney.Checked = false;
                    chkstatustourney.SetButtonDrawable(Resource.Drawable.checked_img);
                    chkclubtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkstarttourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkregtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    fourSortValue = 1;
                    // This is the only place besides seeding where the tournament caption changes,
                    // so the caption always names the last field picked.
                    if (txtsortType != null)
                    {
                        txtsortType.Text = "STATUS";
                    }
                };
                chkclubtourney.Click += (a, b) =>
                {
                    chkstatustourney.Checked = false;
                    chkclubtourney.Checked = true;
                    chkstarttourney.Checked = false;
                    chkregtourney.Checked = false;
                    chkstatustourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkclubtourney.SetButtonDrawable(Resource.Drawable.checked_img);
                    chkstarttourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkregtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    fourSortValue = 2;
                    if (txtsortType != null)
                    {
                        txtsortType.Text = "CLUB TOURNEY";
                    }
                };
                chkstarttourney.Click += (a, b) =>
                {
                    chkstatustourney.Checked = false;
                    chkclubtourney.Checked = false;
                    chkstarttourney.Checked = true;
                    chkregtourney.Checked = false;
                    chkstatustourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkclubtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkstarttourney.SetButtonDrawable(Resource.Drawable.checked_img);
                    chkregtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    fourSortValue = 3;
                    if (txtsortType != null)
                    {
                        txtsortType.Text = "START TIME";
                    }
                };
                chkregtourney.Click += (a, b) =>
                {
                    chkstatustourney.Checked = false;
                    chkclubtourney.Checked = false;
                    chkstarttourney.Checked = false;
                    chkregtourney.Checked = true;
                    chkstatustourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkclubtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkstarttourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    chkregtourney.SetButtonDrawable(Resource.Drawable.checked_img);
                    fourSortValue = 4;
                    if (txtsortType != null)
                    {
                        txtsortType.Text = "REG. TIME";
                    }
                };
                // Like the ended and joined boxes, the tier boxes only keep their drawable in step
                // here. The sort button turns their Checked state into the presence or absence of
                // dictionary keys.
                chkimgbronze.Click += (a, b) =>
                {
                    if (chkimgbronze.Checked)
                    {
                        chkimgbronze.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimgbronze.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkimgsilver.Click += (a, b) =>
                {
                    if (chkimgsilver.Checked)
                    {
                        chkimgsilver.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimgsilver.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkimggold.Click += (a, b) =>
                {
                    if (chkimggold.Checked)
                    {
                        chkimggold.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimggold.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkimgplatinum.Click += (a, b) =>
                {
                    if (chkimgplatinum.Checked)
                    {
                        chkimgplatinum.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimgplatinum.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkimgdiamond.Click += (a, b) =>
                {
                    if (chkimgdiamond.Checked)
                    {
                        chkimgdiamond.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimgdiamond.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };
                chkimgking.Click += (a, b) =>
                {
                    if (chkimgking.Checked)
                    {
                        chkimgking.SetButtonDrawable(Resource.Drawable.checked_img);
                    }
                    else
                    {
                        chkimgking.SetButtonDrawable(Resource.Drawable.unchecked_img);
                    }
                };

                // Closing throws away every change made in the pop-up. GlobalApp.Current is not
                // written unless reset was pressed earlier, since reset nulls it at once.
                btnFilterClose.Click += (a, b) =>
                {
                    if (this.FullPopUpHolder != null)
                    {
                        this.FullPopUpHolder.RemoveAllViews();
                        this.FullPopUpHolder.Visibility = ViewStates.Gone;
                    }

                };

                // This block runs after seeding, so in game-room mode it sets the caption once
                // more under the same GameType and GameVariant rule. In that mode a seeded caption
                // such as "SORT BY MULTIPLAYER" is replaced whenever the rule assigns one.
                if (btnText != "TOURNEY")
                {
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llcheckBoxes).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llMultipleTableView).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<TextView>(Resource.Id.txtsortType).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<TextView>(Resource.Id.lblFilter).Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && GlobalApp.Current.GameType != "TOURNEY")
                    {
                        if (string.IsNullOrEmpty(GlobalApp.Current.GameVariant))
                            layoutView.FindViewById<TextView>(Resource.Id.txtsortType).Text = "SORT BY BUY-IN";
                    }
                    else
                        layoutView.FindViewById<TextView>(Resource.Id.txtsortType).Text = "SORT BY MULTIPLIER";

                    // Game-room mode hides the tournament options, the ended and joined flags, and
                    // the tier row. Tournament mode below shows them and hides the table-size view
                    // and the filter label.
                    layoutView.FindViewById<View>(Resource.Id.fltournoptions).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<TextView>(Resource.Id.chkendedtournaments).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<TextView>(Resource.Id.chkjoinedtournaments).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llimagetype).Visibility = ViewStates.Gone;
                }
                else
                {
                    layoutView.FindViewById<TextView>(Resource.Id.chkendedtournaments).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<TextView>(Resource.Id.chkjoinedtournaments).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.ll13cards).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llcheckBoxes).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llMultipleTableView).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<TextView>(Resource.Id.txtsortType).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<TextView>(Resource.Id.lblFilter).Visibility = ViewStates.Gone;
                    layoutView.FindViewById<LinearLayout>(Resource.Id.llimagetype).Visibility = ViewStates.Visible;
                    layoutView.FindViewById<View>(Resource.Id.fltournoptions).Visibility = ViewStates.Visible;
                }


                // Sorting saves the pop-up's state into GlobalApp.Current, triggers a reload on
                // the view model, and closes the pop-up. The only exit that keeps the pop-up open
                // is the table-size check.
                btnsort.Click += (a, b) =>
                {
                    if (btnText != "TOURNEY")
                    {
                        // gameVariant is the argument passed to LoadVariantGames. The switch also
                        // rewrites GlobalApp.Current.GameType and GameVariant, and those values
                        // drive the caption rule the next time the pop-up opens.
                        string gameVariant = string.Empty;
                        string gameVar = btnText;
                        // Both the one-line and the two-line "13 CARDS" captions map to the same
                        // variant. Any caption not listed leaves gameVariant empty and keeps the
                        // current GameType and GameVariant.
                        switch (gameVar.ToUpper())
                        {
                            case "POOL 101":
                                gameVariant = "101";
                                GlobalApp.Current.GameVariant = string.Empty;
                                GlobalApp.Current.GameType = "POOL";
                                break;
                            case "POOL 201":
                                gameVariant = "201";
                                GlobalApp.Current.GameVariant = string.Empty;
                                GlobalApp.Current.GameType = "POOL";
                                break;
                            case "13 CARDS POINTS":
                                gameVariant = "POINTS";
                                GlobalApp.Current.GameVariant = "13card";
                                GlobalApp.Current.GameType = "POINTS";
                                break;
                            case "13 CARDS \n POINTS":
                                gameVariant = "POINTS";
                                GlobalApp.Current.GameVariant = "13card";
                                GlobalApp.Current.GameType = "POINTS";
                                break;
                            case "DEALS \n RUMMY":
                                gameVariant = "DEALSRUMMY";
                                GlobalApp.Current.GameVariant = "DEALSRUMMY";
                                GlobalApp.Current.GameType = "DEALSRUMMY";
                                break;
                        }

                        // At least one table size must stay selected. In that case lblerror shows
                        // the message and nothing is saved or reloaded. The switch above has
                        // already run, though, so GameType and GameVariant may have been
                        // rewritten.
                        if (tableKeyValues.Count <= 0)
                        {
                            lblerror.Text = "Please select table size.";
                            return;
                        }
                        // The shared dictionary is rebuilt from scratch: it is cleared if it
                        // exists, or created if it is null, for example after a reset. After this
                        // it holds only the sort entry and the chosen table sizes.
                        if (GlobalApp.Current.GameRoomListFilters != null)
                        {
                            GlobalApp.Current.GameRoomListFilters.Clear();
                        }
                        if (GlobalApp.Current.GameRoomListFilters == null)
                        {
                            GlobalApp.Current.GameRoomListFilters = new Dictionary<string, int>();
                        }

                        if (GlobalApp.Current.GameRoomListFilters.ContainsKey("Multiplier"))
                        {
                            GlobalApp.Current.GameRoomListFilters.Remove("Multiplier");
                        }
                        if (GlobalApp.Current.GameRoomListFilters.ContainsKey("Multiplayer"))
                        {
                            GlobalApp.Current.GameRoomListFilters.Remove("Multiplayer");
                        }

                        // sortKey is "Multiplier" or "Multiplayer". It stays empty only if the
                        // seeded filters held neither key and the user never tapped a field box,
                        // in which case the entry is stored under an empty key.
                        GlobalApp.Current.GameRoomListFilters.Add(sortKey, sortValue);
                        // Each chosen table size is copied across. For example, with only 2 and 6
                        // checked, the result is {Multiplier: 1, TABLE2: 2, TABLE6: 6}.
                        foreach (var c in tableKeyValues)
                        {
                            if (GlobalApp.Current.GameRoomListFilters.ContainsKey(c.Key))
                            {
                                GlobalApp.Current.GameRoomListFilters.Remove(c.Key);
                            }
                            if (c.Value > 0)
                            {
                                GlobalApp.Current.GameRoomListFilters.Add(c.Key, c.Value);
                            }
                        }
                        // The reload is handed to the view model command, which reads the filters
                        // just saved in GlobalApp.Current.
                        this._LobbyViewModel.LoadVariantGames.Execute(gameVariant);
                    }
                    else
                    {
                        // The tournament dictionary is edited in place rather than rebuilt, so it
                        // is created here if reset or first use left it null.
                        if (GlobalApp.Current.TourneyGameRoomListFilters == null)
                        {
                            GlobalApp.Current.TourneyGameRoomListFilters = new Dictionary<string, int>();
                        }

                        // START and FOURSORT are removed and then re-added only when non-zero. For
                        // example, with sortValue 2 and fourSortValue 0, the result is START: 2
                        // and no FOURSORT entry.
                        if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("START"))
                        {
                            GlobalApp.Current.TourneyGameRoomListFilters.Remove("START");
                        }
                        if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("FOURSORT"))
                        {
                            GlobalApp.Current.TourneyGameRoomListFilters.Remove("FOURSORT");
                        }
                        if (sortValue != 0)
                            GlobalApp.Current.TourneyGameRoomListFilters.Add("START", sortValue);
                        if (fourSortValue != 0)
                            GlobalApp.Current.TourneyGameRoomListFilters.Add("FOURSORT", fourSortValue);

                        // Each flag box maps to a key whose presence is the filter, stored with
                        // value 0. A checked box adds its key if it is missing, and an unchecked
                        // box removes it.
                        if (chkendedtournaments.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("END"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("END");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("END"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("END", 0);
                            }
                        }
                        if (chkjoinedtournaments.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("JOINED"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("JOINED");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("JOINED"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("JOINED", 0);
                            }
                        }
                        if (chkimgbronze.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("BRONZE"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("BRONZE");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("BRONZE"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("BRONZE", 0);
                            }
                        }
                        if (chkimgsilver.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("SILVER"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("SILVER");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("SILVER"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("SILVER", 0);
                            }
                        }
                        if (chkimggold.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("GOLD"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("GOLD");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("GOLD"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("GOLD", 0);
                            }
                        }
                        if (chkimgplatinum.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("PLATINUM"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("PLATINUM");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("PLATINUM"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("PLATINUM", 0);
                            }
                        }
                        if (chkimgdiamond.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("DIAMOND"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("DIAMOND");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("DIAMOND"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("DIAMOND", 0);
                            }
                        }
                        if (chkimgking.Checked == false)
                        {
                            if (GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("ROYALE"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Remove("ROYALE");
                            }
                        }
                        else
                        {
                            if (!GlobalApp.Current.TourneyGameRoomListFilters.ContainsKey("ROYALE"))
                            {
                                GlobalApp.Current.TourneyGameRoomListFilters.Add("ROYALE", 0);
                            }
                        }

                        // After the reload command runs, the fragment's tourney list is bound
                        // again, provided the fragment exists.
                        this._LobbyViewModel.LoadTourneys.Execute(null);
                        if (lobbyFragmentView != null)
                        {
                            lobbyFragmentView.BindTourneyList(new ShowTourneyList(this, false));
                        }
                    }
                    // Both modes close the pop-up after saving. FullPopUpHolder is used here
                    // without a null test, unlike in the close handler.
                    this.FullPopUpHolder.RemoveAllViews();
                    this.FullPopUpHolder.Visibility = ViewStates.Gone;
                };
                // Reset changes the boxes and the captured locals, and also nulls the shared
                // dictionary right away. A later sort rebuilds the dictionary, while closing
                // instead leaves it null, so the next opening falls back to the defaults.
                txtreset.Click += (a, b) =>
                {
                    // The game-room reset restores the same state as the default seeding branch:
                    // Multiplier field, ascending, all three table sizes. This time the caption
                    // follows the GameType and GameVariant rule.
                    if (btnText != "TOURNEY")
                    {
                        chksortdescending.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chksortascending.SetButtonDrawable(Resource.Drawable.checked_img);
                        chktablesize2.SetButtonDrawable(Resource.Drawable.checked_img);
                        chktablesize4.SetButtonDrawable(Resource.Drawable.checked_img);
                        chktablesize6.SetButtonDrawable(Resource.Drawable.checked_img);
                        if (!string.IsNullOrEmpty(GlobalApp.Current.GameType) && GlobalApp.Current.GameType != "TOURNEY")
                        {
                            if (string.IsNullOrEmpty(GlobalApp.Current.GameVariant))
                                txtsortType.Text = "SORT BY BUY-IN";
                        }
                        else
                            txtsortType.Text = "SORT BY MULTIPLIER";
                        chksortascending.Checked = true;
                        chksortdescending.Checked = false;
                        chktablesize2.Checked = true;
                        chktablesize4.Checked = true;
                        chktablesize6.Checked = true;
                        chkfiltermultiplier.SetButtonDrawable(Resource.Drawable.checked12);
                        chkfilterplayer.SetButtonDrawable(Resource.Drawable.unchecked12);
                        chkfiltermultiplier.Checked = true;
                        chkfilterplayer.Checked = false;
                        GlobalApp.Current.GameRoomListFilters = null;
                        // tableKeyValues is never null because it is created when the pop-up is
                        // built. Clearing it before the three Adds keeps them from throwing on
                        // duplicate keys.
                        if (tableKeyValues != null && tableKeyValues.Count > 0)
                        {
                            tableKeyValues.Clear();
                        }
                        tableKeyValues.Add("TABLE2", 2);
                        tableKeyValues.Add("TABLE4", 4);
                        tableKeyValues.Add("TABLE6", 6);
                        sortKey = "Multiplier";
                        sortValue = 1;
                    }
                    else
                    {
                        // The tournament reset unchecks every box and zeroes both sort values, so
                        // a sort right after it saves none of START, FOURSORT or the flags. The
                        // caption goes back to "START TIME".
                        chksortdescending.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chksortascending.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        txtsortType.Text = "START TIME";
                        chkendedtournaments.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkjoinedtournaments.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chksortascending.Checked = false;
                        chksortdescending.Checked = false;
                        chkjoinedtournaments.Checked = false;
                        chkendedtournaments.Checked = false;
                        chkstatustourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkclubtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkstarttourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkregtourney.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkstatustourney.Checked = false;
                        chkclubtourney.Checked = false;
                        chkstarttourney.Checked = false;
                        chkregtourney.Checked = false;
                        sortValue = 0;
                        fourSortValue = 0;
                        chkimgbronze.Checked = false;
                        chkimgbronze.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkimgsilver.Checked = false;
                        chkimgsilver.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkimggold.Checked = false;
                        chkimggold.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkimgplatinum.Checked = false;
                        chkimgplatinum.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkimgdiamond.Checked = false;
                        chkimgdiamond.SetButtonDrawable(Resource.Drawable.unchecked_img);
                        chkimgking.Checked = false;
                        chkimgking.SetButtonDrawable(Resource.Drawable.unchecked_img);

                        // Nulling the dictionary here is safe for the sort button, which creates a
                        // new one if it finds null.
                        GlobalApp.Current.TourneyGameRoomListFilters = null;
                    }
                };

                // The new layout replaces anything in the holder, and the holder is made visible.
                // Only then can the user see the pop-up and tap its handlers.
                this.FullPopUpHolder.RemoveAllViews();
                this.FullPopUpHolder.AddView(layoutView);
                this.FullPopUpHolder.Visibility = ViewStates.Visible;
            });
        }
    }
}
