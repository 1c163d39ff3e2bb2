namespace MonoRummy
{
    /// <summary>
    /// How far a download has come; PercentComplete runs from 0 to 1.
    /// </summary>
    public class DownloadBytesProgress
    {
        public DownloadBytesProgress(long bytesReceived, long totalBytes)
        {
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public long BytesReceived { get; private set; }

        public long TotalBytes { get; private set; }

        public float PercentComplete
        {
            get { return TotalBytes > 0 ? (float)BytesReceived / TotalBytes : 0f; }
        }
    }
}
