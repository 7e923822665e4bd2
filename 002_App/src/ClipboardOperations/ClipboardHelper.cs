/*
 * Copies a matrix to the system clipboard inside a serializable ClipboardPayload tagged with a
 * ChunkKind, and pastes it back by combining it with a target matrix. CopyToClipboard stores the
 * payload under a format string looked up from StringTable. PasteFromClipboard checks for that
 * data, reads it, then picks addition, multiplication or replacement from the stored ChunkKind.
 * The internal helpers wrap the Windows Forms Clipboard calls and the MatrixWrapper operators.
 */
using System.Windows.Forms;
using ClipboardTransfer;
using PasteModes;
using App.Graphing.Matrices;
using Localization3;

namespace ClipboardOperations
{
    public static class ClipboardHelper
    {
        public static void CopyToClipboard(object a, ChunkKind b)
        {
            ClipboardPayload c;

            c = new ClipboardPayload();
            // The payload holds a new MatrixWrapper built from the argument, not the caller's
            // instance; a must be a MatrixWrapper or the cast throws InvalidCastException.
            c.Data = new MatrixWrapper((MatrixWrapper)a);
            c.Format = b;
            SetClipboardData(StringTable.GetFormatName(205316), c);
        }

        public static MatrixWrapper PasteFromClipboard(object a)
        {
            object b;
            ClipboardPayload c;
            MatrixWrapper d;

            if (!ClipboardHasData(StringTable.GetFormatName(205346)))
            {
                return null;
            }
            b = GetClipboardData(StringTable.GetFormatName(205376));
            // Anything under this format that is not a ClipboardPayload becomes null through the
            // as cast and ends the paste with a null result.
            c = b as ClipboardPayload;
            if (c == null)
            {
                return null;
            }
            if (c.Data == null)
            {
                // An empty payload returns the target itself, not a copy.
                return (MatrixWrapper)a;
            }
            if (c.Format == ChunkKind.Add)
            {
                // The sum is taken on a copy so the caller's matrix a is left untouched; any
                // ChunkKind other than Add or Multiply falls through to replacing a with a copy of
                // the clipboard matrix.
                d = new MatrixWrapper((MatrixWrapper)a);
                d = (MatrixWrapper)AddValues(d, c.Data);
            }
            else if (c.Format == ChunkKind.Multiply)
            {
                d = (MatrixWrapper)CastValue(a, c.Data);
            }
            else
            {
                d = new MatrixWrapper((MatrixWrapper)c.Data);
            }
            return d;
        }

        internal static void SetClipboardData(object a, object b)
        {
            Clipboard.SetData((string)a, b);
        }

        internal static bool ClipboardHasData(object a)
        {
            return Clipboard.ContainsData((string)a);
        }

        internal static object GetClipboardData(object a)
        {
            return Clipboard.GetData((string)a);
        }

        internal static object AddValues(object a, object b)
        {
            return (MatrixWrapper)a + (MatrixWrapper)b;
        }

        internal static object CastValue(object a, object b)
        {
            return MatrixWrapper.Multiply(a, b);
        }
    }
}
