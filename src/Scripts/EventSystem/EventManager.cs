using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace Beltenex.EventSystem
{
    /// <summary>
    /// This is the EventManager, it will serve us as a mediator object to comunicated, we will use the observer pattern for 
    /// send events that other object might interested in.
    /// we will need to add this object to our scene
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        // the instance

        private static EventManager eventManager = null;

        // The collection of events 

        private Dictionary<EventTypes, List<OnEvent>> events;

        /// <summary>
        /// Singleton implementation
        /// </summary>
        public static EventManager instance
        {
            get
            {
                // Finds the scene's EventManager on first use and runs Start on it. This creates
                // the dictionary even before Unity calls Start.
                if (!eventManager)
                {
                    eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                    if (!eventManager)
                    {
                        // With no EventManager in the scene, this logs and returns null.
                        Debug.LogError("You need to have at least a EventManager active in the scene");
                    }
                    else
                    {
                        eventManager.Start();
                    }
                }

                return eventManager;
            }
        }

        /// <summary>
        /// Init stuff
        /// </summary>
        public void Start()
        {
            // The null check keeps existing listeners when Start runs twice, once from instance
            // and once from Unity.
            if (events == null)
            {
                events = new Dictionary<EventTypes, List<OnEvent>>();
            }
        }

        // delegate

        /// <summary>
        /// This is the delegate will allow us to send events, a component is needed to get who is sending the event, this might be null
        /// this is the object who is sending the event , an EventType , this is to know the event we are sending
        /// and an object, optionally you can send some params with the event
        /// </summary>
        /// <param name="sender">Component.</param>
        /// <param name="eventType">Event type.</param>
        /// <param name="args">Arguments.</param>
        public delegate void OnEvent(Component sender, EventTypes eventType, object args = null);

        /// <summary>
        /// This method will allows us to add a listener (we will subscribe a delegate to an event)
        /// </summary>
        /// <param name="eventType">EventType we want to listen</param>
        /// <param name="action">It is the delegate we will execute each time a EvenType is sended.</param>
        public void AddListener(EventTypes eventType, OnEvent action)
        {
            List<OnEvent> onEvents = null;

            // Duplicates are not checked, so a delegate added twice is called twice per event.
            if (events.TryGetValue(eventType, out onEvents))
            {
                onEvents.Add(action);
            }
            else
            {
                onEvents = new List<OnEvent>();
                onEvents.Add(action);
                events.Add(eventType, onEvents);
            }
        }

        /// <summary>
        /// This method will allows us to remove a listener (we will remove a subscribed delegate to an event)
        /// </summary>
        /// <param name="eventType">EventType the delegate will be removed</param>
        /// <param name="action">It is the delegate we will remove from the eventType.</param>
        public void RemoveListener(EventTypes eventType, OnEvent action)
        {
            List<OnEvent> onEvents = null;

            if (events.TryGetValue(eventType, out onEvents))
            {
                // Remove drops only the first matching entry, so a delegate added twice needs two
                // calls.
                if (onEvents.Contains(action))
                {
                    onEvents.Remove(action);
                }
            }
        }

        /// <summary>
        /// This method will remove the elementType and all his callbacks
        /// </summary>
        /// <param name="eventType">EventType wich will be removed</param>
        public void RemoveEvent(EventTypes eventType)
        {
            // Drops every listener for the type. RemoveListener leaves the emptied list in place.
            if (events.ContainsKey(eventType))
            {
                events.Remove(eventType);
            }
        }

        /// <summary>
        /// This method will allows us to send an event
        /// </summary>
        /// <param name="eventType">EventType the event we are sending</param>
        /// <param name="sender">Component, this will be the object who is sending this event</param>
        /// <param name="args">is object that we want to pass along the event </param>
        public void TriggerEvent(EventTypes eventType, Component sender, object args = null)
        {
            List<OnEvent> onEvents = null;

            // Events with no listeners are ignored.
            if (events.TryGetValue(eventType, out onEvents))
            {
                // Count is read on each pass, so a listener added for this type during dispatch is
                // also called this time.
                for (int i = 0; i < onEvents.Count; i++)
                {
                    onEvents[i](sender, eventType, args);
                }
            }
        }
    }
}
