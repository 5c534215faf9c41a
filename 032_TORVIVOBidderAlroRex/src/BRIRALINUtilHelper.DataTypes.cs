/*
 * Declares plain data holders: an empty part of BRIRALINUtilHelper, IxbeVandataTypes with three
 * string properties, and PersionDuty, a tree node that keeps its children in an observable
 * collection.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using TORVIVO.Framework;
using System.Windows.Forms;
using System.Web;


namespace TORVIVO.Bidder.AlroRex
{
    public partial class BRIRALINUtilHelper
    {
    }
    public class IxbeVandataTypes
    {
        public string 代码 { get; set; }
        public string 名称 { get; set; }
        public string 所属模块 { get; set; }
    }
    public class PersionDuty
    {
        public string 唯一标识 { get; set; }

        public string 职务编码 { get; set; }

        public string 职务名称 { get; set; }

        public string 层级 { get; set; }


        /// <summary>
        /// Starts as an empty collection, so a walk over the children meets no null unless a caller
        /// sets this property to null.
        /// </summary>
        public ObservableCollection<PersionDuty> 下级数据 { get; set; } = new ObservableCollection<PersionDuty>();
    }


}
