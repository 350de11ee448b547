// Stand-in for PlayMaker: FSM variables and events. The graphs themselves are scene content; the host registers
// the handlers that play their part (stand-in-only API), and every sent event is recorded.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class NamedVariable
    {
        public string Name;
    }

    public class FsmGameObject : NamedVariable
    {
        public GameObject Value;
    }

    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value;
    }

    public class FsmInt : NamedVariable
    {
        public int Value;
    }

    public class FsmVariables
    {
        private readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

        private T Get<T>(string name) where T : NamedVariable, new()
        {
            if (!variables.TryGetValue(name, out NamedVariable v)) variables[name] = v = new T { Name = name };
            return (T)v;
        }

        public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }

        public FsmGameObject FindFsmGameObject(string name) { return Get<FsmGameObject>(name); }

        public FsmObject GetFsmObject(string name) { return Get<FsmObject>(name); }

        public FsmObject FindFsmObject(string name) { return Get<FsmObject>(name); }

        public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
    }
}

namespace HutongGames.PlayMaker
{
public class PlayMakerFSM : MonoBehaviour
{
    [NonSerialized] public FsmVariables FsmVariables = new FsmVariables();
    [NonSerialized] public readonly List<string> SentEvents = new List<string>();
    private readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();

    /// <summary>Stand-in only: what the graph does on that event.</summary>
    public void On(string eventName, Action handler) { handlers[eventName] = handler; }

    public void SendEvent(string eventName)
    {
        SentEvents.Add(eventName);
        if (handlers.TryGetValue(eventName, out Action handler)) handler();
    }
}
}

/// <summary>The scripts name the FSM component both with and without its namespace.</summary>
public class PlayMakerFSM : HutongGames.PlayMaker.PlayMakerFSM { }

public class PlayMakerGlobals
{
    public static readonly PlayMakerGlobals Instance = new PlayMakerGlobals();

    public FsmVariables Variables = new FsmVariables();
}
