/*
 * Reads a tree of threshold steps from XML. A threshold has a topic and an ordered list of steps
 * carrying value, mode, compareTo and text, and a step may hold a nested threshold in next.
 * ReadFromXml takes the topic, then readStep reads nodes until a threshold end tag, recursing into
 * nested thresholds. Copies of the struct share one steps list.
 */
using System;
using System.Collections;
using System.Xml;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct Threshold
    {
        public string topic;
        public ArrayList steps;

        public Threshold(string _topic)
        {
            steps = new ArrayList();
            topic = _topic;
        }

        public void ReadFromXml(XmlReader xr)
        {
            // Without a topic attribute nothing more is read, and steps stays as constructed.
            if (xr.MoveToAttribute("topic"))
            {
                topic = xr.Value;
                readStep(xr);
            }
        }

        void readStep(XmlReader xr)
        {
            Step step = new Step ();
            // A nested threshold consumes its own end tag during recursion, so this loop stops at
            // the end tag of its own threshold.
            while (xr.Read() && !(xr.NodeType == XmlNodeType.EndElement && xr.LocalName == "threshold"))
            {
                switch (xr.LocalName)
                {
                    case "step":
                        step = new Step();
                        if (xr.MoveToAttribute("value"))
                        {
                            step.value = xr.Value;
                        }
                        if (xr.MoveToAttribute("mode"))
                        {
                            step.mode = xr.Value;
                        }
                        if (xr.MoveToAttribute("compareTo"))
                        {
                            step.compareTo = xr.Value;
                        }
                        break;
                    // A step is added to the list when its text element is read; ReadElementString
                    // moves past that element.
                    case "text":
                        step.text = xr.ReadElementString();
                        steps.Add(step);
                        xr.MoveToContent();
                        break;
                    // The step is added first to get its index, next is set after the recursive
                    // read, and the updated step is stored back at that index.
                    case "threshold":
                        int i = steps.Add(step);
                        Threshold th = new Threshold("");
                        th.ReadFromXml(xr);
                        step.next = th;
                        steps[i] = step;
                        break;
                }
            }
        }
    }
}
