// Stand-in for the phone's platform SDK (the Android activity behind AndroidJavaClass): ads,
// billing, store, share, version, clock, exit and the redeem-code server. It prints every call and
// answers on the next frame by SendMessage to "SDKInteractive" (TimeBack to "Game"), as
// UnitySendMessage does. Billing answers unpaid; only a test's own call can set it to paid.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => Platform.Call(methodName, args);
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    internal static class Platform
    {
        /// <summary>Paid billing, for tests only.</summary>
        internal static bool BillingPaid;

        internal static void Reset() { BillingPaid = false; }

        static string CodesFile => Path.Combine(AppContext.BaseDirectory, "RedeemCodes.txt");
        static string UsedFile => PlayerPrefs.FilePath + ".redeemed";

        internal static void Call(string method, object[] args)
        {
            string[] text = args.Select(x => Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            string a0 = text.FirstOrDefault();
            Engine.Print("[platform] " + string.Join(" ", new[] { method }.Concat(text)));
            switch (method)
            {
                case "HasAwardAds": Reply("HasVideo", a0); break;
                case "ShowVideo": Reply("VideoBack", a0); break;
                case "DoPay":
                    if (BillingPaid) Reply("BuyDiams", text[1]);
                    else Reply("PayError");
                    break;
                case "IsCanPay": Reply("PayClose"); break;
                case "AdShowAdTip": Reply("ShowAdTip"); break;
                case "IsShowComment": Reply("ShowComment"); break;
                case "GotoMarket": Reply("CommentBack"); break;
                case "SwitchAboutUs": Reply("OpenAboutUs"); break;
                case "SwitchShare": Reply("OpenShare"); break;
                case "GetVersionName": Reply("VersionName", Application.version); break;
                case "GetTime": Reply("TimeBack", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), "Game"); break;
                case "ExitSDK": Reply("OpenQuit"); break;
                case "GetRedeemCode": Redeem(a0); break;
            }
        }

        /// <summary>The redeem-code server: each listed code pays its type once.</summary>
        static void Redeem(string code)
        {
            string[] entry = File.ReadAllLines(CodesFile).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(p => p.Length == 2 && p[0] == code);
            if (entry == null) { Reply("GetRedeemCodeErr", "兑换码无效"); return; }
            if (File.Exists(UsedFile) && File.ReadAllLines(UsedFile).Contains(code)) { Reply("GetRedeemCodeErr", "兑换码已使用"); return; }
            File.AppendAllLines(UsedFile, new[] { code });
            Reply("GetRedeemCode", entry[1]);
        }

        static void Reply(string method, string arg = null, string receiver = "SDKInteractive") =>
            Engine.NextFrame(() =>
            {
                GameObject target = GameObject.Find(receiver);
                if (target != null) target.SendMessage(method, arg);
            });
    }
}
