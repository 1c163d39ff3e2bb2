// Stand-in for Android's location services: both providers are on, and the phone's location is
// the one the host sets (ActivityThread.Location), handed to listeners when they ask for updates.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy
    {
        NoRequirement = 0,
        Fine = 1,
        Coarse = 2,
    }

    public enum Power
    {
        NoRequirement = 0,
        Low = 1,
        Medium = 2,
        High = 3,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>The state the location lies in, which the stand-in geocoder reports.</summary>
        public string AdminArea { get; set; }
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public string GetBestProvider(Criteria criteria, bool enabledOnly) { return NetworkProvider; }
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) { return new List<string> { NetworkProvider, GpsProvider }; }
        public bool IsProviderEnabled(string provider) { return true; }
        public Location GetLastKnownLocation(string provider) { return ActivityThread.Location; }

        /// <summary>Hands the phone's location to the listener on the UI thread, if it has one.</summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            Location location = ActivityThread.Location;
            if (location != null)
                new Handler(Looper.MainLooper).Post(() => listener.OnLocationChanged(location));
        }

        public void RemoveUpdates(ILocationListener listener) { }
    }

    public class Address : Java.Lang.Object
    {
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string CountryName { get; set; }

        public string GetAddressLine(int index) { return index == 0 ? string.Join(", ", new[] { Locality, AdminArea, CountryName }).Trim(',', ' ') : null; }
    }

    /// <summary>Answers with the state of the phone's location, as set by the host.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context)
        {
        }

        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
        {
            Location location = ActivityThread.Location;
            IList<Address> result = new List<Address>();
            if (location != null)
                result.Add(new Address { AdminArea = location.AdminArea });
            return Task.FromResult(result);
        }
    }
}
