/*
 * Builds the lobby's tournament rows and keeps the countdown objects for rows that can still be
 * joined. TourneyListAdapter casts the bound ItemsSource to TourneyGame items. GetView inflates a
 * row, parses the start date, fills name, prize, fee, players and start time, shows club badges
 * and late-registration or rebuy tags, and maps MttStatus to JOIN, RUNNING or ENDED. For a row
 * that is open for joining or still in late registration, it creates a ViewHolder set up with the
 * start time and late-registration minutes. That holder goes into the list passed to the
 * constructor, and holdersByPosition replaces the holder earlier made for the same position.
 * Whoever owns that list can call updateTimeRemaining with the server time to refresh each label.
 * ViewHolder also has a second mode for the player's own tournaments that drives a play button and
 * a start label, and GameVariants is a plain pair of strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
using Mvvm= MvvmCross.Platform;
using Android.Text;
using MvvmCross.Binding.Droid.Views;
using Android.Text.Style;

namespace Velvolor.Android.Views.Fragments.LobbyFragments
{
    /// <summary>
    /// Works in one of two modes chosen by which setData overload runs; isMyTourney records the
    /// mode. Both overloads call updateTimeRemaining at once. The status-string overload therefore
    /// needs btnPlay, txtTourneyStatus and txtTourneyStartDate assigned beforehand, or it throws
    /// NullReferenceException.
    /// </summary>
    public class ViewHolder
    {
        public string date;
        public string time;
        public TextView txtTourneyStartDate;
        public TextView txtTourneyStatus;
        public string status;
        private DateTime expirationTime;
        private DateTime startTime;
        public Button btnPlay;

        public void setData(DateTime exTime, DateTime _startTime, string _status)
        {
            status = _status;
            this.expirationTime = exTime;
            this.startTime = _startTime;
            // date uses "dd MMM", for example "05 Mar"; time uses the 12-hour "hh:mm tt", for
            // example "07:30 PM".
            date =$"{startTime:dd}" + " " +$"{startTime:MMM}";
            time = startTime.ToString("hh:mm tt");
            isMyTourney = true;
            // Measured against GlobalApp.Current.ServerDateTime, not the device clock.
            updateTimeRemaining(GlobalApp.Current.ServerDateTime);
        }

        public void setData(double _lateRegTime, DateTime _startTime, TextView _txttourneystatus)
        {
            // Late registration closes this many minutes after start: a start at 19:00 with 15
            // minutes gives 19:15.
            this.expirationTime = _startTime.AddMinutes(_lateRegTime);
            this.startTime = _startTime;
            txtTourneyStatus = _txttourneystatus;
            isMyTourney = false;
            updateTimeRemaining(GlobalApp.Current.ServerDateTime);
        }

        bool isMyTourney;

        /// <summary>
        /// Refreshes the row's labels for the given time. In own-tourney mode it drives the button
        /// and start label. In list mode it only sets the text and background of txtTourneyStatus.
        /// </summary>
        public void updateTimeRemaining(DateTime currentTime)
        {

            if (isMyTourney)
            {
            // Positive before start; the branch below is taken while the start is still now or
            // later.
            TimeSpan leftTime = this.startTime - currentTime;
            if (this.startTime >= currentTime)
            {
                //remaining time is less than an hour
                if (leftTime.TotalHours < 1)
                {
                        // Under an hour to go, the row shows a live hh:mm:ss countdown and a
                        // WITHDRAW button. For example, a 19:00 start at 18:15:30 shows
                        // "00:44:30". If expirationTime has already passed, the button becomes a
                        // disabled PLEASE WAIT instead.
                        status = "JOIN";
                        btnPlay.Enabled = true;
                        txtTourneyStatus.Text = "Starts in ";
                        txtTourneyStartDate.Text = $"{leftTime:hh\\:mm\\:ss}";
                        btnPlay.SetBackgroundResource(Resource.Drawable.Tourney_withdraw);
                        btnPlay.Text = "WITHDRAW";

                        if (expirationTime < currentTime)
                        {
                            btnPlay.SetBackgroundResource(Resource.Drawable.Tourney_inprogress);
                            btnPlay.Text = "PLEASE WAIT";
                            btnPlay.Enabled = false;
                        }
                }
                    else
                    {
                        // An hour or more ahead, the row shows the stored date and time in place
                        // of a countdown.
                        txtTourneyStatus.Text = "Starts at ";
                        txtTourneyStartDate.Text = date + " " + time;
                        btnPlay.SetBackgroundResource(Resource.Drawable.Tourney_withdraw);
                        btnPlay.Text = "WITHDRAW";
                        btnPlay.Enabled = true;
                    }

            }
            else if (this.startTime < currentTime || status.ToUpper() == "RUNNING")
            {
                // Once the start has passed, leftTime is the elapsed time. The start is shown with
                // 24-hour HH alongside tt, unlike the 12-hour time set in setData.
                leftTime = currentTime - this.startTime;
                status = "RUNNING";
                txtTourneyStatus.Text = "Running from ";
                btnPlay.SetBackgroundResource(Resource.Drawable.Tourney_play);
                btnPlay.Text = "PLAY";
                btnPlay.Enabled = true;
                    txtTourneyStartDate.Text = $"{startTime:dd}" + " " + $"{startTime:MMM}" + " " + startTime.ToString("HH:mm tt");

                    // For the first 20 seconds after start the button is a disabled PLEASE WAIT
                    // and the label reads "00:00:00". A 19:00:00 start at 19:00:12 is still inside
                    // that window.
                    if (leftTime.TotalSeconds < 20)
                {
                    txtTourneyStartDate.Text = "00:00:00";
                    btnPlay.SetBackgroundResource(Resource.Drawable.Tourney_inprogress);
                    btnPlay.Text = "PLEASE WAIT";
                    btnPlay.Enabled = false;
                }
            }
            }
            else
            {
                // Before start the label reads JOIN. After start it reads Late Reg. until
                // expiration, but only when the late period is non-zero; otherwise it reads
                // RUNNING. With a 19:00 start and 15 minutes, 19:10 gives Late Reg. and 19:16
                // gives RUNNING; with 0 minutes, any time after 19:00 gives RUNNING.
                if (startTime > currentTime)// Registration starts
                {

                    txtTourneyStatus.Text = "JOIN";
                    txtTourneyStatus.SetBackgroundResource(Resource.Drawable.Tourney_play_now_blue);

                }
                else if (currentTime <= expirationTime && startTime != expirationTime)//Late registration
                {
                    txtTourneyStatus.Text = "Late Reg.";
                    txtTourneyStatus.SetBackgroundResource(Resource.Drawable.Tourney_play_now_green);

                }
                else
                {
                    txtTourneyStatus.Text = "RUNNING";
                    txtTourneyStatus.SetBackgroundResource(Resource.Drawable.Tourney_play_now_orange);
                }
            }
        }
    }

    /// <summary>
    /// Adapter for tournament rows; it shares its countdown holders with the caller through
    /// lstHolder.
    /// </summary>
    public class TourneyListAdapter : MvxAdapter
    {
        /// <summary>
        /// Typed view of ItemsSource, set in the setter and indexed by GetView.
        /// </summary>
        IEnumerable<MonoRummy.TourneyGame> _games;
        Context _context;
        private int position;
        private Typeface calibariRegular;
        private Typeface calibariBold;

        /// <summary>
        /// _lstHolder is owned by the caller; this adapter adds holders to it and removes them from
        /// it as rows are drawn.
        /// </summary>
        public TourneyListAdapter(Context context, IMvxAndroidBindingContext bindingContext,List<ViewHolder> _lstHolder)
            : base(context, bindingContext)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.Infos.ToString(), "TourneyListAdapter Constructor");

            _context = context;

            calibariRegular = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");
            calibariBold = Typeface.CreateFromAsset(_context.Assets, "fonts/Ubuntu-Regular.ttf");
            lstHolder = _lstHolder;
        }

        /// <summary>
        /// Gives 0 for TourneyGame items and 1 otherwise; GetView builds every row the same way
        /// regardless.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (GetRawItem(position) is MonoRummy.TourneyGame)
            {
                System.Console.WriteLine("This is a tourney game GetItemViewType");
                return 0;
            }
            return 1;
        }

        public override IEnumerable ItemsSource
        {
            get { 
                return base.ItemsSource; 
            }
            set
            {
                base.ItemsSource = value;
                _games = (IEnumerable<MonoRummy.TourneyGame>)value;
            }
        }

        public override int ViewTypeCount
        {
            get { return 1; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // This value is replaced by a freshly inflated row inside the try, so convertView is
            // never reused.
            View view = convertView;
            
            // ItemsSource must be bound before rows are requested: this line runs outside the try,
            // so a null _games throws out of GetView.
            Console.WriteLine("Exception occured after " + position + " games count " + _games.Count());

            {
                try
                {
                    view = LayoutInflater.From(_context).Inflate(Resource.Layout.Tourney_Room_List_Items, null);

                    if (view == null)
                    {
                        Console.WriteLine("view is null inside " + position);
                    }

                    // These TourneyListViewHolder fields are reassigned on each call and refer to
                    // this row's views only until the next GetView.
                    TourneyListViewHolder.txttourneyname = view.FindViewById<TextView>(Resource.Id.txtTourneyName);
                    TourneyListViewHolder.txtentreefee = view.FindViewById<TextView>(Resource.Id.txtTourneyEntreeFees);
                    TourneyListViewHolder.txtusercout = view.FindViewById<TextView>(Resource.Id.txtTourneyUserCount);
                    TourneyListViewHolder.txtprize = view.FindViewById<TextView>(Resource.Id.txtTourneyPrize);
                    TourneyListViewHolder.txtstartdate = view.FindViewById<TextView>(Resource.Id.txtTourneyStartDate);
                    TourneyListViewHolder.txtseprator = view.FindViewById<TextView>(Resource.Id.txtTourneySeprator);

                    LinearLayout viewLateReg = view.FindViewById<LinearLayout>(Resource.Id.viewLR);
                    TextView txttourneyjoin = view.FindViewById<TextView>(Resource.Id.txttourneyjoin);
                    TextView txttourneyplay = view.FindViewById<TextView>(Resource.Id.txttourneyplay);

                    TextView textLateReg = view.FindViewById<TextView>(Resource.Id.textLate);
                    TextView textReBuy = view.FindViewById<TextView>(Resource.Id.textRebuy);

                    // A position past the end of the sequence throws, and the catch returns the
                    // row unfilled.
                    MonoRummy.TourneyGame item = _games.ElementAt(position);
                    if (item != null)
                    {

                        // The start date is tried first with DateTime.Parse in the current
                        // culture, then with the exact format "dd MMM yyyy HH:mm tt" in en-US. If
                        // both fail, TryParseExact leaves DateTime.MinValue, so the initial
                        // DateTime.Now does not survive a failed parse.
                        DateTime OutParam = DateTime.Now;
                        try
                        {
                            OutParam = DateTime.Parse(item.StartDate);
                        }
                        catch (Exception)
                        {
                            DateTime.TryParseExact(item.StartDate, "dd MMM yyyy HH:mm tt",
                                                                        CultureInfo.CreateSpecificCulture("en-US"),
                                                                        DateTimeStyles.None, out OutParam);
                        }

                        string date1 = $"{OutParam:dd}" +" " + $"{OutParam:MMM}";
                        string time1 = OutParam.ToString("hh:mm tt");

                        TextView tourneyPrefix = view.FindViewById<TextView>(Resource.Id.tourney_prefix);
                        tourneyPrefix.SetTypeface(calibariRegular, TypefaceStyle.Bold);

                        LinearLayout ll = (LinearLayout)view.FindViewById(Resource.Id.llclublogo_Tourney);
                        ImageView ivClubLogo = (ImageView)view.FindViewById(Resource.Id.Club_Logo);

                        tourneyPrefix.Visibility = ViewStates.Visible;

                        // An empty IsClub, or "null" or "false" in any case, hides the club strip
                        // and shows the plain logo. Any other value is lowercased and split on
                        // commas, each piece turning on one badge; "Gold,Diamond" shows the gold
                        // and diamond badges. The pieces are matched without trimming.
                        if (string.IsNullOrEmpty(item.IsClub.Trim()) || item.IsClub.Trim().ToLower() == "null" || item.IsClub.Trim().ToLower() == "false")
                        {
                            ll.Visibility = ViewStates.Gone;
                            ivClubLogo.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            string _clubIcon = item.IsClub.Trim().ToLower();
                            if (_clubIcon.Contains(','))
                            {
                                string[] icons = _clubIcon.Split(',');
                                for (int i = 0; i < icons.Length; i++)
                                {
                                    switchClubIcon(icons[i], view);
                                }
                            }
                            else
                            {
                                switchClubIcon(_clubIcon, view);
                            }

                            ll.Visibility = ViewStates.Visible;
                            ivClubLogo.Visibility = ViewStates.Gone;

                        }

                        textLateReg.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        txttourneyplay.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        textReBuy.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        txttourneyjoin.SetTypeface(calibariBold, TypefaceStyle.Bold);

                        TourneyListViewHolder.txttourneyname.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        TourneyListViewHolder.txtprize.SetTypeface(calibariRegular, TypefaceStyle.Bold);
                        TourneyListViewHolder.txtentreefee.SetTypeface(calibariRegular, TypefaceStyle.Italic);
                        TourneyListViewHolder.txtusercout.SetTypeface(calibariRegular, TypefaceStyle.Italic);
                        TourneyListViewHolder.txtstartdate.SetTypeface(calibariRegular, TypefaceStyle.Italic);
                        TourneyListViewHolder.txtseprator.SetTypeface(calibariRegular, TypefaceStyle.Italic);


                        // A null Remarks, Prize or Fee makes Trim throw into the catch; an empty
                        // value leaves only the label prefix.
                        TourneyListViewHolder.txttourneyname.Text = string.IsNullOrEmpty(item.Remarks.Trim()) ? string.Empty : item.Remarks.Trim() + " ";
                        TourneyListViewHolder.txtprize.Text = "Prize: " + Convert.ToString(string.IsNullOrEmpty(item.Prize.Trim()) ? string.Empty : item.Prize.Trim()) + " ";
                        TourneyListViewHolder.txtentreefee.Text = "Entry : " + Convert.ToString(string.IsNullOrEmpty(item.Fee.Trim()) ? string.Empty : item.Fee.Trim()) + " ";
                        TourneyListViewHolder.txtusercout.Text = " : " + item.UserCount + " ";
                        TourneyListViewHolder.txtstartdate.Text = date1 + ", " + time1.ToUpper() + " ";

                        TourneyListViewHolder.txtentreefee.SetTextColor(global::Android.Graphics.Color.ParseColor("#6e6e6e"));
                        TourneyListViewHolder.txtusercout.SetTextColor(global::Android.Graphics.Color.ParseColor("#6e6e6e"));
                        TourneyListViewHolder.txtstartdate.SetTextColor(global::Android.Graphics.Color.ParseColor("#6e6e6e"));
                        TourneyListViewHolder.txtseprator.SetTextColor(global::Android.Graphics.Color.ParseColor("#6e6e6e"));

                        // The three tag blocks run in order, and later ones override earlier ones.
                        // LateReg TRUE alone shows the late tag, while IsRebuy TRUE shows the
                        // rebuy tag, overriding late. Both TRUE shows all three tags, including
                        // txttourneyplay, and both FALSE hides all three. Other combinations keep
                        // the layout's defaults for the tags left untouched.
                        if (!string.IsNullOrEmpty(item.LateReg))
                        {
                            if (item.LateReg.Trim().ToUpper() == "TRUE")
                            {
                                textLateReg.Visibility = ViewStates.Visible;
                                txttourneyplay.Visibility = ViewStates.Gone;
                                textReBuy.Visibility = ViewStates.Gone;
                            }
                        }


                        if (!string.IsNullOrEmpty(item.IsRebuy))
                        {
                            if (item.IsRebuy.Trim().ToUpper() == "TRUE")
                            {
                                textLateReg.Visibility = ViewStates.Gone;
                                txttourneyplay.Visibility = ViewStates.Gone;
                                textReBuy.Visibility = ViewStates.Visible;
                            }
                        }
                        
                        if (!string.IsNullOrEmpty(item.LateReg) && (!string.IsNullOrEmpty(item.IsRebuy)))
                        {
                            if (item.LateReg.Trim().ToUpper() == "TRUE" && item.IsRebuy.Trim().ToUpper() == "TRUE")
                            {
                                textLateReg.Visibility = ViewStates.Visible;
                                txttourneyplay.Visibility = ViewStates.Visible;
                                textReBuy.Visibility = ViewStates.Visible;
                            }
                        }
                        
                        if (!string.IsNullOrEmpty(item.LateReg) && (!string.IsNullOrEmpty(item.IsRebuy)))
                        {
                            if (item.LateReg.Trim().ToUpper() == "FALSE" && item.IsRebuy.Trim().ToUpper() == "FALSE")
                            {
                                textLateReg.Visibility = ViewStates.Gone;
                                txttourneyplay.Visibility = ViewStates.Gone;
                                textReBuy.Visibility = ViewStates.Gone;
                            }
                        }

                        string lblMttStatus = string.Empty;

                        // The comparison is exact and case-sensitive after trimming: Registering
                        // or Announced becomes JOIN, Active or Started becomes RUNNING, and
                        // Completed becomes ENDED. Any other value falls back to JOIN.
                        if (item.MttStatus.Trim().Equals("Registering") || item.MttStatus.Trim().Equals("Announced"))
                        {
                            lblMttStatus = "JOIN";
                        }
                        else if (item.MttStatus.Trim().Equals("Active") || item.MttStatus.Trim().Equals("Started"))
                        {
                            lblMttStatus = "RUNNING";
                        }
                        else if (item.MttStatus.Trim().Equals("Completed"))
                        {
                            lblMttStatus = "ENDED";
                        }
                        else lblMttStatus = "JOIN";

                        txttourneyjoin.Text = lblMttStatus;

                        // Each call builds a new holder. Whatever holder was last recorded for
                        // this position is removed from the shared list first, so the list keeps
                        // at most one holder per position.
                        var viewHolder = new ViewHolder();
                        ViewHolder oldHolder;
                        if (holdersByPosition.TryGetValue(position, out oldHolder))
                            lstHolder.Remove(oldHolder);
                        holdersByPosition[position] = viewHolder;
                        // The countdown uses the same parsed start date as the display above.
                        DateTime t = OutParam;
                        // Late-registration minutes are parsed with the invariant culture, so "15"
                        // gives 15.0; an empty value gives 0. A null value makes Trim throw into
                        // the catch.
                        double Lateregtimenew = string.IsNullOrEmpty(item.LateRegPeriod.Trim()) ? 0 : Convert.ToDouble(item.LateRegPeriod, CultureInfo.InvariantCulture);

                        // A JOIN row gets a countdown holder only while its start is still ahead
                        // by server time. A JOIN row whose start has passed keeps the blue label
                        // but gets no holder.
                        if (lblMttStatus == "JOIN")
                        {
                            txttourneyjoin.SetBackgroundResource(Resource.Drawable.Tourney_play_now_blue);

                            if (t > GlobalApp.Current.ServerDateTime)
                            {
                               
                                viewHolder.setData(Lateregtimenew, t, txttourneyjoin);
                                // Every ViewHolder is newly created and uses reference equality,
                                // so Contains is always false. The row's previous holder was
                                // removed above, so each row keeps one holder.
                                if (!lstHolder.Contains(viewHolder))
                                    lstHolder.Add(viewHolder);
                            }
                        }
                        else if (lblMttStatus == "RUNNING")
                        {
                            txttourneyjoin.SetBackgroundResource(Resource.Drawable.Tourney_play_now_orange);

                            // Minutes since start by server time. With a 19:00 start, server time
                            // 19:10 and a 15-minute period, 10 is at most 15 and LateReg is not
                            // "false", so the row turns green and gets a holder. At 19:15 that
                            // holder's updateTimeRemaining would switch the label to RUNNING.
                            var leftTime = (GlobalApp.Current.ServerDateTime - t);
                            

                            if (!string.IsNullOrEmpty(item.LateReg) && item.LateReg.Trim().ToLower() != "false" && leftTime.TotalMinutes <= Lateregtimenew)
                            {

                                txttourneyjoin.SetBackgroundResource(Resource.Drawable.Tourney_play_now_green);

                                viewHolder.setData(Lateregtimenew, t, txttourneyjoin);
                                if (!lstHolder.Contains(viewHolder))
                                    lstHolder.Add(viewHolder);
                            }
                            else
                            {
                                if (lstHolder.Contains(viewHolder))
                                    lstHolder.Remove(viewHolder);
                            }
                        }
                        else if (lblMttStatus == "ENDED")
                        {
                            // Ended tournaments get the ended background and no holder.
                            txttourneyjoin.SetBackgroundResource(Resource.Drawable.Ended);
                            if (lstHolder.Contains(viewHolder))
                                lstHolder.Remove(viewHolder);
                        }

                        // Joined tournaments, matched by trimmed numeric Id, colour the name,
                        // prize and prefix with one colour; all others use a second colour.
                        if (item != null && GlobalApp.Current.tourneyJoinedList != null && GlobalApp.Current.tourneyJoinedList.Count > 0)
                        {
                            if (GlobalApp.Current.tourneyJoinedList.Exists(a => a == Convert.ToInt32(item.Id.Trim())))
                            {
                                TourneyListViewHolder.txttourneyname.SetTextColor(Color.ParseColor("#B67D13"));
                                TourneyListViewHolder.txtprize.SetTextColor(Color.ParseColor("#B67D13"));
                               
                                tourneyPrefix.SetTextColor(Color.ParseColor("#B67D13"));
                            }
                            else
                            {
                                TourneyListViewHolder.txttourneyname.SetTextColor(Color.ParseColor("#CCCCCC"));
                                TourneyListViewHolder.txtprize.SetTextColor(Color.ParseColor("#CCCCCC"));
                               
                                tourneyPrefix.SetTextColor(Color.ParseColor("#CCCCCC"));
                            }
                        }
                        else
                        {
                            TourneyListViewHolder.txttourneyname.SetTextColor(Color.ParseColor("#CCCCCC"));
                            TourneyListViewHolder.txtprize.SetTextColor(Color.ParseColor("#CCCCCC"));
                           
                            tourneyPrefix.SetTextColor(Color.ParseColor("#CCCCCC"));
                        }

                        // Alternates both the row background and the late-registration strip
                        // background by even or odd position.
                        if (position % 2 == 0)   //Set Background Color of Rows
                        {
                            view.SetBackgroundColor(Color.ParseColor("#262626"));
                            viewLateReg.SetBackgroundColor(Color.ParseColor("#1B1B1B"));
                        }
                        else
                        {
                            view.SetBackgroundColor(Color.ParseColor("#191919"));
                            viewLateReg.SetBackgroundColor(Color.ParseColor("#131313"));
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    // The partly filled view is still returned, so one bad item does not break the
                    // list.
                    App.Logger.ReportException(ex, "LobbyFragmentView TourneyListAdapter GetView ");
                }
            }
            return view;
        }
        /// <summary>
        /// Shared list of active countdown holders, received from the constructor.
        /// </summary>
        private List<ViewHolder> lstHolder;
        /// <summary>
        /// Keyed by list position for the adapter's lifetime. If items change order, the holder
        /// replaced is the one last drawn at that position, not necessarily one for the same
        /// tournament.
        /// </summary>
        private Dictionary<int, ViewHolder> holdersByPosition = new Dictionary<int, ViewHolder>();

        /// <summary>
        /// Makes the badge for a known tier name visible; unknown names are ignored. It never hides
        /// badges, but each call starts from a freshly inflated row.
        /// </summary>
        private void switchClubIcon(string clubIcon, global::Android.Views.View view)
        {
            switch (clubIcon)
            {
                case "bronze":
                    {
                        var ivbronze = view.FindViewById<ImageView>(Resource.Id.ivbronze);
                        ivbronze.Visibility = ViewStates.Visible;
                        break;
                    }
                case "silver":
                    {
                        var ivsilver = view.FindViewById<ImageView>(Resource.Id.ivsilver);

                        ivsilver.Visibility = ViewStates.Visible;
                        break;
                    }
                case "platinum":
                    {
                        var ivplatinum = view.FindViewById<ImageView>(Resource.Id.ivplatinum);
                        ivplatinum.Visibility = ViewStates.Visible;
                        break;
                    }

                case "gold":
                    {
                        var ivgold = view.FindViewById<ImageView>(Resource.Id.ivgold);
                        ivgold.Visibility = ViewStates.Visible;
                        break;
                    }
                case "diamond":
                    {
                        var ivdiamond = view.FindViewById<ImageView>(Resource.Id.ivdiamond);
                        ivdiamond.Visibility = ViewStates.Visible;
                        break;
                    }

                case "royale":
                    {
                        var ivroyale = view.FindViewById<ImageView>(Resource.Id.ivroyale);
                        ivroyale.Visibility = ViewStates.Visible;
                        break;
                    }
            }
        }

        /// <summary>
        /// Stores the base result in the position field before returning it.
        /// </summary>
        public override int GetPosition(object item)
        {
            position = base.GetPosition(item);
            if (item is MonoRummy.TourneyGame)
            {
                System.Console.WriteLine("This is a tourney game GetPosition");
            }

            return position;
        }
    }

    /// <summary>
    /// Plain pair of a variant key and its display label, with no behaviour here.
    /// </summary>
    public class GameVariants
    {
        public string GameVariant { get; set; }
        public string LabelName { get; set; }
    }
}
