/*
 * Passes broadcasts into the running game screen. Phone-state broadcasts are ignored. For any
 * other broadcast, the bundle names a method and a room, and that method is called by reflection
 * on the current game view.
 */
using System;
using System.Text;
using Android.Content;
using Android.OS;
using MonoRummy;
using Velvolor.Android.Views;
using Android.Util;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Provider;
using Android.Media;
using Java.IO;
using Android.Telephony;
using Android.Views.Animations;

namespace Velvolor.Android.Recievers
{
	public class GameReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
		GameView gameView = GameApplication.Current.GameActivity;
		if (!intent.Action.Equals("android.intent.action.PHONE_STATE"))
		{
			Bundle bundle = intent.GetBundleExtra("BROADCAST_GAMEBUNDLE");
			String methodName = string.Empty;
			String room = string.Empty;
			if (bundle != null && !bundle.IsEmpty)
			{
				if (!string.IsNullOrEmpty(bundle.GetString("METHOD_TO_EXECUTE")))
				{
					methodName = bundle.GetString("METHOD_TO_EXECUTE");
				}
				if (!string.IsNullOrEmpty(bundle.GetString("ROOM_TO_BROADCAST")))
				{
					room = bundle.GetString("ROOM_TO_BROADCAST");
				}
				// GetMethod(string) matches only public members, and it fails if the name is
				// overloaded. The target must take exactly one parameter that accepts the room
				// string, which stays empty when the bundle has no room.
				gameView.GetType().GetMethod(methodName).Invoke(gameView, new object[] { room });
			}
		}
		}
	}
}
