using TORVIVO.Framework;
namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 通用数据接口
    /// </summary>
    public class G8ComnDataInterfaceModel : DataInterfaceModelBase
    {
        /// <summary>
        /// 读取本投标人的对应Key的数据
        /// </summary>
        /// <param name="itemname"></param>
        /// <returns></returns>
        public string ReadData(string itemname, string defvalue)
        {
            // The cast throws InvalidCastException if the current model is not a DataModel.
            return ((DataModel)DataModel<DModel>.Current).ReadValue(itemname, defvalue);
        }

        #region 项目信息相关接口
        /// <summary>
        /// 投标单位名称
        /// </summary>
        public string 投标单位名称 { get { return DataModel<DModel>.Current.投标人; } }
        /// <summary>
        /// 标段编号
        /// </summary>
        public string 标段编号 { get { return DataModel<DModel>.Current.标段编号; } }
        /// <summary>
        /// 标段名称
        /// </summary>
        public string 标段名称 { get { return DataModel<DModel>.Current.标段名称; } }
        /// <summary>
        /// 项目编号
        /// </summary>
        public string 项目编号 { get { return DataModel<DModel>.Current.项目编号; } }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string 项目名称 { get { return DataModel<DModel>.Current.项目名称; } }
        #endregion
    }
}
