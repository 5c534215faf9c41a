/*
 * Contract with one parameterless, void operation for fetching data.
 */
namespace TORVIVO.ComnBidderV5
{
    public interface IQYKDownload
    {
        void DownloadData();
    }
}
