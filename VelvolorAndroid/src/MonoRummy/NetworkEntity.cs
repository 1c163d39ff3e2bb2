namespace MonoRummy
{
    /// <summary>
    /// The device's connection as AppManager.GetDeviceNetwork found it.
    /// </summary>
    public class NetworkEntity
    {
        public bool IsNetworkAvailable { get; set; }
    }
}
