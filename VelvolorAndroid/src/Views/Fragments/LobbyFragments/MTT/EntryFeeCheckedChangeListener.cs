/*
 * Makes a group of entry-fee check boxes in the lobby behave like radio buttons. When one of them
 * changes, every box in LobbyView's chkEntryChipCheckBoxes is cleared, and only the box that fired
 * keeps the new state, with its drawable switched between the selected and unselected images. The
 * work is posted to the activity's UI thread, and exceptions go to the app logger.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MonoRummy.Messanger;
using MonoRummy.Model;
using Object = Java.Lang.Object;
using Exception = System.Exception;
using System.Timers;
using Java.Util;
using MonoRummy;
using MonoRummy.Global;

namespace Velvolor.Android.Views.Fragments.LobbyFragments.MTT
{
    public class EntryFeeCheckedChangeListener : Object, CompoundButton.IOnCheckedChangeListener
    {
        public LobbyView activity;
        public EntryFeeCheckedChangeListener(LobbyView activity)
        {
            this.activity = activity;
        }
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            try
            {
                activity.RunOnUiThread(() =>
                {
                    // The loop clears every box in the list, including the one that fired, so
                    // buttonView.Checked is set again afterwards to keep the user's choice.
                    for (int i = 0; i < activity.chkEntryChipCheckBoxes.Count; i++)
                    {
                        activity.chkEntryChipCheckBoxes[i].Checked = false;
                        buttonView.SetButtonDrawable(Resource.Drawable.tournament_details_radiobutton_unselected);
                    }
                    buttonView.Checked = isChecked;
                    if (isChecked)
                    {
                        buttonView.SetButtonDrawable(Resource.Drawable.tournament_details_radiobutton_selected);
                    }
                    else
                    {
                        buttonView.SetButtonDrawable(Resource.Drawable.tournament_details_radiobutton_unselected);
                    }
                });
            }
            catch (Exception ex)
            {
                MonoRummy.App.Logger.ReportException(ex, "MttFragmentView EntryFeeCheckedChangeListener");
            }
        }
    }
}
