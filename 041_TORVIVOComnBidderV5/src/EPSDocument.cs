namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// One chapter as the signing tool (OCSApp\PreviewSignature.exe) reads it from input\documents.json:
    /// title, the copied PDF (url), its catalog and its compile/sign state.
    /// </summary>
    public class EPSDocument
    {
        public string title { get; set; }
        public string url { get; set; }
        public string catalog { get; set; }
        public bool compiled { get; set; }
        public bool signatured { get; set; }
        public bool unablesign { get; set; }
        public bool needsign { get; set; }
    }
}
