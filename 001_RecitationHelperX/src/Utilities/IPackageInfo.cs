/*
 * Exposes a version string that each platform implementation supplies.
 */
using System;

namespace RecitationHelperX.Utilities
{
    public interface IPackageInfo
    {
        string Version { get; }
    }
}
