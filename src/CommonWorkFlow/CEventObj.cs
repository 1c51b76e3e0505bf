using System.Numerics;

namespace CommonWorkFlow
{
    /// <summary>
    /// The payload that travels with an event.
    /// </summary>
    public class CEventObj
    {
        public BigInteger beforeMoney;
        public BigInteger afterMoney;
        public int MapId;
        public int TargetVipMapId;
        public Callback _cb;
        public BaseBuff AddSpeedbuff;
    }
}
