using System;

namespace ClipboardTransfer
{
    [Serializable()]
    public class ClipboardPayload
    {
        public object Data;
        public yoAcXY3IldtxvF9X0hN.ChunkKind Format;
    }
}
