/*
 * Reports the runtime and OS: Mono is recognized by whether type Mono.Runtime loads, and the
 * platform comes from Environment.OSVersion.
 */
using System;

namespace Dalbetec.eSzigno.Client.Shared
{
    public class EnvironmentPlatform
    {
        public static bool IsRunningOnMono()
        {
            return Type.GetType("Mono.Runtime") != null;
        }

        public static PlatformID GetPlatform()
        {
            return Environment.OSVersion.Platform;
        }
    }
}
