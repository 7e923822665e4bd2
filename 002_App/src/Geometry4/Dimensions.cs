/*
 * Stores a width and a height as two plain integers, reached only through get and set methods that
 * have inlining turned off.
 */
using System.Runtime.CompilerServices;

namespace Geometry4
{
    public struct Dimensions
    {
        private int width;
        private int height;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public int GetWidth()
        {
            return width;
        }

        /// <summary>
        /// Setters do no range check, so zero or negative values are stored as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public void SetWidth(int a)
        {
            width = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public int GetHeight()
        {
            return height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public void SetHeight(int a)
        {
            height = a;
        }
    }
}
