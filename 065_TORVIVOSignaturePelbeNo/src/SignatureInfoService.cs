using System;
using System.Collections.Generic;
using System.Linq;

namespace TORVIVO.Signature.PelbeNo
{
    /// <summary>Reads the PDFView control's list of the open file's signatures (GetRealSignatures: one per line).</summary>
    public static class SignatureInfoService
    {
        public static List<string> GetSignatureInfoList(string signatures)
        {
            return signatures.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s != "").ToList();
        }
    }
}
