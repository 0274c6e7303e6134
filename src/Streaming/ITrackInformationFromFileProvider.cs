/*
 * Supplies track information read from a file on request.
 */
namespace LanbeRix.Streaming
{
    public interface ITrackInformationFromFileProvider
    {
        TrackInformationFromFile Get();
    }
}
