namespace TORVIVO.Framework
{
    /// <summary>Client of the current region's e-seal driver, run in the host "signature" (see ProcessService in Security.cs).</summary>
    public static partial class GSignature
    {
        public static T Service<T>() where T : IRegionService
        {
            return ProcessService.Get(ProcessService.SignatureKey, ServiceManager.Region?.签章).Proxy<T>();
        }
        /// <summary>Lets the driver pick its key and seal; false when none is chosen.</summary>
        public static bool SelectSignature() { return Service<ISignDocument>().InitService(); }
        public static int GetSealCount(string file) { return Service<ISignDocument>().GetSealCount(file); }
        /// <summary>Closes the document open in the driver, if its host runs.</summary>
        public static void CloseAllDocument() { ProcessService.Running(ProcessService.SignatureKey)?.Proxy<IProcessDocument>().Close(); }
    }
}
