/*
 * Replacement for shlwapi.dll on hosts that are not Windows: Mono loads libshlwapi.so from beside
 * CrossfireClientCore.dll for the DllImport in Common.Utility.AlphanumericComparer.
 * Only StrCmpLogicalW, the natural compare that sorts "Item2" before "Item10".
 */
#include <stdint.h>
#include <wctype.h>

typedef uint16_t WCHAR;

static int is_digit(WCHAR c)
{
    return c >= '0' && c <= '9';
}

/* Strings come as UTF-16 (CharSet.Unicode), so they are compared by 16-bit units. Runs of digits
 * compare by their value, other characters case-insensitively; negative, 0 or positive. */
int StrCmpLogicalW(const WCHAR *s1, const WCHAR *s2)
{
    while (*s1 && *s2)
    {
        if (is_digit(*s1) && is_digit(*s2))
        {
            const WCHAR *e1, *e2;
            while (*s1 == '0') s1++;
            while (*s2 == '0') s2++;
            for (e1 = s1; is_digit(*e1); e1++);
            for (e2 = s2; is_digit(*e2); e2++);
            /* Without leading zeros, the longer run is the larger value. */
            if (e1 - s1 != e2 - s2)
                return e1 - s1 < e2 - s2 ? -1 : 1;
            for (; s1 < e1; s1++, s2++)
                if (*s1 != *s2)
                    return *s1 < *s2 ? -1 : 1;
            s2 = e2;
            continue;
        }

        wint_t c1 = towlower(*s1), c2 = towlower(*s2);
        if (c1 != c2)
            return c1 < c2 ? -1 : 1;
        s1++;
        s2++;
    }
    return *s1 ? 1 : *s2 ? -1 : 0;
}
