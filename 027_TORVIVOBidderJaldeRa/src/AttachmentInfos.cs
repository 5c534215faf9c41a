using System.Collections.ObjectModel;
using AttachmentInfo = TORVIVO.Bidder.FendaZo.AttachmentInfo;

namespace TORVIVO.Bidder.JaldeRa
{
    /// <summary>
    /// One queued company-library attachment download of IxbeVan_BRIRALINAttachmentHelper: the data key (idsField) the
    /// selection is recorded under once merged, and the selected attachments grouped by person/project/material.
    /// </summary>
    public class AttachmentInfos
    {
        public string Key { get; set; } = "";
        public ObservableCollection<AttachmentInfo> Infos { get; set; } = new ObservableCollection<AttachmentInfo>();
    }
}
