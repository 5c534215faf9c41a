/*
 * Declares two cache lookups that each return a string built from a url, an orgcode and further
 * parameters.
 */
namespace TORVIVO.Bidder.VeltaBex
{
    public interface IGebCache
    {
        string GetUserPersonQuaInfoCacheForBS(string url, string orgcode, string pname, string param);//个人资质证书信息
        string GetUserPersonExperCacheForBS(string url, string orgcode, string param);//个人业绩
    }
}
