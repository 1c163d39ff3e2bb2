namespace MonoRummy
{
    public static class StorageHelper
    {
        /// <summary>
        /// True when the shared storage folder exists and can be written, so logs and downloads
        /// can go there; otherwise callers fall back to the app's own files folder.
        /// </summary>
        public static bool isExternalStorageAvailableAndWriteable()
        {
            var folder = global::Android.OS.Environment.ExternalStorageDirectory;
            return folder != null && folder.Exists() && folder.CanWrite();
        }
    }
}
