/*
 * Runs work on a background thread and reports back on the main thread. Execute makes a helper
 * GameObject whose AsyncProgress polls the task every frame, calls OnTaskStarted, then starts
 * BackgroundTask on a new thread. When that thread sets IsDone, the next poll calls OnFinishedTask
 * and the helper destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Threading;

public class AsyncProgress : MonoBehaviour
{
    #region Public Vars
        
        public AsyncTask asyncTask;

    #endregion

    // Update is called once per frame
    void Update()
    {
        // The reference is cleared after the first true result, so OnFinishedTask runs only once.
        if (asyncTask != null && asyncTask.Update()) 
        {
            asyncTask = null;
            Destroy (this.gameObject);
        }
    }
}

public class AsyncTask 
{
    #region Private Vars

        private bool isFinished = false;
        private Thread thread; 
        /// <summary>
        /// The lock guards isFinished, which the worker thread writes and the main thread reads.
        /// </summary>
        private readonly System.Object _lock = new System.Object();

    #endregion

    #region Accessors

    public bool IsDone
    {
        get 
        {
            bool tmp;
            lock (_lock) 
            {
                tmp = isFinished;
            }
            return tmp;
        }

        set 
        {
            lock (_lock) 
            {
                isFinished = value;
            }
        }
    }

    #endregion

    /// <summary>
    /// Call this from the main thread, because it creates a GameObject.
    /// </summary>
    public void Execute() 
    {
        AttachProgress ();
        OnTaskStarted ();

        // Start the task wthat does the BackgroundTask
        thread = new Thread(Run); 
        thread.Start ();
    }

    protected virtual void OnTaskStarted() 
    {

    }

    /// <summary>
    /// This runs on the worker thread. If it throws, IsDone is never set and the helper object
    /// stays alive.
    /// </summary>
    protected virtual void BackgroundTask() 
    {
        
    }

    protected virtual void OnFinishedTask() 
    {

    }

    public bool Update() 
    {
        if (IsDone) 
        {
            OnFinishedTask ();
            return true;
        }

        return false;
    }

    private void AttachProgress ()
    {
        GameObject taskObject = new GameObject ();
        taskObject.name = "_asyncProgressObject";

        AsyncProgress waitTask = taskObject.AddComponent<AsyncProgress>();
        waitTask.asyncTask = this;
    }

    IEnumerator WaitFor()
    {
        while (Update () == false) 
        {
            yield return null;
        }
    }

    void Run()
    {
        BackgroundTask();
        IsDone = true;
    }
}
