using System;
using Pushwoosh.Function;
using Object = Java.Lang.Object;

namespace Velvolor.Android.PushWoosh
{
	/// <summary>
	/// Adapts a managed delegate to the Pushwoosh Java callback interface.
	/// </summary>
	public class CallbackWrapper : Object, ICallback
	{
		public Action<Result> Callback { get; set; }

		public void Process(Result result)
		{
			// Callback must be set before Pushwoosh invokes this, or a NullReferenceException is
			// thrown.
			Callback(result);
		}
	}
}
