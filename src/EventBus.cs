/*
 * Keeps a single shared map from event name to a list of listeners, and the instance is created on
 * the first GetInstance call. Emit calls each listener with the event data, and EmitOnce does the
 * same and then drops every listener for that name.
 */
using System;
using System.Collections.Generic;

public class EventBus
{
   private static EventBus _instance;
   private readonly Dictionary<string, List<Action<object>>> _dic = new Dictionary<string, List<Action<object>>>();
   private EventBus() { }

   public static EventBus GetInstance()
   {
       if (_instance == null)
       {
           _instance = new EventBus();
       }
       return _instance;
   }

   public void Emit(string eventName, object eventData = null)
   {
       if (_dic.ContainsKey(eventName))
       {
           // Listeners run in registration order; a null entry is skipped rather than throwing. A copy
           // is run, so a listener may add or remove listeners of this name while it runs.
           new List<Action<object>>(_dic[eventName]).ForEach(x => x?.Invoke(eventData));
       }
   }

   public void EmitOnce(string eventName, object eventData = null)
   {
       if (_dic.ContainsKey(eventName))
       {
           new List<Action<object>>(_dic[eventName]).ForEach(x => x?.Invoke(eventData));
           RemoveAllListener(eventName);
       }
   }

   /// <summary>
   /// Unlike AddListener, this skips a listener that is already in the list. The listener is not
   /// removed after it runs; only EmitOnce, RemoveListener or RemoveAllListener remove it.
   /// </summary>
   public void AddOnceListener(string eventName, Action<object> listener)
   {
       if (!_dic.ContainsKey(eventName))
       {
           _dic.Add(eventName, new List<Action<object>>());
       }

       if (!_dic[eventName].Contains(listener))
       {
           _dic[eventName].Add(listener);
       }
   }

   public void AddListener(string eventName, Action<object> listener)
   {
       if (!_dic.ContainsKey(eventName))
       {
           _dic.Add(eventName, new List<Action<object>>());
       }
       // Duplicates are allowed, so a listener added twice runs twice per Emit, and each
       // RemoveListener call drops only one copy.
       _dic[eventName].Add(listener);
   }

   public void RemoveListener(string eventName, Action<object> listener)
   {
       if (_dic.ContainsKey(eventName))
       {
           _dic[eventName].Remove(listener);
       }
   }

   public void RemoveAllListener(string eventName)
   {
       if (_dic.ContainsKey(eventName))
       {
           _dic.Remove(eventName);
       }
   }
}
