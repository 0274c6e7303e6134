/*
 * Chooses whether track information is typed by hand or read from a file.
 */
namespace LanbeRix
{
    public enum TrackInformationMode
    {
        Manual,
        FromFile
    }
}
