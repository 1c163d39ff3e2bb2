/*
 * Builds the lobby's room-list rows from a sequence of MonoRummy.Game items, and relays tournament
 * search text to the lobby view model. TourneySearchTextWatcher passes every text change to
 * LobbyViewModel.UpdateOtherTourney. LobbyListAdapter keeps a typed copy of whatever ItemsSource
 * is bound, and GetView fills each row from it: fee or point value, seat count, and a seating
 * status taken from GlobalApp.Current.vacantUserCount. It also highlights rooms listed in
 * GlobalApp.Current.gameJoinedList and stripes alternate rows. Any exception while filling a row
 * is reported, and the view is returned as far as it got.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MonoRummy;
using MonoRummy.Global;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Text;
using Java.Lang;
using MvvmCross.Binding.Droid.Views;
using Android.Text.Style;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    /// <summary>
    /// Text watcher whose only active callback is OnTextChanged; the before and after callbacks are
    /// empty.
    /// </summary>
    internal class TourneySearchTextWatcher : Java.Lang.Object, ITextWatcher
    {
        private MonoRummy.LobbyViewModel _lobbyvm;

        public TourneySearchTextWatcher(MonoRummy.LobbyViewModel lobbyvm)
        {
            _lobbyvm = lobbyvm;
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // Runs on every edit and sends the whole current text, not just the changed span, so
            // the view model always receives the full query string.
            _lobbyvm.UpdateOtherTourney(s.ToString());
        }
    }

    public class LobbyListAdapter : MvxAdapter
    {
        /// <summary>
        /// Typed view of ItemsSource, assigned in its setter; GetView indexes it by position, so a
        /// source must be bound before rows are drawn.
        /// </summary>
        IEnumerable<MonoRummy.Game> _games;
        Context _context;
        /// <summary>
        /// Holds the last value returned by GetPosition.
        /// </summary>
        private int position;
        private Typeface calibariRegular;
        private Typeface calibariBold;

        private MonoRummy.LobbyViewModel _lobbyViewModel;

        private Activity lobbyView;

        public LobbyListAdapter(Context context, IMvxAndroidBindingContext bindingContext, MonoRummy.LobbyViewModel _viewModel, Activity _lobbyView)
            : base(context, bindingContext)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "LobbyListAdapter Constructor");

            _context = context;
            _lobbyViewModel = _viewModel;

            calibariRegular = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");
            calibariBold = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");

            lobbyView = _lobbyView;
        }

        /// <summary>
        /// Gives 0 for Game items and 1 for anything else; GetView does not consult this and builds
        /// every row the same way.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (GetRawItem(position) is MonoRummy.Game)
            {
                return 0;
            }
            return 1;
        }

        public override IEnumerable ItemsSource
        {
            get { return base.ItemsSource; }
            set
            {
                base.ItemsSource = value;
                // The base source is assigned first, so if the cast throws because the value is
                // not an IEnumerable of Game, the base still holds the new source. A null value
                // casts to null.
                _games = (IEnumerable<MonoRummy.Game>)value;
            }
        }

        public override int ViewTypeCount
        {
            get { return 1; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            {
                // A fresh row is inflated on every call and convertView is not reused, so each row
                // starts from the layout's defaults.
                view = LayoutInflater.From(_context).Inflate(Resource.Layout.Room_List_Items, null);

                try
                {
                    // These RoomListViewHolder fields are reassigned on each call, so they refer
                    // to this row's views only until the next GetView.
                    RoomListViewHolder.txtpointvalu = view.FindViewById<TextView>(Resource.Id.txtPointValue);
                    RoomListViewHolder.txtMaxPlayer = view.FindViewById<TextView>(Resource.Id.txtMaxPlayers);
                    RoomListViewHolder.txttablevalue = view.FindViewById<TextView>(Resource.Id.txttablevalue);
                    RoomListViewHolder.txtusers = view.FindViewById<TextView>(Resource.Id.txtusers);
                    RoomListViewHolder.txttablestatus = view.FindViewById<TextView>(Resource.Id.txttablestatus);

                    // ElementAt walks the sequence when the source is not a list; a position past
                    // the end throws, and the catch below returns the row unfilled.
                    MonoRummy.Game item = _games.ElementAt(position);
                    if (item != null)
                    {
                        RoomListViewHolder.txtpointvalu.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        RoomListViewHolder.txtMaxPlayer.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        RoomListViewHolder.txtusers.SetTypeface(calibariRegular, TypefaceStyle.Italic);
                        RoomListViewHolder.txttablestatus.SetTypeface(calibariRegular, TypefaceStyle.Italic);
                        RoomListViewHolder.txttablevalue.SetTypeface(calibariRegular, TypefaceStyle.Normal);


                        // A null GametVariant, Fee or PointValue makes Trim throw, which lands in
                        // the catch. The variant is trimmed and upper-cased before comparing, so "
                        // pool " matches POOL.
                        if (!string.IsNullOrEmpty(item.GametVariant.Trim()))
                        {
                            // The variants POOL, DEALSRUMMY and BESTOFTHREE show Fee; any other or
                            // empty variant shows PointValue.
                            if (item.GametVariant.Trim().ToUpper() == "POOL")
                            {
                                RoomListViewHolder.txtpointvalu.Text = string.IsNullOrEmpty(item.Fee.Trim()) ? string.Empty : item.Fee.Trim();
                            }
                            else if (item.GametVariant.Trim().ToUpper() == "DEALSRUMMY")
                            {
                                RoomListViewHolder.txtpointvalu.Text = string.IsNullOrEmpty(item.Fee.Trim()) ? string.Empty : item.Fee.Trim();
                            }
                            else if (item.GametVariant.Trim().ToUpper() == "BESTOFTHREE")
                            {
                                RoomListViewHolder.txtpointvalu.Text = string.IsNullOrEmpty(item.Fee.Trim()) ? string.Empty : item.Fee.Trim();
                            }
                            else
                            {
                                RoomListViewHolder.txtpointvalu.Text = string.IsNullOrEmpty(item.PointValue.Trim()) ? string.Empty : item.PointValue.Trim();
                            }
                        }
                        else
                        {
                            RoomListViewHolder.txtpointvalu.Text = string.IsNullOrEmpty(item.PointValue.Trim()) ? string.Empty : item.PointValue.Trim();
                        }

                        var MaxPlayer = "0";
                        // Empty, "null" or "NULL" becomes "0 ", otherwise the trimmed text is
                        // used. Convert.ToInt32 below accepts the trailing space, so "0 " counts
                        // as 0.
                        if (string.IsNullOrEmpty(item.MaxPlayer) || item.MaxPlayer == "null" || item.MaxPlayer == "NULL")
                        {
                            MaxPlayer = "0 ";
                        }
                        else
                        {
                            MaxPlayer = item.MaxPlayer.Trim();
                        }
                        RoomListViewHolder.txtMaxPlayer.Text = MaxPlayer + " ";
                        RoomListViewHolder.txtusers.Text = item.UserCount.Trim() +" Playing ";


                        // Status comes from the vacantUserCount entry whose rowId equals the
                        // numeric item Id. With MaxPlayer "6": 0 users gives "Open", 3 gives
                        // "Seating", 6 gives "Full", and 7 leaves the status empty. The value
                        // reads "3/6". A non-numeric Id throws into the catch.
                        if (GlobalApp.Current.vacantUserCount != null && GlobalApp.Current.vacantUserCount.Users.Count > 0)
                        {
                            if (GlobalApp.Current.vacantUserCount.Users.Exists(a => a.rowId == Convert.ToInt32(item.Id)))
                            {
                                int availUser = GlobalApp.Current.vacantUserCount.Users.Find(a => a.rowId == Convert.ToInt32(item.Id)).users;
                                string StatusMSG = string.Empty;
                                if (availUser == 0)
                                {
                                    StatusMSG = "Open ";
                                }
                                else if (availUser < Convert.ToInt32(MaxPlayer))
                                {
                                    StatusMSG = "Seating ";
                                }
                                else if (availUser == Convert.ToInt32(MaxPlayer))
                                {
                                    StatusMSG = "Full ";
                                }
                                RoomListViewHolder.txttablestatus.Text = StatusMSG;
                                RoomListViewHolder.txttablevalue.Text = availUser + "/" + MaxPlayer;
                            }
                            else // for the Table which doen not exist in actual API response.
                            {
                                // A room with no entry in vacantUserCount is shown as empty and
                                // open, the same as when no counts have arrived at all.
                                RoomListViewHolder.txttablevalue.Text = "0/"+MaxPlayer;
                                RoomListViewHolder.txttablestatus.Text = "Open ";
                            }
                        }
                        else
                        {
                            RoomListViewHolder.txttablevalue.Text = "0/"+MaxPlayer;
                            RoomListViewHolder.txttablestatus.Text = "Open ";
                        }

                        RoomListViewHolder.txtusers.SetTextColor(Color.ParseColor("#6E6E6E"));
                        RoomListViewHolder.txttablestatus.SetTextColor(Color.ParseColor("#6E6E6E"));



                        // The trimmed Id is matched against the joined-room ids. Joined rooms
                        // colour point value, max players and table value with one colour; all
                        // other rooms use a second colour.
                        if (item != null && GlobalApp.Current.gameJoinedList != null && GlobalApp.Current.gameJoinedList.Count > 0)
                        {
                            if (GlobalApp.Current.gameJoinedList.Exists(a => a == Convert.ToInt32(item.Id.Trim())))
                            {
                                RoomListViewHolder.txtpointvalu.SetTextColor(Color.ParseColor("#B67D13"));
                                RoomListViewHolder.txtMaxPlayer.SetTextColor(Color.ParseColor("#B67D13"));
                                RoomListViewHolder.txttablevalue.SetTextColor(Color.ParseColor("#B67D13"));
                            }
                            else
                            {
                                RoomListViewHolder.txtpointvalu.SetTextColor(Color.ParseColor("#CCCCCC"));
                                RoomListViewHolder.txtMaxPlayer.SetTextColor(Color.ParseColor("#CCCCCC"));
                                RoomListViewHolder.txttablevalue.SetTextColor(Color.ParseColor("#CCCCCC"));
                            }
                        }
                        else
                        {
                            RoomListViewHolder.txtpointvalu.SetTextColor(Color.ParseColor("#CCCCCC"));
                            RoomListViewHolder.txtMaxPlayer.SetTextColor(Color.ParseColor("#CCCCCC"));
                            RoomListViewHolder.txttablevalue.SetTextColor(Color.ParseColor("#CCCCCC"));
                        }

                        // Even and odd positions get different backgrounds, giving alternating
                        // stripes.
                        if (position % 2 == 0)   //Set Background Color of Rows
                        {
                            view.SetBackgroundColor(Color.ParseColor("#262626"));

                        }
                        else
                        {
                            view.SetBackgroundColor(Color.ParseColor("#191919"));
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // The view built so far is still returned below, so a failing item shows as a
                    // partly filled row instead of breaking the list.
                    App.Logger.ReportException(ex, "LobbyFragmentView lobbyListAdapterGetView ");
                }
            }
            return view;
        }

        /// <summary>
        /// Stores the base result in the position field before returning it.
        /// </summary>
        public override int GetPosition(object item)
        {
            position = base.GetPosition(item);
            return position;
        }
    }
}
