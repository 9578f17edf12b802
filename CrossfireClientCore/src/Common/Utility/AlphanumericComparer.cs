/*
 * Sorts strings in natural order, so runs of digits compare by their numeric value ("file2" before
 * "file10"). It does this by calling the Windows shell function StrCmpLogicalW. The generic class
 * ignores T and forwards each call to the non-generic one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Common.Utility
{
    public class AlphanumericComparer : IComparer<String>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern Int32 StrCmpLogicalW(String s1, String s2);

        public Int32 Compare(String x, String y)
        {
            return StrCmpLogicalW(x, y);
        }
    }

    public class AlphanumericComparer<T> : IComparer<String>
    {
        public Int32 Compare(String x, String y)
        {
            return new AlphanumericComparer().Compare(x, y);
        }
    }
}
