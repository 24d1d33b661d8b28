// Stand-in for Xamarin.Mac's NSStoryboard where there is no macOS: builds a scene of an Xcode
// storyboard (its controller, text fields and buttons, outlets and actions); no frames or layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSStoryboard : NSObject
    {
        private readonly XDocument document;

        private NSStoryboard(XDocument document)
        {
            this.document = document;
        }

        // Reads name.storyboard beside the program.
        public static NSStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
        {
            // The bundle argument is ignored and the storyboard XML is parsed from the program
            // folder. AppKit loads the compiled storyboard from the given bundle, or from the main
            // bundle for null.
            return new NSStoryboard(XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".storyboard")));
        }

        public NSObject InstantiateControllerWithIdentifier(string identifier)
        {
            XElement scene = document.Descendants("viewController").First(e => (string)e.Attribute("storyboardIdentifier") == identifier);
            string className = (string)scene.Attribute("customClass");
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == className);
            NSViewController controller = (NSViewController)Activator.CreateInstance(type, new object[] { IntPtr.Zero });
            controller.View = new NSView();

            Dictionary<string, NSView> views = new Dictionary<string, NSView>();
            foreach (XElement element in scene.Element("view").Element("subviews").Elements())
            {
                string title = (string)element.Element(element.Name + "Cell")?.Attribute("title") ?? "";
                NSView view;
                if (element.Name == "button")
                {
                    XElement action = element.Descendants("action").First();
                    view = new NSButton { Title = title, Target = controller, Action = new Selector((string)action.Attribute("selector")) };
                }
                else
                    view = new NSTextField { StringValue = title };
                controller.View.subviews.Add(view);
                views[(string)element.Attribute("id")] = view;
            }

            foreach (XElement outlet in scene.Element("connections").Elements("outlet"))
                controller.OutletProperty((string)outlet.Attribute("property")).SetValue(controller, views[(string)outlet.Attribute("destination")]);
            return controller;
        }
    }
}
