/*
 * Lives across scenes and, while enabled, answers the environment selection requests raised
 * through CotcEvents. Both requests log the environment found for the id, initialise Cotc, and
 * then check this device against the serial through SerialNumberManager, registering the device
 * when the check gives false. The result then goes to a callback. SelectEnviromentID uses the
 * callback last stored through CotcCallbackE, so that event must be raised first, or the result is
 * only logged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SerialNumber
{
    public class CotcManager : MonoBehaviour
    {
        public List<COTC_Keys_MODEL> cotcKeys = new List<COTC_Keys_MODEL>();

        private Action<bool> cotcCallback;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void OnEnable()
        {
            CotcEvents.SelectEnviromentIDE += SelectEnviromentID;
            CotcEvents.SelectEnviromentWithCallbackE += SelectEnviromentWithCallback;
            CotcEvents.CotcCallbackE += SetCotcCallback;
        }

        private void OnDisable()
        {
            CotcEvents.SelectEnviromentIDE -= SelectEnviromentID;
            CotcEvents.SelectEnviromentWithCallbackE -= SelectEnviromentWithCallback;
            CotcEvents.CotcCallbackE -= SetCotcCallback;
        }

        private void SetCotcCallback(Action<bool> _callback)
        {
            cotcCallback = _callback;
        }

        private void SelectEnviromentID(int _enviID, string _serial)
        {
            SelectEnviromentWithCallback(_enviID, _serial, cotcCallback);
        }

        private void SelectEnviromentWithCallback(int _enviID, string _serial, Action<bool> _callback)
        {
            // The matching keys are only logged; an unknown id logs an error, and the flow still
            // goes on to InitCotc.
            COTC_Keys_MODEL _keys = cotcKeys.Find(_key => _key.enviID == _enviID);
            if (_keys == null)
                Debug.LogError("<color=red>[COTC] No enviroment with id " + _enviID + "</color>");
            else
                Debug.Log("<color=yellow>[COTC] Enviroment " + _keys.name + "</color>");
            CotcObject.InitCotc(() => CheckDevice(_serial, _callback));
        }

        private void CheckDevice(string _serial, Action<bool> _callback)
        {
            // The device is identified by Unity's per-device unique identifier.
            string _device = SystemInfo.deviceUniqueIdentifier;
            // The flag is whatever SerialNumberManager passes: true once the batch completes,
            // false when it fails. False leads to an AddDevice call, and that call's outcome
            // becomes the result.
            SerialNumberManager.CheckDevice(_serial, _device, _isRegistered =>
            {
                if (_isRegistered)
                    Report(_callback, true);
                else
                    SerialNumberManager.AddDevice(_serial, _device, _isAdded => Report(_callback, _isAdded));
            });
        }

        private void Report(Action<bool> _callback, bool _result)
        {
            Debug.Log("<color=" + (_result ? "green" : "red") + ">[COTC] Serial result : " + _result + "</color>");
            // A null callback is allowed; the result is then only logged.
            if (_callback != null)
                _callback(_result);
        }
    }
}
