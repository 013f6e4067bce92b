/*
 * Component that calls SerialNumberManager's device operations for the serial number set in the
 * inspector. Where a device is needed it passes this device's unique identifier, and it passes
 * null as the last argument.
 */
using UnityEngine;

namespace SerialNumber
{
    public class TestSerialNumber : MonoBehaviour
    {
        public string serialNumber;

        public void GetDevices()
        {
            SerialNumberManager.GetDevices(serialNumber, null);
        }

        public void AddDevice()
        {
            SerialNumberManager.AddDevice(serialNumber, SystemInfo.deviceUniqueIdentifier, null);
        }

        public void RemoveDevice()
        {
            SerialNumberManager.RemoveDevice(serialNumber, SystemInfo.deviceUniqueIdentifier, null);
        }

        public void CheckDevice()
        {
            SerialNumberManager.CheckDevice(serialNumber, SystemInfo.deviceUniqueIdentifier, null);
        }
    }
}
