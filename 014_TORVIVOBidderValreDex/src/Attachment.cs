/*
 * One certificate attachment row: type, index, name, GUID, downloaded file path, whether it is
 * ticked and whether ticking is allowed.
 */
namespace TORVIVO.Bidder.ValreDex
{
    public class Attachment
    {
        public string certType { get; set; }
        public string certIndex { get; set; }
        public string certName { get; set; }

        public string certGuid { get; set; }
        public string certFilePath { get; set; }

        public bool isChecked { get; set; } = false;
        public bool isEnableCheck { get; set; } = true;

        public Attachment() { }
    }
}
