namespace TORVIVO.Bidder.ValreDex
{
	/// <summary>
	/// 自动生成的录入数据类型。
	/// </summary>
	public class IxbeVanDataTypes
	{
		/// <summary>
		/// Leaves 代码, 名称 and 所属模块 null until assigned, so readers of a new instance must handle
		/// null.
		/// </summary>
		public IxbeVanDataTypes()
		{
		}

        /// <summary>
        /// 成员代码
        /// </summary>
		public string 代码 { get; set; }

        /// <summary>
        /// 成员名称
        /// </summary>
		public string 名称 { get; set; }

        /// <summary>
        /// 所属模块
        /// </summary>
		public string 所属模块 { get; set; }
 
	}
}
