/*
 * Builds an HtmlDocument tree from HtmlReader items, using a list as a stack of open elements with
 * the innermost at index 0. Text and tags become children of the innermost open element, and only
 * opening tags are pushed. For <p>Hi <b>there</b></p>, p becomes root, Hi and b are its children,
 * and there is b's child.
 */
using System;
using System.Collections.Generic;

namespace Dalbetec.Common.Html.DOM
{
    public class HtmlParser
    {
        public HtmlDocument Parse(string input)
        {
            List<HtmlElement> stack = new List<HtmlElement>();
            HtmlDocument htmlDoc = new HtmlDocument();
            HtmlReader reader = new HtmlReader(input);

            while (reader.MoveNext())
            {
                switch (reader.ElementType)
                {
                case HtmlElementType.Text:
                    // Text that appears while no element is open is dropped.
                    if (stack.Count > 0)
                        stack[0].Children.Add(new HtmlElement(reader.Text, HtmlElementType.Text));
                    break;
                case HtmlElementType.Tag:
                    if (reader.TagType == TagType.Close)
                    {
                        // Only the matching entry leaves the stack; elements opened after it stay
                        // open.
                        RemoveFromStack(stack, reader.Text); 
                    }
                    else
                    {
                        HtmlElement newElement = CreateTagElement(htmlDoc, reader.Text, 
                            CreateAttributesMap(reader.Attributes));

                        if (stack.Count > 0)
                        {
                            stack[0].Children.Add(newElement);
                        }
                        else if (htmlDoc.RootElement == null)
                        {
                            htmlDoc.RootElement = newElement;
                        }

                        // Content-less tags are attached but never pushed, so nothing nests inside
                        // them.
                        if (reader.TagType == TagType.Open)
                            stack.Insert(0, newElement);
                    }
                    break;
                }
            }

            return htmlDoc;
        }

        private HtmlAttributesMap CreateAttributesMap(Dictionary<string, string> attr)
        {
            if (attr == null)
            {
                return null;
            }

            var attrMap = new HtmlAttributesMap();

            foreach (var key in attr.Keys)
            {
                attrMap.Add(new HtmlAttribute(key, attr[key]));
            }

            return attrMap;
        }

        /// <summary>
        /// Searches from the innermost entry with a case-sensitive name match; a closing tag with
        /// no match is ignored.
        /// </summary>
        private void RemoveFromStack(List<HtmlElement> stack, string tagName)
        {
            HtmlElement item = null;

            foreach (HtmlElement e in stack)
            {
                if (e.Text == tagName)
                {
                    item = e;
                    break;
                }
            }

            if (item != null)
            {
                stack.Remove(item);
            }
        }

        /// <summary>
        /// Checks the name regardless of case. Each head replaces doc.Head, and a meta is also
        /// recorded in the current head if one was already seen.
        /// </summary>
        private HtmlElement CreateTagElement(HtmlDocument doc, string tagName, HtmlAttributesMap attributes)
        {
            var tn = tagName.ToLower();

            if (tn == "head")
            {
                var head = new HtmlHead(tagName, attributes);
                doc.Head = head;
                return head;
            }

            var el = new HtmlElement(tagName, HtmlElementType.Tag, attributes);

            if (tn == "meta" && doc.Head != null)
            {
                doc.Head.AddMetaTag(el);
            }

            return el;
        }
    }
}
