/*
 * Helper lookups for a partial class: they turn codes into display names through the _Typedatas
 * dictionary, pull nested objects out of JSON strings, and split URL lists into attachment
 * records. Other helpers read ages, sex, file extensions, validity end dates and trailing
 * identifiers from fixed positions in strings. The name lookups index _Typedatas directly, so it
 * must be filled before they run. Apart from _Typedatas, the helpers keep no state.
 */
namespace TORVIVO.Bidder.AlroRex
{
    using TORVIVO.CompanyPkg;
    using TORVIVO.Framework;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 专门处理数据
    /// </summary>
    public partial class BRIRALINUtilHelper
    {
        /// <summary>
        /// 获取枚举值
        /// </summary>        
        public Dictionary<string, List<IxbeVandataTypes>> _Typedatas
        {
            // Maps a type name to its entries; each entry pairs a 代码 code with a 名称 display name.
            get;
            set;
        }

        /// <summary>
        /// 根据Key和类型从字典中查询值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetTypeValueListByKey(string key, string type)
        {
            // The first argument picks the dictionary list and each comma-separated part of the
            // second is looked up as a code. For example, codes "1,2" resolving to A and B give
            // "A、B".
            List<string> keys = type.Split(',').ToList<string>();
            string str = "";
            foreach (var item in keys)
            {
                var result = this.GetTypeValueByKey(key, item);

                // Codes with no name are skipped, so the result never has doubled or leading
                // separators.
                if (!string.IsNullOrEmpty(result))
                {
                    if (str=="")
                    {
                        str = result;
                    }
                    else
                    {
                        str = str + "、" + result;
                    }
                }
            }
            return str;
        }
        #region 判断是否有效期  2015-04-20~9999-12-31
        /// <summary>
        /// 截取有效期格式
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetYXQ(string value)
        {
            string text = value;
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // For two 10-character dates joined by one separator character, index 11
                    // starts the second date, so only the end date is returned.
                    text = text.Substring(11, 10);
                }
            }
            catch
            {
            }
            // A null, empty or too-short value makes Substring throw or is skipped, and the input
            // comes back unchanged.
            return text;
        }

        #endregion

        /// <summary>
        /// 根据Key和类型从字典中查询值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetTypeValueByKey(string type, object key)
        {
            string strKey=Convert.ToString(key);
            // Convert.ToString turns a null key into an empty string, so null and empty codes both
            // give "".
            if (string.IsNullOrEmpty(strKey))
            {
                return "";
            }
            // Indexing throws KeyNotFoundException when the type name is not in _Typedatas; only
            // the first entry with a matching code is used.
            IxbeVandataTypes item = this._Typedatas[type].FirstOrDefault<IxbeVandataTypes>(p => p.代码 == strKey);
            string str = item?.名称;
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            return str;
        }

        /// <summary>
        /// Json获取子对象
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private dynamic GetdataFromInfos(string data, string key)
        {
            try
            {
                dynamic json = TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(data);
                if (json[key] == null)
                {
                    return null;
                }
                object item = json[key];
                // The child value is turned back into text and parsed again, so the caller gets a
                // dynamic object of its own.
                return TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(item.ToString());
            }
            catch (System.Exception exception)
            {
                TORVIVO.Framework.ServiceManager.LogError("解析数据错误：" + data, exception);
                // The original exception type is lost; callers only see a general exception
                // carrying its message.
                throw new System.Exception("解析数据错误：" + exception.Message);
            }
        }

        /// <summary>
        /// Json获取子对象
        /// </summary>
        /// <param name="data"></param>
        /// <param name="key"></param>
        /// <param name="key2"></param>
        /// <returns></returns>
        private dynamic GetdataFromInfos(string data, string key, string key2)
        {
            try
            {
                dynamic json = TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(data);
                if (json[key] == null)
                {
                    return null;
                }
                // Same as the one-key overload, but it goes one level deeper, and a missing key at
                // either level gives null.
                dynamic dynamic2 = TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(json[key].ToString());
                if (dynamic2[key2] == null)
                {
                    return null;
                }
                object item = dynamic2[key2];
                return TORVIVO.Framework.JsonHelper.DeserializeObject<dynamic>(item.ToString());
            }
            catch (System.Exception exception)
            {
                // Unlike the one-key overload, the error is only logged, so callers get null both
                // for bad JSON and for a missing key.
                TORVIVO.Framework.ServiceManager.LogError("解析数据错误：" + data, exception);
            }
            return null;
        }

        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string GetFileTypeByURL(string url)
        {
            if (url == "")
            {
                return "";
            }
            // Uses the last dot anywhere in the string, so "a/report.pdf" gives "pdf". No dot, or
            // a dot only at index 0, gives "".
            int num = url.LastIndexOf('.');
            if (num <= 0)
            {
                return "";
            }
            string fileType = url.Substring(num + 1, url.Length - num - 1);
            return fileType;
        }

        /// <summary>
        /// 通过URL获取附件信息
        /// </summary>
        /// <param name="fjInfos"></param>
        /// <param name="urls"></param>
        /// <param name="title"></param>
        private void SetFJInfoByUrl(TORVIVO.CompanyPkg.G7BRIRALINCollection<TORVIVO.CompanyPkg.QYK附件> fjInfos, string urls, string title)
        {
            if (string.IsNullOrEmpty(urls))
            {
                return;
            }
            List<string> list = urls.Split(';').ToList<string>();
            foreach (string item in list)
            {
                // Blank segments, such as the empty one after a trailing ';', are skipped.
                if (!(item.Trim() == ""))
                {
                    TORVIVO.CompanyPkg.QYK附件 fj = new TORVIVO.CompanyPkg.QYK附件();

                    // Every attachment from one call shares the same title as its identifier and
                    // name, and each is marked as selected.
                    fj.唯一标识 = title;
                    fj.材料名称 = title;
                    fj.获取地址 = item.Trim();
                    fj.是否选中.Edit = true;
                    fjInfos.Add(fj);
                }
            }
        }

        #region 通过出生年月获取年龄
        private string GetAge(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return "";
            }
            string strYear = date.Substring(0, 4);
            // Only calendar years are compared, so the month and day are ignored. A non-numeric
            // year becomes 0 and the age equals the current year.
            int age = DateTime.Now.Year - System.TypeExtension.ToSafeInt(strYear, 0);
            return age.ToString();
        }

        /// <summary>
        /// 通过身份证获取年龄
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetAgeFormIDCard(string id)
        {
            if (string.IsNullOrEmpty(id)||id.Length!=18)
            {
                return "";
            }
            // In an 18-character ID the birth year is at characters 6 to 9, e.g. "19900101"
            // starting at index 6 gives 1990.
            string strYear = id.Substring(6, 4);
            int age = DateTime.Now.Year - System.TypeExtension.ToSafeInt(strYear, 0);

            return age.ToString();
        }

        /// <summary>
        /// 通过身份证获取性别
        /// </summary>
        /// <param name="idCard"></param>
        /// <returns></returns>
        private string GetSexByIDCard(string idCard)
        {
            if (string.IsNullOrEmpty(idCard))
            {
                return "";
            }

            // The 17th character's parity gives the sex: odd is 男 and even is 女. A shorter or
            // non-digit value makes Substring or int.Parse throw.
            string idSex = idCard.Substring(16, 1);
            int result = int.Parse(idSex) % 2;
            if (result == 1)
                return "男";
            return "女";
        }
        #endregion

        #region 获取GUID

        /// <summary>
        /// 从URL获取GUID
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>

        private string GetGUIDFromURL(string url)
        {
            if (string.IsNullOrEmpty(url) || url.Length <= 16)
            {
                return "";
            }
            // Returns the last 16 characters; a URL of 40 characters gives characters 24 to 39.
            return url.Substring(url.Length - 16);
        }
        #endregion
    }
}
