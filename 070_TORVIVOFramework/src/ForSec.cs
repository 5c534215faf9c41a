using System.Collections.Generic;

namespace TORVIVO.Framework
{
    // Framework members the CA plug-ins (006, 040, 050-056; helper "sec") need that were missing.

    /// <summary>A multi-CA driver that also reports its CA as one text (052; the AlroRex bidder 032 calls GetCAInfos).</summary>
    public interface ISecurityMultEx : ISecurityMult
    {
        /// <summary>"name|serial|organisation code" of the current CA.</summary>
        string GetCAInfos();
    }
}
