/*
 * A small message-passing setup. Models and views are registered by name in static dictionaries,
 * and event names map to controller types. SendEvent builds a fresh controller for the event, if
 * one is mapped, and runs it. It then hands the event to every registered view that lists it in
 * AttentionEvents. Controller, Model and View only forward to these static members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Controller
{
	public abstract void Execute(object data);

	protected T GetModel<T>() where T : Model
	{
		return MVC.GetModel<T>();
	}

	protected T GetView<T>() where T : View
	{
		return MVC.GetView<T>();
	}

	protected void RegisterModel(Model model)
	{
		MVC.RegisterModel(model);
	}

	protected void RegisterView(View view)
	{
		MVC.RegisterView(view);
	}

	protected void RegisterController(string eventName, Type controllerType)
	{
		MVC.RegisterController(eventName, controllerType);
	}
}

public abstract class Model
{
    public abstract string Name { get; }

    protected void SendEvent(string eventName, object data = null)
    {
        MVC.SendEvent(eventName, data);
    }
}

public static class MVC
{
	public static void RegisterModel(Model model)
	{
		// A model with the same Name replaces the earlier one.
		Models[model.Name] = model;
	}

	public static void RegisterView(View view)
	{
		if (Views.ContainsKey(view.Name))
			Views.Remove(view.Name);

		// RegisterEvents runs before the view is stored, so a subclass can fill AttentionEvents
		// there before it receives any event.
		view.RegisterEvents();

		Views[view.Name] = view;
    }

    public static void RegisterController(string eventName, Type controllerType)
    {
        CommandMap[eventName] = controllerType;
    }

	public static T GetModel<T>() where T : Model
	{
		// Linear scan that returns the first registered model assignable to T in dictionary order,
		// or null when none matches.
		foreach (Model model in Models.Values)
			if (model is T)
				return model as T;

		return null;
	}

	public static T GetView<T>() where T : View
	{
		foreach (View view in Views.Values)
			if (view is T)
				return view as T;

		return null;
	}

    public static void SendEvent(string eventName, object data = null)
    {
        if (CommandMap.ContainsKey(eventName))
        {
            Type controllerType = CommandMap[eventName];
            // A new controller is created for every event, so controllers keep no state between
            // events and need a parameterless constructor.
            Controller controller = Activator.CreateInstance(controllerType) as Controller;

			controller.Execute(data);
		}

		// Views are notified after the controller runs, so they see any model changes it made.
		foreach (View view in Views.Values)
        {
            if (view.AttentionEvents.Contains(eventName))
            {
                view.HandleEvent(eventName, data);
            }
        }
	}

	public static Dictionary<string, Model> Models = new Dictionary<string, Model>();
	public static Dictionary<string, View> Views = new Dictionary<string, View>();
	public static Dictionary<string, Type> CommandMap = new Dictionary<string, Type>();
}

public abstract class View : MonoBehaviour
{
	public abstract string Name { get; }

    [HideInInspector]
    public List<string> AttentionEvents = new List<string>();
    public abstract void HandleEvent(string eventName, object data);

	public virtual void RegisterEvents()
	{
	}

	public virtual void UnRegisterEvents()
	{
	}

	protected T GetModel<T>() where T : Model
	{
		return MVC.GetModel<T>();
	}

	protected void SendEvent(string eventName, object data = null)
	{
		MVC.SendEvent(eventName, data);
	}
}
