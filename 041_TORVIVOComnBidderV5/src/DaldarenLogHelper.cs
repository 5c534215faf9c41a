/*
 * Builds a result dictionary for one tender-file generation run (sizes, outcome, failure reason,
 * elapsed seconds) and hands it to ServiceManager.DaldarenLogFrameworkAction under FnSort.投标文件生成.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace TORVIVO.ComnBidderV5
{
	/// <summary>
	/// 日志帮助类
	/// </summary>
	public static class DaldarenLogHelper
	{
		/// <summary>
		/// 记录生成标书日志
		/// </summary>
		public static void Write_IssuanceLog(string unEncryptFileSize, bool isSuc, string errMsg, DateTime startTime)
		{
			Dictionary<string, string> dicResult = new Dictionary<string, string>();
			if (isSuc && DataModel<DModel>.Current.最后一次标书位置 != null && File.Exists(DataModel<DModel>.Current.最后一次标书位置))
			{
				FileInfo fi = new FileInfo(DataModel<DModel>.Current.最后一次标书位置);
				if (fi != null)
				{
					// Rounds up to whole megabytes, so a 1.2 MB encrypted file is logged as "2
					// MB"; size entries appear only on success when the last output path exists.
					dicResult.Add("加密文件大小", string.Format("{0} MB", Math.Ceiling(fi.Length / 1024.0 / 1024.0)));
				}
				dicResult.Add("未加密文件大小", unEncryptFileSize);
			}
			dicResult.Add("生成结果", isSuc ? "成功" : "失败");
			if (!isSuc)
				dicResult.Add("失败原因", errMsg);
			dicResult.Add("生成总时间", string.Format("{0} 秒", (DateTime.Now - startTime).TotalSeconds));
			ServiceManager.DaldarenLogFrameworkAction(FnSort.投标文件生成, dicResult);
		}
	}
}
