namespace TORVIVO.Signature.RennoTo
{
    public delegate void SignatureChangedEventHandler(string filepath);

    /// <summary>What the epTools page reports back through jsEvent.</summary>
    public interface IQzEvent
    {
        void init();
        void afterSignPDF(string filepath);
        void afterDelSignature(string filepath);
    }
}
