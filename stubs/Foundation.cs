// Stand-in for Xamarin.Mac's Foundation where there is no macOS: only the members that src/ calls.
using System;
using System.Reflection;

namespace Foundation
{
    public class NSObject : IDisposable
    {
        public NSObject()
        {
        }

        public NSObject(IntPtr handle)
        {
        }

        public void Dispose()
        {
        }

        // Key-value coding: the outlet property of that name.
        public NSObject ValueForKey(NSString key)
        {
            PropertyInfo property = OutletProperty(key.ToString());
            // An unknown key gives null here, unlike Cocoa key-value coding, which raises an
            // undefined-key exception.
            return property == null ? null : (NSObject)property.GetValue(this);
        }

        internal PropertyInfo OutletProperty(string name)
        {
            return GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }
    }

    public class NSString : NSObject
    {
        private readonly string text = "";

        public NSString()
        {
        }

        private NSString(string text)
        {
            this.text = text;
        }

        public static explicit operator NSString(string text)
        {
            return text == null ? null : new NSString(text);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class NSBundle : NSObject
    {
    }

    public class NSNotification : NSObject
    {
    }

    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class OutletAttribute : Attribute
    {
    }

    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }
}
