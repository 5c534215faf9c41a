using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORVIVO.Framework;

namespace TORVIVO.Signature.ValraNor
{
    /// <summary>
    /// The object published to the epTools page as "g7Adapter": the page hands back script results (jsSetResult) and,
    /// in batch signing, each signed file (jsAfterSignChanged), which is copied back to its source and counted per batch.
    /// </summary>
    public class JALRIRENJsObjectAdapter
    {
        private readonly QzEvent qzEvent;

        /// <summary>The last result a script handed back.</summary>
        public string JsResult { get; set; }

        /// <summary>Signatures placed so far in each batch, by batch id.</summary>
        public Dictionary<string, int> DicSignChangedCount { get; } = new Dictionary<string, int>();

        public JALRIRENJsObjectAdapter(QzEvent qzEvent)
        {
            this.qzEvent = qzEvent;
        }

        public void jsSetResult(string result)
        {
            JsResult = result;
        }

        /// <param name="id">the batch</param>
        /// <param name="newfile">Base64 (UTF-8) of the signed working copy</param>
        /// <param name="file">Base64 (UTF-8) of its source file</param>
        public void jsAfterSignChanged(string id, string newfile, string file)
        {
            var signed = Encoding.UTF8.GetString(Convert.FromBase64String(newfile));
            var source = Encoding.UTF8.GetString(Convert.FromBase64String(file));
            GFileHelper.FileCopy(signed, source);
            lock (DicSignChangedCount) DicSignChangedCount[id] = DicSignChangedCount.TryGetValue(id, 0) + 1;
            if (qzEvent.SignBrowserFrm != null) qzEvent.SignBrowserFrm.SignatureTicks = GuidHelper.GetGuid();
        }
    }
}
