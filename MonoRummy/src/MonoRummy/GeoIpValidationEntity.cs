/*
 * Two shapes for geo-IP checks: GeoIpValidation carries a status flag, a list of blocked states
 * and display texts, while GeoIpBlock carries one blocked state and its message.
 */
using System.Collections.Generic;

namespace MonoRummy
{
    public class GeoIpValidation
    {
        public bool status { get; set; }
        public List<string> blocked_state_list { get; set; }
        public string display_header { get; set; }
        public string display_message { get; set; }
        public string display_message_geoip_notaccess { get; set; }
    }

    public class GeoIpBlock
    {
        public bool status { get; set; }
        public string blocked_state { get; set; }
        public string display_message_geoip { get; set; }
    }
}
