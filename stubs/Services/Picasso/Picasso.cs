// Stand-in for the Picasso image loader: nothing is fetched; a load gives the blank placeholder
// bitmap, passed through the request's transformations, set on the view as a UI message, and then
// the success callback runs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;

namespace Square.Picasso
{
    public interface ITransformation
    {
        string Key { get; }
        Bitmap Transform(Bitmap source);
    }

    public class Picasso : Java.Lang.Object
    {
        private static readonly Picasso instance = new Picasso();

        public static Picasso With(Context context) { return instance; }

        public RequestCreator Load(string path) { return new RequestCreator(path); }
    }

    public class RequestCreator : Java.Lang.Object
    {
        private readonly List<ITransformation> transformations = new List<ITransformation>();

        internal RequestCreator(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public RequestCreator Transform(ITransformation transformation)
        {
            transformations.Add(transformation);
            return this;
        }

        public RequestCreator Placeholder(int placeholderResId) { return this; }
        public RequestCreator Fit() { return this; }

        public void Into(ImageView target) { Into(target, null, null); }

        public void Into(ImageView target, Action onSuccess, Action onError)
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                Bitmap bitmap = BitmapFactory.DecodeByteArray(new byte[0], 0, 0);
                foreach (ITransformation t in transformations)
                    bitmap = t.Transform(bitmap);
                target.SetImageBitmap(bitmap);
                onSuccess?.Invoke();
            });
        }
    }
}
