// Stand-in for the user-centre pay service the bidder asks about orders and memberships (SYSTEM_INI
// UserSystem_Interface, by default http://127.0.0.1:18080/api). The real service cannot be had: this one listens on
// this machine and answers every question "unpaid": no order of the project (getOrderStatusByEncrypt,
// queryProjectRecordByEncrypt, queryWxProjectRecordByEncrypt), no membership (queryUserMemberList, vipStatus), no
// use of a membership (memberWriteOff), nothing recorded (addOrUpIntegrationByEncrypt).
// Usage: UserCenter.exe [prefix]   (default http://127.0.0.1:18080/)
using System;
using System.Net;
using System.Text;

namespace UserCenter
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:18080/");
            listener.Start();
            Console.WriteLine("UserCenter stand-in listening on " + string.Join(" ", listener.Prefixes));
            while (true)
            {
                var context = listener.GetContext();
                var body = Answer(context.Request.Url.AbsolutePath);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>The unpaid answer to a path of the service.</summary>
        public static string Answer(string path)
        {
            if (path.EndsWith("/members/queryUserMemberList", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":true,\"code\":200,\"message\":\"\",\"data\":{\"subVipList\":[],\"timesVipList\":[]}}";
            if (path.EndsWith("/member/vipStatus", StringComparison.OrdinalIgnoreCase))
                return "{\"majVip\":false,\"personVip\":false}";
            if (path.EndsWith("/bidOrder/memberWriteOff", StringComparison.OrdinalIgnoreCase))
                return "{\"success\":false,\"code\":403,\"message\":\"没有可用的会员次数\",\"data\":null}";
            return "{\"success\":false,\"code\":404,\"message\":\"未找到本项目的支付订单\",\"data\":null}";
        }
    }
}
