/*
 * Host name and port of the transcoder tied to a station.
 */
namespace LanbeRix.Api
{
    public class StationTranscoderApiDto
    {
        public string Hostname { get; set; }
        public int Port { get; set; }
    }
}
