/*
 * Abstract steps run from an XML node and export PDF files; the common base joins file names onto
 * a lazily chosen temporary unzip folder or onto the current solution's work directory.
 */
using TORVIVO.Framework;
using System;
using System.IO;
using System.Xml;

namespace TORVIVO.ComnBidderV5;
public abstract class IssuanceAtom
{
    public G7ProgressBar pbar { get; internal set; }

    public abstract void Execute(XmlNode xml);
    public abstract void ExportPDFFiles(string path, string name);
}

public abstract class IssuanceAtomComn : IssuanceAtom
{
    public virtual string TempUnZipPath { get; set; } = string.Empty;
    public virtual string CombineUnZipDir(string value)
    {
        // The first call fixes a fresh GUID folder under the system temp path, and later calls
        // reuse it; only the path string is built here, and no directory is created.
        if (string.IsNullOrEmpty(TempUnZipPath)) TempUnZipPath = Path.Combine(Path.GetTempPath(), "GEBUNZIP", Guid.NewGuid().ToString());
        return Path.Combine(TempUnZipPath, value);
    }
    public virtual string CombineWorkDir(string value)
    {
        return Path.Combine(ServiceManager.SlnService.CurrentSln.WorkDir, value);
    }
}
