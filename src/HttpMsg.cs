/*
 * Posts a string as a JSON body to a URL without blocking the caller: SendMsg starts a coroutine
 * that builds a UnityWebRequest, waits for it and logs the status code and response text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class HttpMsg : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    [LuaCallCSharp(GenFlag.No)]
    public void SendMsg(string url, string msg)
    {
        base.StartCoroutine(this.Upload(url, msg));
    }

    private IEnumerator Upload(string url, string msg)
    {
        Debug.Log("###########  ErrorSend");
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = Encoding.UTF8.GetBytes(msg);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        // The coroutine resumes only after the request completes, so responseCode and the response
        // text are final when logged.
        yield return request.SendWebRequest();
        Debug.Log("Status Code: " + request.responseCode + request.downloadHandler.text);
        request.Dispose();
    }
}
