using UnityEngine;
using System;

[Serializable]
public class Id
{
    [SerializeField]
    string androidId;
    [SerializeField]
    string iOSId;

    public void SetAndroidId(string id)
    { 
        this.androidId = id;
    }

    public string GetAndroidId()
    { 
        return androidId;
    }

    public void SetiOSId(string id)
    { 
        this.iOSId = id;
    }

    public string GetiOSId()
    { 
        return iOSId;
    }

    public string GetPlatformBasedId()
    {
#if UNITY_IOS
        return iOSId;
#else
        return androidId;
#endif
    }
}
