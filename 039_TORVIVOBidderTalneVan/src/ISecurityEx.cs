using System.Collections.Generic;
using TORVIVO.Framework;

namespace TORVIVO.Bidder.TalneVan
{
    /// <summary>
    /// The region security plug-in's list signing/encryption that RegionIssuanceAtom calls through
    /// GIssuance.SecurityService&lt;ISecurityEx&gt;() (the plug-in answers by method name).
    /// </summary>
    public interface ISecurityEx : IRegionService
    {
        /// <summary>Signs and encrypts each source file into the dest file of the same index; returns the EncryptResult JSON.</summary>
        string SignAndEncryptList(List<string> source, List<string> dest);

        /// <summary>Decrypts each source file into the dest file of the same index with the envelope.</summary>
        void DecryptFileList(List<string> source, List<string> dest, string envelope);

        /// <summary>Ends the signing/encryption session.</summary>
        void CompleteOperate();
    }
}
