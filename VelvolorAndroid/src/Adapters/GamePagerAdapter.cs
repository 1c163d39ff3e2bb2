using System;
using System.Collections.Generic;
using Android.Support.V4.App;
using Android.Support.V4.View;
using MonoRummy;
using MonoRummy.Global;
using Velvolor.Android.Views.Fragments;

namespace Velvolor.Android.Adapters
{
    /// <summary>
    /// The game screen's tables, one page per joined room, keyed by room name. A page's fragment
    /// is given the view model the room was opened with (GlobalApp.OpenGames).
    /// </summary>
    public class GamePagerAdapter : FragmentStatePagerAdapter
    {
        private readonly ViewPager _viewPager;
        private readonly List<GameFragment> _fragments = new List<GameFragment>();

        public GamePagerAdapter(FragmentActivity activity, FragmentManager fragmentManager, ViewPager viewPager) : base(fragmentManager)
        {
            _viewPager = viewPager;
        }

        public override int Count
        {
            get { return _fragments.Count; }
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }

        /// <summary>
        /// A removed table is no longer a page; the others keep their place in order.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            int index = _fragments.IndexOf(@object as GameFragment);
            return index >= 0 ? index : PositionNone;
        }

        /// <summary>
        /// Opens a page for the room and brings it to the front.
        /// </summary>
        public void AddFragment(Type fragmentType, string roomName)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEPAGERADAPTER.ToString(), "AddFragment " + roomName);
            var fragment = (GameFragment)Activator.CreateInstance(fragmentType, roomName);
            GameViews game = GlobalApp.Current.OpenGames.Find(a => a.RoomName == roomName);
            if (game != null)
            {
                fragment.GameFragmentViewModel = game.Model;
            }
            _fragments.Add(fragment);
            NotifyDataSetChanged();
            _viewPager.SetCurrentItem(_fragments.Count - 1, false);
        }

        public void RemoveFragment(string roomName)
        {
            App.Logger.WriteToFile(GlobalApp.LogTags.GAMEPAGERADAPTER.ToString(), "RemoveFragment " + roomName);
            int index = GetRoomIndex(roomName);
            if (index >= 0)
            {
                _fragments.RemoveAt(index);
                NotifyDataSetChanged();
            }
        }

        public GameFragment GetFragment(int position)
        {
            return position >= 0 && position < _fragments.Count ? _fragments[position] : null;
        }

        /// <summary>
        /// The page of the room, or null when the room has none.
        /// </summary>
        public GameFragment GetFragment(string roomName)
        {
            return GetFragment(GetRoomIndex(roomName));
        }

        /// <summary>
        /// The room's page number, or -1 when it has none.
        /// </summary>
        public int GetRoomIndex(string roomName)
        {
            return _fragments.FindIndex(a => a.roomName == roomName);
        }

        public List<GameFragment> GetActiveGameFragments()
        {
            return new List<GameFragment>(_fragments);
        }
    }
}
