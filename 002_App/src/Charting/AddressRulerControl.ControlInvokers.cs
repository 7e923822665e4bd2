/*
 * Exposes an AddressRulerControl's address offset, data format and active item through a helper
 * holding that owner. The cursor's byte offset is computed from the owner's base offset, axis
 * width and the format's byte size; reload and active-item access go through base-class invoke
 * methods.
 */
using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using DumpViewCursors;

namespace Charting {
    public partial class AddressRulerControl {
        internal partial class ControlInvokers : ControlInvokerBase {
            private readonly AddressRulerControl owner;

            public ControlInvokers(AddressRulerControl owner) {
                this.owner = owner;
            }

            public int CurrentOffset {
                get {
                    DataFormatAdapter adapter = CurrentState;
                    int offset = owner.AddressOffset;
                    // Cells are laid out row by row, with NumBytes bytes per cell. For example,
                    // with base 256, width 16, cursor (3, 2) and 4 bytes per cell: 256 + 16*2*4 +
                    // 3*4 = 396.
                    offset += owner.AxisX.Size * owner.CurrentCursorPosition.Y * adapter.NumBytes + owner.CurrentCursorPosition.X * adapter.NumBytes;
                    return offset;
                }
            }

            public int BaseOffset {
                get {
                    return owner.AddressOffset;
                }
            }

            public DataFormatAdapter CurrentState {
                get {
                    // The cast throws if the owner's adapter is not a DataFormatAdapter.
                    return (DataFormatAdapter)owner.FormatAdapter;
                }
            }

            public void ApplyItem(DataRecord record) {
                owner.AddItem((PageNavigator)record.GetNavigator());
            }

            public void Reset() {
                InvokeReload(owner);
            }

            public MapEntity ActiveItem {
                get {
                    return (MapEntity)InvokeGetState(owner);
                }
                set {
                    InvokeApplyRequest(owner, value);
                }
            }
        }
    }
}
