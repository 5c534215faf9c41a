namespace TORVIVO.Bidder.NorraRel
{

    /// <summary>
    /// Plain record for one data type entry; all three properties are strings, each null until set.
    /// </summary>
    public class IxbeVanDataTypes
    {

        /// <summary>
        /// 代码
        /// </summary>
        public string  代码 { get ; set ; }
         /// <summary>
        /// 名称
        /// </summary>
        public string 名称 { get ; set ; }
         /// <summary>
        /// 所属模块
        /// </summary>
        public string 所属模块 { get ; set ; }
    }
}
