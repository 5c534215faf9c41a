/*
 * Reader contract with two void operations, each taking one file path.
 */
namespace TORVIVO.ComnBidderV5
{
    public interface IComnReader
    {
        void ImportToDB(string zbfile);
        void ImportAndUpdateDY(string zbfile);
    }
}
