/*
 * Holds two plain data shapes for a displayed field, each with a name, text, unit and value.
 * JsBidderItem starts not editable, JsG8Item starts editable with a code and a stage of 1, and
 * both start visable.
 */
using TORVIVO.Framework;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// 标段信息
    /// </summary>
    public class JsBidderItem
    {
        public string name { get; set; }
        public string type { get; set; }
        public string text { get; set; }
        public string unit { get; set; }
        
        public bool editable { get; set; } = false;

        public bool visable { get; set; } = true;

        public string value { get; set; }
    }

    public class JsG8Item
    {
        public string code { get; set; }
        public string name { get; set; }
        public string text { get; set; }
        public string unit { get; set; }
        public int stage { get; set; } = 1;

        public bool visable { get; set; } = true;

        public bool editable { get; set; } = true;

        public string value { get; set; }
    }
}
