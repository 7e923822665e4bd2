/*
 * Tests whether a run of values read from a buffered file, laid out along a one-row or one-column
 * page, never decreases, and on success records where that run lies. TryPlan reads the axis sizes
 * of the navigator's two pages to pick the run length. It then derives the run's start from the
 * navigator's address and the byte width of its current format, and compares neighbouring values
 * read through ComputeWeight. Passing stores a DeviceRecord in the result list and sets the step
 * to 1; failing leaves both unchanged. The static helpers below only cast their object arguments
 * and read one member each.
 */
using Diagnostics2;
using FileBuffers;
using App.Graphing.Data;
using DeviceMessages;
using Items3;
using Shapes;
using App.Graphing.Addressing;
using App.Graphing.Formatting;

namespace PathSearch
{
    public sealed partial class PathSolver : SolverBase
    {
        /// <summary>
        /// Returns false without touching any state when neither page axis has size 1, or when any
        /// value is smaller than the one before it.
        /// </summary>
        public bool TryPlan(PageNavigator loader, BufferedFile img)
        {
            // Only a single row or a single column can be checked.
            if (GetSize(GetRootNode(loader)) != 1 && GetSize(GetChildNode(loader)) != 1)
            {
                return false;
            }

            // When both sizes are 1 the first branch is taken, so count is 1.
            int count;
            if (GetSize(GetRootNode(loader)) == 1)
            {
                count = GetSize(GetChildNode(loader));
            }
            else
            {
                count = GetSize(GetRootNode(loader));
            }

            // The run ends at the address and starts count items before it: with count 4, an
            // 8-byte format and address 100, offset is 68 and values are read at 68, 76, 84 and
            // 92.
            int offset = GetAddress(loader) - count * GetLength(GetCurrentItem(loader));

            // The values must never decrease.
            for (int index = 1; index < count; index++)
            {
                // Equal neighbours pass. A count of 0 or 1 skips the loop entirely, so the check
                // succeeds with no reads.
                double previous = ComputeWeight(img, (index - 1) * GetLength(GetCurrentItem(loader)) + offset, GetCurrentItem(loader));
                double current = ComputeWeight(img, index * GetLength(GetCurrentItem(loader)) + offset, GetCurrentItem(loader));
                if (current < previous)
                {
                    return false;
                }
            }

            // The current format adapter is passed to a new DataFormatAdapter instead of being
            // stored as it is.
            SetResultList(
                new DeviceRecord(
                    count,
                    offset,
                    img,
                    new DataFormatAdapter((DataFormatAdapter)GetCurrentItem(loader))));
            SetStep(1);
            return true;
        }

        /// <summary>
        /// Bootstrap runs before InitializeInstance receives this instance.
        /// </summary>
        public PathSolver()
        {
            Bootstrap();
            InitializeInstance(this);
        }

        public int GetStep()
        {
            return this.step;
        }

        private void SetStep(int value)
        {
            this.step = value;
        }

        public Axis GetNodeList()
        {
            return this.nodeList;
        }

        private void SetNodeList(Axis value)
        {
            this.nodeList = value;
        }

        public Axis GetResultList()
        {
            return this.resultList;
        }

        private void SetResultList(Axis value)
        {
            this.resultList = value;
        }

        private int step;

        private Axis nodeList;

        private Axis resultList;

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        internal static object GetRootNode(object obj)
        {
            return ((PageNavigator)obj).PendingPage;
        }

        internal static int GetSize(object obj)
        {
            return ((Axis)obj).Size;
        }

        internal static object GetChildNode(object obj)
        {
            return ((PageNavigator)obj).Page;
        }

        internal static int GetAddress(object obj)
        {
            return ((DataRecord)obj).Address;
        }

        internal static object GetCurrentItem(object obj)
        {
            return ((DataRecord)obj).GetFormatCode();
        }

        internal static int GetLength(object obj)
        {
            return ((DataFormatAdapter)obj).NumBytes;
        }

        internal static double ComputeWeight(object obj, int num, object obj2)
        {
            return ((BufferedFile)obj).ReadValue(num, (DataFormatAdapter)obj2);
        }

        internal static void Bootstrap()
        {
            Bootstrapper.Initialize();
        }
    }
}
