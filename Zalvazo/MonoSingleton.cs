/*
 * Gives component type T one shared instance. Instance lazily finds an existing T in the scene;
 * Awake claims the slot only while it is empty, and SingletonAwake runs once whenever the slot is
 * filled.
 */
using System;
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_instance;
    public static T Instance
    {
        get
        {
            if(m_instance == null)
            {
                System.Type tType = typeof(T);
                m_instance = FindObjectOfType(tType) as T;
                
                if(m_instance != null)
                {
                    m_instance.SingletonAwake();
                }
            }
            
            return m_instance;
        }
    }
    
    private void Awake()
    {
        if(m_instance == null)
        {
            m_instance = this as T;
            m_instance.SingletonAwake();
        }
    }
    
    private void OnApplicationQuit()
    {
        m_instance = null;
    }
    
    private void OnDestroy()
    {
        // Destroying a duplicate must not empty the slot held by the live instance.
        if(m_instance == this)
        {
            m_instance = null;
        }
    }

    protected virtual void SingletonAwake()
    {
        
    }
}
