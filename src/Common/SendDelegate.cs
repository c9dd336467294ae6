using System;

namespace ralrinia.Common
{
    /// <summary>
    /// Hands a value from a view to whoever listens: setting Send raises Sended at once.
    /// </summary>
    public class SendDelegate<T>
    {
        public static event Action<T> Sended;

        private static T send;

        public static T Send
        {
            get { return send; }
            set
            {
                send = value;
                Sended?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// 选中的主播
    /// </summary>
    public class Delegate_DubbingAnchor : SendDelegate<Models.DubbingAnchorModel>
    {
    }

    /// <summary>
    /// 选中的情感主播样音
    /// </summary>
    public class Delegate_DubbingAnchorSample : SendDelegate<Models.DubbingAnchorSampleModel>
    {
    }

    /// <summary>
    /// 选中的示例文本
    /// </summary>
    public class Delegate_Text : SendDelegate<string>
    {
    }
}
