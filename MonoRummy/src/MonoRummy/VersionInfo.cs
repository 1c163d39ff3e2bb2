/*
 * Version check result: version, a support flag string, a link, a message and release notes.
 */
namespace MonoRummy
{
    public class VersionInfo
    {
        public string version { get; set; }
        public string is_supported { get; set; }
        public string link { get; set; }
        public string msg { get; set; }
        public string release_note { get; set; }
    }
}
