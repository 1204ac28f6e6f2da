/*
 * Carries two values fixed at construction, whether the key container is on a hardware device and
 * its driver path, with no way to change them afterwards.
 */
using System;

namespace Dalbetec.OperatingSystem.Security.Cryptography
{
    public class KeyContainerInfo
    {
        private bool mHardwareDevice;
        private String mDriverPath;

        public KeyContainerInfo(bool hardwareDevice, String driverPath)
        {
            this.mHardwareDevice = hardwareDevice;
            this.mDriverPath = driverPath;
        }

        public Boolean HardwareDevice
        {
            get { return this.mHardwareDevice; }
        }

        public String DriverPath
        {
            get { return this.mDriverPath; }
        }
    }
}
