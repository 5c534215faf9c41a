/*
 * Contract for a region service that reports details of the current CA lock, such as CA type,
 * organization codes, user type, key algorithm and signing certificate serial. It also signs
 * Base64 data with that lock.
 */
using TORVIVO.Framework;
using System.Collections.Generic;


namespace TORVIVO.Bidder.JaldeRa
{
    public interface ISecurityServiceExtension : IRegionService
    {

        string GetCAType();//获取当前CA类型
        string GetOrganizationCode();//获取当前CA的组织机构代码
        

        /// <summary>
        /// 使用当前使用的CA类型的数字签名组织文件数据
        /// </summary>
        /// <param name="orgData">需签名的文件二进制转为的BASE64字符串</param>
        /// <returns>签名结果</returns>
        string SignData(string orgData);

        //获取当前CA用户类型
        string GetUserType();

        /// <summary>
        /// 获取电子身份证的MD5值，个人身份证CA时有效
        /// </summary>
        string GetIdCardMD5();

        string GetPublicKeyAlgorithm(); //锁的算法类型
        string GetOrgCode();  //锁的统一社会信用代码
        string GetSignCertSNO();
        List<string> GetBRIRALINPara();

    }
}
