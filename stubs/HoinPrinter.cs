// Stand-in for the Hoin thermal printer's Android library (a device) and the Android classes around
// it: the paired printers come from PAIRED_PRINTERS ("address=name;...", the phone's pairing list),
// and what the paper would show is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// Stands for the Android activity that runs the Unity player.
        /// </summary>
        public static object currentActivity = new object();
    }
}

namespace com.example.hoinprinterlib.module
{
    public class PrinterEvent
    {
    }
}

namespace com.example.hoinprinterlib
{
    public class BluetoothDevice
    {
        readonly string address;
        readonly string name;

        public BluetoothDevice(string address, string name)
        {
            this.address = address;
            this.name = name;
        }

        public string getName()
        {
            return name;
        }

        public string getAddress()
        {
            return address;
        }
    }

    /// <summary>
    /// The Java set of paired devices, in the order of the pairing list.
    /// </summary>
    public class DeviceSet : List<BluetoothDevice>
    {
        public object[] toArray()
        {
            return ToArray();
        }
    }

    public class HoinPrinter
    {
        const int BT_STATE_CONNECTED = 3;
        const int CONNECT_ERROR = 1;
        const int PaperWidth = 32;

        AndroidJavaProxy callback;
        string connectedAddress;
        bool center;

        public static HoinPrinter getInstance(object context, int communicationMode, AndroidJavaProxy callback)
        {
            return new HoinPrinter { callback = callback };
        }

        public DeviceSet getPairedDevice()
        {
            DeviceSet devices = new DeviceSet();
            foreach (string pair in (Environment.GetEnvironmentVariable("PAIRED_PRINTERS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] device = pair.Split('=', 2);
                devices.Add(new BluetoothDevice(device[0], device[1]));
            }
            return devices;
        }

        /// <summary>
        /// Reports the connected state for a paired address, else a connection error.
        /// </summary>
        public void connect(string address)
        {
            if (getPairedDevice().Any(device => device.getAddress() == address))
            {
                connectedAddress = address;
                callback?.Invoke("onState", new object[] { BT_STATE_CONNECTED });
            }
            else
                callback?.Invoke("onError", new object[] { CONNECT_ERROR });
        }

        public void destroy()
        {
            connectedAddress = null;
        }

        public void setCenter(bool center)
        {
            this.center = center;
        }

        /// <summary>
        /// The style flags change only the look of the type, which the console does not show.
        /// </summary>
        public void printText(string text, bool bold, bool underline, bool large, bool feed)
        {
            foreach (string line in text.Split(Environment.NewLine))
                Paper(center ? line.PadLeft((PaperWidth + line.Length) / 2) : line);
        }

        public void printImage(string path, bool scale)
        {
            Paper("[image " + path + "]");
        }

        public void printQRCode(string data)
        {
            Paper("[QR " + data + "]");
        }

        public void testCutting()
        {
            Paper("- - - - - - - cut - - - - - - -");
        }

        void Paper(string line)
        {
            if (connectedAddress != null)
                Console.WriteLine(line);
        }
    }
}
