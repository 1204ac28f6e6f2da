/*
 * Checks for another running instance and switches to the current one.
 */
using System;

namespace Dalbetec.OperatingSystem
{
    interface IApplication
    {
        bool IsAlreadyRunning();

        void SwitchToCurrentInstance();
    }
}
