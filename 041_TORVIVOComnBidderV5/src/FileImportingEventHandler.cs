/*
 * Callback signature that receives a DocumentNode and returns nothing.
 */
namespace TORVIVO.ComnBidderV5
{
    public delegate void FileImportingEventHandler(DocumentNode node);
}
