/*
 * Starts asynchronous scene loads in coroutines and passes each load's completion on to
 * OnSceneLoaded subscribers. Every load overwrites operation, so LuaInitCompleted and
 * WaitInitCompleted act on the most recent load. LoadSceneWaiting holds scene activation until
 * LuaInitCompleted allows it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncLoadScene : MonoBehaviour
{
    private static AsyncLoadScene instance;

    private AsyncOperation operation;

    public static AsyncLoadScene Instance
    {
        get
        {
            // Unity's bool test also treats a destroyed object as missing. The lookup then runs
            // again, and it returns null if no AsyncLoadScene is in the scene.
            if (!instance)
            {
                instance = FindObjectOfType<AsyncLoadScene>();
            }
            return instance;
        }
    }

    private event Action OnSceneLoadedHandler;

    private void Start()
    {
        
    }

    public void LoadScene(string sName)
    {
        StartCoroutine(AsyncLoading(sName));
    }
    public void LoadSceneWaiting(string sName)
    {
        StartCoroutine(AsyncLoadingWaiting(sName));
    }

    private IEnumerator AsyncLoading(string sName)
    {
        operation = SceneManager.LoadSceneAsync(sName);
        // Removing before adding keeps OnLoaded attached at most once to this operation.
        operation.completed -= OnLoaded;
        operation.completed += OnLoaded;
        yield return operation;
    }
    
    private IEnumerator AsyncLoadingWaiting(string sName)
    {
        operation = SceneManager.LoadSceneAsync(sName);
        operation.completed -= OnLoaded;
        operation.completed += OnLoaded;

        // While activation is held, Unity pauses the load near the end. The coroutine keeps
        // waiting and completed does not fire until LuaInitCompleted sets this back to true.
        operation.allowSceneActivation = false;
        
        yield return operation;
    }



    private void OnLoaded(AsyncOperation ao)
    {
        if (OnSceneLoadedHandler == null)
            return;
        OnSceneLoadedHandler.Invoke();
    }

    public void LuaInitCompleted()
    {
        if(operation != null)
            operation.allowSceneActivation = true;
    }

    public void WaitInitCompleted()
    {
        if(operation != null)
            operation.allowSceneActivation = false;
    }

    public event Action OnSceneLoaded
    {
        add
        {
            OnSceneLoadedHandler -= value;
            OnSceneLoadedHandler += value;
        }
        remove
        {
            OnSceneLoadedHandler -= value;
        }
    }
}
