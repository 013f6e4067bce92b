/*
 * Wraps four server batches that manage the devices tied to a serial. Each public method names its
 * batch and hands off to RunBatch. RunBatch first initialises Cotc and re-enters itself if no
 * Cloud exists, then builds a parameter bundle with the serial and, when one is given, the device.
 * It reports true to the callback when the batch completes and false when it fails; the data the
 * batch returns is only logged.
 */
using UnityEngine;
using System;
using CotcSdk;

namespace SerialNumber
{
    public static class SerialNumberManager
    {
        public static void GetDevices(string _serial, Action<bool> _callback)
        {
            RunBatch("GetDevices", _serial, null, _callback);
        }

        public static void AddDevice(string _serial, string _device, Action<bool> _callback)
        {
            RunBatch("AddDevice", _serial, _device, _callback);
        }

        public static void RemoveDevice(string _serial, string _device, Action<bool> _callback)
        {
            RunBatch("RemoveDevice", _serial, _device, _callback);
        }

        public static void CheckDevice(string _serial, string _device, Action<bool> _callback)
        {
            RunBatch("CheckDevice", _serial, _device, _callback);
        }

        static void RunBatch(string _batchName, string _serial, string _device, Action<bool> _callback)
        {
            if (CotcObject.Cloud == null)
            {
                CotcObject.InitCotc(() => RunBatch(_batchName, _serial, _device, _callback));
                return;
            }

            Bundle _param = Bundle.CreateObject();
            _param["serial"] = _serial;
            // GetDevices passes a null device, so its bundle holds only the serial.
            if (_device != null)
                _param["device"] = _device;

            // The callback's flag shows only whether the call succeeded, not what the batch
            // returned.
            CotcObject.Cloud.Game.Batches.Run(_batchName, _param)
                .Catch(_ex =>
                {
                    Debug.Log("<color=red>[SERIAL NUMBER] " + _batchName + " failed : " + _ex.Message + "</color>");
                    if (_callback != null)
                        _callback(false);
                })
                .Done(_result =>
                {
                    Debug.Log("<color=green>[SERIAL NUMBER] " + _batchName + " : " + _result + "</color>");
                    if (_callback != null)
                        _callback(true);
                });
        }
    }
}
