/*
 * Builds the popup panels that sit over the game table and works out two cards derived from the
 * joker. Each panel method empties the shared rlMenuPopUpHolder, inflates its own layout into it
 * and makes the holder visible, so whichever method runs last decides the panel on screen. Each
 * then fills its TextViews from GameFragmentViewModel, either by copying a value once or by
 * MvvmCross bindings that keep updating. NichluPapluCards writes its result back onto that same
 * view model for other code to read.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MonoRummy;
using common;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using Object = Java.Lang.Object;
using static MonoRummy.Global.GlobalApp;
using System.Resources;
using Android.Graphics.Drawables;
using Android.Text;
using MonoRummy.Model;
using Android.Content;
using MonoRummy.Messenger;

namespace Velvolor.Android.Views.Fragments
{
    public partial class GameFragment : MvxFragment
    {
        /// <summary>
        /// Shows the table details panel: room, chip type, round, buy-in, seats, drop points and
        /// either the multiplier or the prize amount, depending on the game type.
        /// </summary>
        public void OnGameInfo(ShowGameInfo obj)
        {
            // Writes a FlowDetails log line with the room name appended, as the other panel
            // methods do, so the order in which panels opened can be traced.
            App.Logger.WriteToFile(LogTags.FlowDetails.ToString(), "ShowGameInfo"+roomName);

            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // Inflating with a null parent leaves the view without layout parameters, so the
            // match-parent parameters built above are set on it by hand before it is added.
            View content = mActivity.LayoutInflater.Inflate(Resource.Layout.game_layout_info, null);

            // Clearing first keeps a single panel in the holder; without it, opening two panels
            // would stack one on top of the other.
            rlMenuPopUpHolder.RemoveAllViews();
            if (content != null)
            {
                content.LayoutParameters = ll;
                rlMenuPopUpHolder.AddView(content);
                rlMenuPopUpHolder.Visibility = ViewStates.Visible;
            }

            TextView tvRoomName = (TextView)content.FindViewById(Resource.Id.tvRoomName);
            TextView tvTableType = (TextView)content.FindViewById(Resource.Id.tvRoomType);
            TextView tvBuyIn = (TextView)content.FindViewById(Resource.Id.tvBuyIn);
            TextView textView27 = (TextView)content.FindViewById(Resource.Id.textView27);
            TextView tvMaximumPlayers = (TextView)content.FindViewById(Resource.Id.tvMaximumPlayers);
            TextView tvDropPoints = (TextView)content.FindViewById(Resource.Id.tvDropPoints);
            TextView tvGameMidDropPoints = (TextView)content.FindViewById(Resource.Id.tvGameMidDropPoints);
            TextView tvGameType = (TextView)content.FindViewById(Resource.Id.tvGameType);
            TextView tvMultiplier = (TextView)content.FindViewById(Resource.Id.tvMultiplier);
            // The textView30 resource is the caption next to tvMultiplier; its wording has to
            // match whichever value the points check further down puts there.
            TextView tvAmountLabel = (TextView)content.FindViewById(Resource.Id.textView30);

            tvRoomName.SetTypeface(calibari, TypefaceStyle.Normal);
            tvTableType.SetTypeface(calibari, TypefaceStyle.Normal);
            tvBuyIn.SetTypeface(calibari, TypefaceStyle.Normal);
            textView27.SetTypeface(calibari, TypefaceStyle.Normal);
            tvMaximumPlayers.SetTypeface(calibari, TypefaceStyle.Normal);
            tvDropPoints.SetTypeface(calibari, TypefaceStyle.Normal);
            tvGameMidDropPoints.SetTypeface(calibari, TypefaceStyle.Normal);
            tvGameType.SetTypeface(calibari, TypefaceStyle.Normal);
            tvMultiplier.SetTypeface(calibari, TypefaceStyle.Normal);

            // The game type is trimmed and upper-cased before comparing, so " points" and "Points"
            // both count as a points game.
            if (GameFragmentViewModel.GameType.Trim().ToUpper() == "POINTS")
            {
                tvAmountLabel.Text = "Multiplier";
            }
            else
            {
                tvAmountLabel.Text = "Winning Prize";
            }

            // Bind calls on this set take effect only when Apply runs near the end, after all the
            // direct assignments below.
            var bindingSet = this.CreateBindingSet<GameFragment, GameFragmentViewModel>();
           
            bindingSet.Bind(tvGameType).For(t => t.Text).To(vm => vm.GameType);
            // The round id is copied once rather than bound, so this label won't change if RoundId
            // changes while the panel is open.
            textView27.Text = GameFragmentViewModel.RoundId.ToString();
            string chiptype = string.Empty;
            // A chip type of "DUMMY" in any letter case is shown as "Practice". This check does
            // not trim, unlike the length check below.
            if (GameFragmentViewModel.GameRoomData.ChipType.ToUpper() == "DUMMY")
            {
                chiptype = "Practice";
            }
            else if (GameFragmentViewModel.GameRoomData.ChipType.Trim().Length > 9)
            {
                chiptype = GameFragmentViewModel.GameRoomData.ChipType + "..";
            }
            else
            {
                chiptype = GameFragmentViewModel.GameRoomData.ChipType;
            }

            // This check is exact, with no trimming or case change, and it replaces the value
            // chosen above. In a TOURNEY game a DUMMY chip type therefore shows as "DUMMY" and not
            // as "Practice".
            if (GameFragmentViewModel.GameType == "TOURNEY")
            {
                if (GameFragmentViewModel.GameRoomData.ChipType.Trim().Length > 9)
                {
                    chiptype = GameFragmentViewModel.GameRoomData.ChipType + "..";
                }
                else
                {
                    chiptype = GameFragmentViewModel.GameRoomData.ChipType;
                }
            }

            tvTableType.Text = chiptype;
            bindingSet.Bind(tvBuyIn).For(t => t.Text).To(vm => vm.GameRoomData.BuyInLow);
            bindingSet.Bind(tvMaximumPlayers).For(t => t.Text).To(vm => vm.GameRoomData.Players);

            // The room name is split on '#' and only the second part is shown; for example,
            // "12#Royal Table" shows "Royal Table". With no '#', tvRoomName keeps whatever text
            // the layout gave it.
            string[] strlist = GameFragmentViewModel.GameRoomData.RoomName.Split('#');
            if (strlist.Length > 1 && strlist.ElementAt(1) != null)
            {
                tvRoomName.Text=strlist.ElementAt(1);
            }

            bindingSet.Bind(tvDropPoints).For(t => t.Text).To(vm => vm.GameRoomData.InitDropPoints);
            bindingSet.Bind(tvGameMidDropPoints).For(t => t.Text).To(vm => vm.GameRoomData.MidDropPoints);

            // The same points test as above picks the value that matches the caption already set.
            if (GameFragmentViewModel.GameType.Trim().ToUpper() == "POINTS")
            {
                tvMultiplier.Text = GameFragmentViewModel.GameRoomData.Multiplier.ToString();
            }
            else
            {
                // The amount may hold a list after '#'; in that case only the first
                // comma-separated entry is shown. For example, "x#500,300,200" shows "500", and a
                // plain "500" with no '#' is shown as it is.
                String[] strNoOfLimits = GameFragmentViewModel.GameRoomData.Amount.Split('#');

                if (strNoOfLimits != null && strNoOfLimits.Length > 1)
                {
                    string[] strPriceAmounts = strNoOfLimits[1].Split(',');
                    if (strPriceAmounts != null && strPriceAmounts.ElementAt(0) != null)
                    {
                        tvMultiplier.Text = System.Convert.ToString(strPriceAmounts.ElementAt(0));
                    }
                }
                else
                {
                    tvMultiplier.Text = strNoOfLimits.ElementAt(0).ToString();
                }
            }
            // Applying here switches on the game type, buy-in, players and both drop-point
            // bindings at once.
            bindingSet.Apply();

            ((TextView)content.FindViewById(Resource.Id.textView25)).SetTypeface(calibari, TypefaceStyle.Bold);
            ((TextView)content.FindViewById(Resource.Id.textView28)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView19)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView11)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView20)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView22)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView24)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView26)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView29)).SetTypeface(calibari, TypefaceStyle.Normal);
            ((TextView)content.FindViewById(Resource.Id.textView30)).SetTypeface(calibari, TypefaceStyle.Normal);
        }

        /// <summary>
        /// Shows the points-progress panel. Its four values are bound rather than copied, so the
        /// timer, thresholds and multiplier keep updating while the panel is open.
        /// </summary>
        private void ShowPointsInfo()
        {
            App.Logger.WriteToFile(LogTags.FlowDetails.ToString(), "ShowPointsinfo"+roomName);

            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View content = mActivity.LayoutInflater.Inflate(Resource.Layout.game_layout_points, null);

            rlMenuPopUpHolder.RemoveAllViews();
            if (content != null)
            {
                content.LayoutParameters = ll;
                rlMenuPopUpHolder.AddView(content);
                rlMenuPopUpHolder.Visibility = ViewStates.Visible;
            }

            TextView tvPointsTimer = content.FindViewById<TextView>(Resource.Id.tvPointsTimer);
            TextView tvIncValue = content.FindViewById<TextView>(Resource.Id.tvIncValue);
            TextView tvCurrentThreshold = content.FindViewById<TextView>(Resource.Id.tvCurrentThreshold);
            TextView tvCurrentMultiplier = content.FindViewById<TextView>(Resource.Id.tvCurrentMultiplier);

            var bindingSet = this.CreateBindingSet<GameFragment, GameFragmentViewModel>();
            bindingSet.Bind(tvPointsTimer).For(t => t.Text).To(vm => vm.PointTimer);
            // The fields are matched crosswise by name: tvIncValue shows CurrenThreshhold and
            // tvCurrentThreshold shows NextThreshhold.
            bindingSet.Bind(tvIncValue).For(t => t.Text).To(vm => vm.CurrenThreshhold);
            bindingSet.Bind(tvCurrentThreshold).For(t => t.Text).To(vm => vm.NextThreshhold);
            bindingSet.Bind(tvCurrentMultiplier).For(t => t.Text).To(vm => vm.CurrenMultiPlier);
            bindingSet.Apply();

            // textView25 is made bold while the other captions stay normal; the level panel reuses
            // textView22 and textView24 but makes them bold.
            content.FindViewById<TextView>(Resource.Id.textView25).SetTypeface(calibari, TypefaceStyle.Bold);
            content.FindViewById<TextView>(Resource.Id.textView31).SetTypeface(calibari, TypefaceStyle.Normal);
            content.FindViewById<TextView>(Resource.Id.textView34).SetTypeface(calibari, TypefaceStyle.Normal);
            content.FindViewById<TextView>(Resource.Id.textView22).SetTypeface(calibari, TypefaceStyle.Normal);
            content.FindViewById<TextView>(Resource.Id.textView24).SetTypeface(calibari, TypefaceStyle.Normal);
            tvPointsTimer.SetTypeface(calibari, TypefaceStyle.Normal);
            tvIncValue.SetTypeface(calibari, TypefaceStyle.Normal);
            tvCurrentThreshold.SetTypeface(calibari, TypefaceStyle.Normal);
            tvCurrentMultiplier.SetTypeface(calibari, TypefaceStyle.Normal);
        }
        /// <summary>
        /// Shows the level panel, a smaller form of the points panel that keeps only the next
        /// threshold and the current multiplier, with the same bindings to NextThreshhold and
        /// CurrenMultiPlier.
        /// </summary>
        private void ShowLevelInfo()
        {
            App.Logger.WriteToFile(LogTags.FlowDetails.ToString(), "ShowLevelINfo"+roomName);

            LinearLayout.LayoutParams ll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            View content = mActivity.LayoutInflater.Inflate(Resource.Layout.game_layout_level, null);

            rlMenuPopUpHolder.RemoveAllViews();
            if (content != null)
            {
                content.LayoutParameters = ll;
                rlMenuPopUpHolder.AddView(content);
                rlMenuPopUpHolder.Visibility = ViewStates.Visible;
            }

            TextView tvCurrentThreshold = content.FindViewById<TextView>(Resource.Id.tvCurrentThreshold);
            TextView tvCurrentMultiplier = content.FindViewById<TextView>(Resource.Id.tvCurrentMultiplier);

            // The binding set is created fresh and applied at once, as in the other panels, so the
            // two labels follow the view model from here on.
            var bindingSet = this.CreateBindingSet<GameFragment, GameFragmentViewModel>();
            bindingSet.Bind(tvCurrentThreshold).For(t => t.Text).To(vm => vm.NextThreshhold);
            bindingSet.Bind(tvCurrentMultiplier).For(t => t.Text).To(vm => vm.CurrenMultiPlier);
            bindingSet.Apply();

            content.FindViewById<TextView>(Resource.Id.textView25).SetTypeface(calibari, TypefaceStyle.Bold);
            tvCurrentThreshold.SetTypeface(calibari, TypefaceStyle.Normal);
            tvCurrentMultiplier.SetTypeface(calibari, TypefaceStyle.Normal);
            
            content.FindViewById<TextView>(Resource.Id.textView22).SetTypeface(calibari, TypefaceStyle.Bold);
            content.FindViewById<TextView>(Resource.Id.textView24).SetTypeface(calibari, TypefaceStyle.Bold);
        }

        /// <summary>
        /// Builds NichluCard and PapluCard from JokerCard: both take the joker's suit, and their
        /// face values sit one below and one above the joker's face value.
        /// </summary>
        public void NichluPapluCards()
        {
            App.Logger.WriteToFile(LogTags.FlowDetails.ToString(), "NichluPapluCard" + roomName);

            // With no joker the method returns at once, leaving NichluCard and PapluCard as they
            // were, including values from an earlier joker.
            if (GameFragmentViewModel.JokerCard == null)
                return;
            // New Card objects are created on every call, so other code holding the earlier
            // instances keeps the old values.
            GameFragmentViewModel.NichluCard = new Card();
            GameFragmentViewModel.PapluCard = new Card();

            GameFragmentViewModel.NichluCard._suit = GameFragmentViewModel.JokerCard._suit;
            GameFragmentViewModel.PapluCard._suit = GameFragmentViewModel.JokerCard._suit;

            // The plain arithmetic comes first; for a joker face value of 7 this gives 6 and 8.
            // The two checks below then override one side for the edge faces.
            GameFragmentViewModel.NichluCard._face._value = GameFragmentViewModel.JokerCard._face._value - 1;
            GameFragmentViewModel.PapluCard._face._value = GameFragmentViewModel.JokerCard._face._value + 1;

            // When the joker's face equals FaceMap["2"], the lower card takes FaceMap["1"] instead
            // of the joker's value minus one.
            if (GameFragmentViewModel.JokerCard._face._value == MonoRummy.Constants.CardMapper.FaceMap["2"])
            {
                GameFragmentViewModel.NichluCard._face._value = MonoRummy.Constants.CardMapper.FaceMap["1"];
            }
            // When the joker's face equals FaceMap["1"], the upper card takes FaceMap["2"] instead
            // of the joker's value plus one. These checks must run after the arithmetic above, or
            // they would be overwritten.
            if (GameFragmentViewModel.JokerCard._face._value == MonoRummy.Constants.CardMapper.FaceMap["1"])
            {
                GameFragmentViewModel.PapluCard._face._value = MonoRummy.Constants.CardMapper.FaceMap["2"];
            }
        }
    }
}
