/*
 * Parses a version text such as "v2.1.3 beta", "2.0 - rc" or "2.1 build 45" into up to four
 * numeric parts plus an optional release type, then compares and prints those parts. The
 * constructor runs parse once, and parse fills the private-set properties. After that, Equals, the
 * four comparison operators and ToString only read them, so an instance does not change once
 * built. Ordering looks only at the numbers, while Equals also checks Type. Original is kept for
 * callers but is read by no member here.
 */
using System;

namespace BelvoDor
{
    public class Version
    {
        #region Properties
        //versioning string in format: Major.Minor[.Build[.Revision]] [Build Release Type]
        public int? Major { get; private set; }
        public int? Minor { get; private set; }
        public int? Build { get; private set; }
        public int? Revision { get; private set; }
        /// <summary>
        /// Holds the text after the number, with a leading "-" and spaces removed, e.g. "beta" from
        /// "2.1.3 beta". It is null when nothing follows the number or when a "build" suffix was
        /// read instead.
        /// </summary>
        public string Type { get; private set; }
        /// <summary>
        /// The input exactly as given, before trimming; Equals, the operators and ToString ignore
        /// it.
        /// </summary>
        public string Original { get; private set; }
        #endregion

        #region Init
        
        public Version(string version)
        {
            parse(version);
        }
        #endregion

        #region Parsing & Overrides
        private void parse(string version)
        {
            Original = version;
            version = version.Trim();
            // Drops any leading prefix such as "v" or "Version " one character at a time, up to
            // the first number character.
            while (!Char.IsNumber(version[0]))
            {
                //remove any non-numeric before parsing
                version = version.Substring(1);
            }
            string versionNum = "";
            // Copies the leading run of digits and dots, e.g. "2.1.3" from "2.1.3 beta", which
            // leaves " beta" in version.
            while(Char.IsNumber(version[0]) || version[0] == '.' )
            {
                versionNum += version[0];
                // After the last character is taken, the string is emptied and the loop is left,
                // because the loop test reads version[0] and that cannot be read on an empty
                // string.
                if (version.Length > 1)
                {
                    version = version.Substring(1);
                }
                else
                {
                    version = "";
                    break;
                }
                
            }
            if (version.Length > 0)
            {
                version = version.TrimStart();
                // Lower-casing first lets "Build" and "BUILD" match as well.
                if (version.ToLower().StartsWith("build"))
                {
                    //skip "build" and whitespace
                    version = version.Substring(5).TrimStart();
                    // The build number becomes the next dotted part. After "2.1" it is Build, and
                    // after "2.1.3" it is Revision. With no number after the word, no part is added.
                    if (version.Length > 0 && Char.IsNumber(version[0]))
                    {
                        versionNum += ".";
                    }
                    // Any text after the build number is dropped, and Type stays null on this
                    // path.
                    while (version.Length > 0 && (Char.IsNumber(version[0]) || version[0] == '.'))
                    {
                        versionNum += version[0];
                        if (version.Length > 1)
                        {
                            version = version.Substring(1);
                        }
                        else
                        {
                            version = "";
                            break;
                        }
                    }
                }
                else
                {
                    //default type
                    string vt = version.TrimStart();
                    if (vt.StartsWith("-"))
                    {
                        if (vt.Length > 1)
                        {
                            vt = vt.Substring(1).TrimStart();
                        }
                        else
                        {
                            vt = null;
                            //found '-' but there is nothing following it so reset to null.
                        }
                    }
                    // Everything left becomes Type, so "2.0 beta 2" gives Type "beta 2" and "2.0 -
                    // rc" gives "rc".
                    Type = vt;
                }
            }
            // Only the first four parts are read, so the 5 in "1.2.3.4.5" is ignored.
            string[] parts = versionNum.Split('.');
            if (parts.Length != 0)
            {
                // Parts are filled in order, so "3" yields Major 3 with Minor, Build and Revision
                // left null.
                Major = int.Parse(parts[0]);
                if (parts.Length > 1)
                {
                    Minor = int.Parse(parts[1]);
                    if (parts.Length > 2)
                    {
                        Build = int.Parse(parts[2]);
                        if (parts.Length > 3)
                        {
                            Revision = int.Parse(parts[3]);
                        }
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is Version)
            {
                Version ver = (Version)obj;
                // Original is not compared, so "v2.0" equals "2.0". A null part differs from 0, so
                // "2.0" does not equal "2.0.0", and Type is compared with case, so "beta" and
                // "Beta" differ.
                return Major == ver.Major && Minor == ver.Minor && Build == ver.Build && Revision == ver.Revision && Type == ver.Type;
            }
            // Here obj is null or not a Version, so it cannot be the same reference as this and
            // the result is false.
            return this == obj;
        }

        #region Comparisons
        /// <summary>
        /// Compares level by level from Major to Revision and returns at the first level that both
        /// sides have and that differs. A level missing on either side is skipped, and Type is
        /// never looked at. Example: "2.1.5" &gt; "2.1" reaches Build, finds it null on the right,
        /// skips it and returns false.
        /// </summary>
        public static bool operator >(Version left, Version right)
        {
            if (left.Major != null && right.Major != null)
            {
                if (left.Major.Value > right.Major.Value)
                {
                    return true;
                }
                else if (left.Major.Value < right.Major.Value)
                {
                    return false;
                }
            }
            if (left.Minor != null && right.Minor != null)
            {
                if (left.Minor.Value > right.Minor.Value)
                {
                    return true;
                }
                else if (left.Minor.Value < right.Minor.Value)
                {
                    return false;
                }
            }
            if (left.Build != null && right.Build != null)
            {
                if (left.Build.Value > right.Build.Value)
                {
                    return true;
                }
                else if (left.Build.Value < right.Build.Value)
                {
                    return false;
                }
            }
            if (left.Revision != null && right.Revision != null)
            {
                if (left.Revision.Value > right.Revision.Value)
                {
                    return true;
                }
                else if (left.Revision.Value < right.Revision.Value)
                {
                    return false;
                }
            }
            // Also reached when every shared level is equal, which makes > strict.
            return false;
        }
        /// <summary>
        /// True exactly when left &lt; right is false, so "2.0" &gt;= "1.5" holds.
        /// </summary>
        public static bool operator >=(Version left, Version right)
        {
            // Because a skipped level never decides the result, "2.1" >= "2.1.5" and "2.1" <=
            // "2.1.5" are both true.
            return !(left < right);
        }
        /// <summary>
        /// Mirrors &gt; with the tests swapped, so "1.9" &lt; "2.0" is decided true at Major, while
        /// "2.1" &lt; "2.1.5" is false because Build is skipped.
        /// </summary>
        public static bool operator <(Version left, Version right)
        {
            if (left.Major != null && right.Major != null)
            {
                if (left.Major.Value < right.Major.Value)
                {
                    return true;
                }
                else if (left.Major.Value > right.Major.Value)
                {
                    return false;
                }
            }
            if (left.Minor != null && right.Minor != null)
            {
                if (left.Minor.Value < right.Minor.Value)
                {
                    return true;
                }
                else if (left.Minor.Value > right.Minor.Value)
                {
                    return false;
                }
            }
            if (left.Build != null && right.Build != null)
            {
                if (left.Build.Value < right.Build.Value)
                {
                    return true;
                }
                else if (left.Build.Value > right.Build.Value)
                {
                    return false;
                }
            }
            if (left.Revision != null && right.Revision != null)
            {
                if (left.Revision.Value < right.Revision.Value)
                {
                    return true;
                }
                else if (left.Revision.Value > right.Revision.Value)
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// True exactly when left &gt; right is false, so "1.5" &lt;= "2.0" holds.
        /// </summary>
        public static bool operator <=(Version left, Version right)
        {
            return !(left > right);
        }
        #endregion

        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Joins the present parts with dots. addition stays empty until one part is written, so no
        /// dot leads the text. Example: "2.1 build 45" prints "2.1.45", and the word "build" is
        /// lost.
        /// </summary>
        public string ToString(bool showtype)
        {
            string version = "";
            string addition = "";
            if (Major != null)
            {
                version += Major.Value;
                addition = ".";
            }
            if (Minor != null)
            {
                version += addition + Minor.Value;
                addition = ".";
            }
            if (Build != null)
            {
                version += addition + Build.Value;
                addition = ".";
            }
            if (Revision != null)
            {
                version += addition + Revision.Value;
            }
            // Type is written after a "-" whatever separator the input used, so "2.1.3 beta"
            // prints "2.1.3-beta".
            if (Type != null && showtype)
            {
                version += "-" + Type;
            }

            return version;
        }
        #endregion
    }
}
