using System.ServiceProcess;

namespace TORVIVO.WSafeService
{
    static class Program
    {
        /// <summary>
        /// 服务的主入口点 (Windows: the service control manager; Mono: mono-service).
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new GSafeService() });
        }
    }
}
