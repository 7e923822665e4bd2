/*
 * Pairs a modifier set with a key and compares instances by both values, so that a combination can
 * serve as a dictionary key. The nested comparer gives the same equality and hash with explicit
 * null handling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Docking.Hotkeys
{
    public class KeyCombination : IEquatable<KeyCombination>
    {
        public Keys GetModifiers() => modifiers;
        public void SetModifiers(Keys value) => modifiers = value;
        /// <summary>
        /// Both values are settable, and changing one after the instance is stored as a dictionary
        /// key changes its hash, so the entry can no longer be found.
        /// </summary>
        private Keys modifiers;

        public Keys Key
        {
            get { return key; }
            set { key = value; }
        }

        private Keys key;

        public bool Equals(KeyCombination other)
        {
            return other != null &&
                   other.Key == Key &&
                   other.GetModifiers() == GetModifiers();
        }

        public override int GetHashCode()
        {
            // Modifiers sit in the high bits of Keys, so for Control+S the XOR is 0x20000 ^ 0x53 =
            // 0x20053, keeping modifier and key apart.
            return (int)Key ^ (int)GetModifiers();
        }

        public override bool Equals(object o)
        {
            var other = o as KeyCombination;
            return other != null &&
                   other.Key == Key &&
                   other.GetModifiers() == GetModifiers();
        }

        public KeyCombination()
        {
        }

        public KeyCombination(Keys modifier, Keys key)
        {
            SetModifiers(modifier);
            Key = key;
        }
        public class KeyCombinationComparer : IEqualityComparer<KeyCombination>
        {
            public bool Equals(KeyCombination x, KeyCombination y)
            {
                // Two nulls count as equal and a single null does not, consistent with GetHashCode
                // returning 0 for null.
                if (x == null && y == null)
                    return true;
                if (x == null || y == null)
                    return false;
                return x.Key == y.Key && x.GetModifiers() == y.GetModifiers();
            }

            public int GetHashCode(KeyCombination obj)
            {
                return obj == null ? 0 : (int)obj.Key ^ (int)obj.GetModifiers();
            }

            public KeyCombinationComparer()
            {
            }
        }
    }
}
