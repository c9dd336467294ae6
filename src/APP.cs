/*
 * Holds process-wide values for the application: constants that identify it, the signed-in user's
 * account fields read from stored settings, and base addresses for the remote services. The static
 * fields are set once, when the type is initialized, so later changes to the stored settings are
 * not reflected here unless a field is assigned again.
 */
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using ralrinia.Utils;
using System;
using System.Dynamic;
using System.Media;
using System.Runtime.CompilerServices;
using System.Timers;

namespace ralrinia
{
    public class APP
    {
        public static string TxRecordKey = string.Empty;

        public static string TxRecordID = string.Empty;

        /// <summary>
        /// These two are instance fields, unlike the static values around them, so each APP object
        /// has its own player and reader.
        /// </summary>
        public IWavePlayer _device;

        public MediaFoundationReader _reader;

        //下面这个提出来,必须加上static
        public static string MachineId = UserInfo.GetSettingString("machineId");

        public const string AppName = "培音";

        public const string CurrentVersion = "1.1.5";

        public const string AppId = "winpeiyin";

        public const string WinKeyPreFix = "winp";

        public static string Df = "win";

        /// <summary>
        /// Like the other account fields below, this is the value stored at startup, and it reads
        /// as whatever UserInfo returns when the key is absent.
        /// </summary>
        public static string UserId = UserInfo.GetSettingString("userid");

        public static string UserName = UserInfo.GetSettingString("userName");

        public static string UserImage = UserInfo.GetSettingString("userImage");

        public static string SId = UserInfo.GetSettingString("sid");

        public static string Telephone = UserInfo.GetSettingString("telephone");

        /// <summary>
        /// 会员状态
        /// </summary>
        public static string VipStatus = UserInfo.GetSettingString("vipStatus");

        public static string SvipStatus = UserInfo.GetSettingString("isinsvip");

        /// <summary>
        /// 会员到期日期
        /// </summary>
        public static string VipEndTime = UserInfo.GetSettingString("vipendtime");

        public static string SvipEndTime = UserInfo.GetSettingString("svipendtime");

        public static string Version = "4.0";

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, computed once at type initialization, so it
        /// keeps the same value for the whole run instead of giving the current time on each read.
        /// </summary>
        public static string TimeStamp = Convert.ToInt64((DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds).ToString();

        public static string BaseUrl_data = "http://biz.voicestudio.example";

        public static string BaseUrl_mainData = "http://win.voicestudio.example";

        public static string Share_mainData = "https://share.voicestudio.example/share/share";

        public static string BaseUrl_advertisement = "https://share.voicestudio.example/bizad/ad/winpyeEvent";
    }
}
