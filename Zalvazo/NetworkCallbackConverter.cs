using UnityEngine;
using System.Runtime.InteropServices;
using System;
#if UNITY_WINRT_8_1 && !UNITY_EDITOR
#endif

internal class NetworkCallbackConverter : NimbleBridge_Callback
{
    internal NetworkConnectionCallback m_callback;

    internal NetworkCallbackConverter(NetworkConnectionCallback callback)
    {
        m_callback = callback;
    }

    [DllImport("NimblePlugin")]
    private static extern void NimbleUnity_NetworkConnectionCallback_getData(IntPtr callback, out IntPtr connectionHandle);

    public void Callback(IntPtr id)
    {
        try
        {
            if (m_callback != null)
            {
                IntPtr connectionHandle;

                NimbleUnity_NetworkConnectionCallback_getData(id, out connectionHandle);

                m_callback(new NimbleBridge_NetworkConnectionHandle(connectionHandle));
            }
        }
        finally
        {
            NimbleBridge_CallbackHelper.Get().NotifyCallbackComplete(id);
        }
    }
}
