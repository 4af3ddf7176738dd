/*
 * Each Singleton subclass exposes its last awakened instance through a static property.
 * ApplicationBase adds forwarding to MVC registration and events.
 */
using UnityEngine;

public abstract class ApplicationBase<T> : Singleton<T> where T : MonoBehaviour
{
    protected  void RegisterController(string eventName, System.Type controllerType)
    {
        MVC.RegisterController(eventName, controllerType);
    }
    protected  void SendEvent(string eventName,  object args = null)
    {
        MVC.SendEvent(eventName, args);
    }
}
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    //单例类

    private static  T m_instance;
    public static T Instance
    {
        get
        {
            return m_instance;
        }
    }

    protected virtual void Awake()
    {
        // Instance stays null until Awake runs, and a later instance overwrites an earlier one;
        // overrides must call base.
        m_instance = this as T;
    }
}
