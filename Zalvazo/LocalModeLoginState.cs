/*
 * Entering this state calls PullLocalData, whose body is empty; its end, disconnect and view
 * callbacks do nothing.
 */
using dkprotocol;
using Newtonsoft.Json;
using UnityEngine;

public class LocalModeLoginState : IGameState
{
    public LocalModeLoginState()
    { }

    public void OnStateBegin()
    {
        PullLocalData();
    }

    public void OnStateEnd()
    { }

    public void OnDisconnect()
    { }

    public void OnLoadStateView()
    { }

    private void PullLocalData()
    {
    }
}
