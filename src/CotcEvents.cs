/*
 * Static relay that lets callers ask for an environment selection or a callback-bearing operation
 * without holding a reference to whatever handles it. Each public method forwards its arguments to
 * the matching static event when a handler is subscribed, and does nothing otherwise. Callback is
 * the exception: it runs the stored callbackAction field instead of an event.
 */
using UnityEngine;
using System;

public class CotcEvents
{
    public static event VoidWithintandStringParam SelectEnviromentIDE;

    public static event VoidWithIntAndStringParamBoolCallback SelectEnviromentWithCallbackE;
    public static event VoidWithCallbackParam CotcCallbackE;

    /// <summary>
    /// A plain field rather than an event, so assigning it replaces any earlier callback, and any
    /// code can invoke or clear it.
    /// </summary>
    public static Action callbackAction;
    public static void Callback()
    {
        if(callbackAction!=null){
            callbackAction();
        }
    }

    public static void SelectEnviromentID(int _enviromentID, string _serial)
    {
        if (SelectEnviromentIDE != null)
        {
            SelectEnviromentIDE(_enviromentID, _serial);
        }
    }

    /// <summary>
    /// The Action&lt;bool&gt; is handed through unchanged; with no subscriber it is never invoked,
    /// so a caller waiting on it gets no answer.
    /// </summary>
    public static void SelectEnviromentWithCallback(int _enviID, string _serial, Action<bool> _callback)
    {
        if(SelectEnviromentWithCallbackE != null)
        {
            SelectEnviromentWithCallbackE(_enviID, _serial, _callback);
        }
    }

    public static void CotcCallback(Action<bool> _callback)
    {
        if (CotcCallbackE != null)
        {
            CotcCallbackE(_callback);
        }
    }

    /// <summary>
    /// Delegate shapes for the events above; VoidWithoutParam is not used by any event in this
    /// class.
    /// </summary>
    public delegate void VoidWithCallbackParam(Action<bool> _val);
    public delegate void VoidWithIntAndStringParamBoolCallback(int _val, string _str, Action<bool> _callback);
    public delegate void VoidWithoutParam();
    public delegate void VoidWithintandStringParam(int _val, string _str);
}
