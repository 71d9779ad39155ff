//======================================================================================
//
// STAND-IN for the attached measuring device: no device can be attached here, so its
// serial number comes from the environment variable DEVICE_SERIAL (empty: no device).
//
//======================================================================================
using System;

namespace TouchstonePro.Models;

public static class Device
{
    public static string SerialNumber => Environment.GetEnvironmentVariable("DEVICE_SERIAL") ?? "";
}
