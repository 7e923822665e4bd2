/*
 * Serializable pair of copied data and the ChunkKind chosen for pasting it.
 */
using System;

namespace ClipboardTransfer
{
    [Serializable()]
    public class ClipboardPayload
    {
        public object Data;
        public PasteModes.ChunkKind Format;
    }
}
