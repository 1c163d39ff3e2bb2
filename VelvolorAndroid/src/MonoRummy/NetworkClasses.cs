/*
 * Defines five enum members, numbered 0 to 4 in declaration order, with DATA2G first and UNKNOWN
 * last.
 */
using Android.App;
using Android.Content;
using Android.Net;
namespace MonoRummy
{
    public enum NetworkClasses
    {
        DATA2G, DATA3G, DATA4G, WIFI, UNKNOWN
    }
}
