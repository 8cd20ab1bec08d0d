/*
 * Queues callbacks from any thread and runs them on Unity's main thread, polling the queue every
 * 0.1 seconds from a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccrossThreadHelper : MonoSingleton<AccrossThreadHelper>
{
    public delegate void AccrossThreadFunc();
    private List<AccrossThreadFunc> delegateList = new List<AccrossThreadFunc>();
    void Start()
    {
        StartCoroutine(Done());
    }
    
    IEnumerator Done()
    {
        while (true)
        {
            if (delegateList.Count > 0)
            {
                lock (delegateList)
                {
                    // The queue is copied and cleared before running, and since lock is re-entrant
                    // on one thread, a callback that calls AddDelegate queues work for the next
                    // poll. An exception in one callback is logged and the rest still run.
                    AccrossThreadFunc[] funcs = delegateList.ToArray();
                    delegateList.Clear();
                    foreach (AccrossThreadFunc i in funcs)
                    {
                        try
                        {
                            i();
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

    }
    public void AddDelegate(AccrossThreadFunc func)
    {
        lock (delegateList)
        {
            delegateList.Add(func);
        }
    }

}
