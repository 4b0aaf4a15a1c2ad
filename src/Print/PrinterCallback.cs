/*
 * Bridges the Java printer library's callback interface to C#: the proxy implements the named Java
 * interface, and Java's onState, onError and onEvent calls reach the matching methods here by
 * name, each forwarding to its delegate when one was given. PrinterEvent binds the Java event
 * class and holds its code and payload.
 */
using UnityEngine;
using System;

namespace Assets.scripts.Print
{
    public class PrinterCallback : AndroidJavaProxy
    {
        Action<int> actionOnState;
        Action<int> actionOnError;
        Action<PrinterEvent> actionOnEvent;

        public PrinterCallback(Action<int> actionOnState, Action<int> actionOnError, Action<PrinterEvent> actionOnEvent) : base("com.example.hoinprinterlib.module.PrinterCallback")
        {
            this.actionOnState = actionOnState;
            this.actionOnError = actionOnError;
            this.actionOnEvent = actionOnEvent;
        }

        public void onState(int state)
        {
            if (actionOnState != null)
                actionOnState(state);
        }

        public void onError(int errorCode)
        {
            if (actionOnError != null)
                actionOnError(errorCode);
        }

        public void onEvent(PrinterEvent printerEvent)
        {
            if (actionOnEvent != null)
                actionOnEvent(printerEvent);
        }
    }

    public class PrinterEvent : AndroidJavaClass
    {
        public int Event;
        public object Object;

        public PrinterEvent(int Event, object Object) : base("com.example.hoinprinterlib.module.PrinterEvent")
        {
            this.Event = Event;
            this.Object = Object;
        }
    }
}
