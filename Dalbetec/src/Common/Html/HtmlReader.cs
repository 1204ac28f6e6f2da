/*
 * Splits an HTML string into tag and text items using a tag regex, reporting one item per MoveNext
 * through ElementType, TagType, Text and Attributes. Tags carry their name and an attribute
 * dictionary that ignores letter case; text items carry trimmed text and null attributes. Text
 * before the first tag or after the last one is never reported.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Dalbetec.Common.Html
{
    public class HtmlReader
    {
        private static readonly char[] QUOTES = new char[] { '\'', '"' };

        /// <summary>
        /// A tag is '&lt;', an optional slash, a word, then anything up to '&gt;'. A doctype, whose
        /// '&lt;' is followed by '!', does not match and ends up inside the surrounding text.
        /// </summary>
        private Regex mTagsRegex =
            new Regex("<(\\/?)(\\w+)[^>]*(\\/?)>");

        /// <summary>
        /// Only name=value pairs match. The value is single-quoted, double-quoted, or a run of
        /// non-space characters, so bare names are skipped.
        /// </summary>
        private Regex mAttributesRegex =
            new Regex("[\\w-]+\\s*" +
                      "=\\s*" +
                      "('[^']*'|\"[^\"]*\"|\\S+)");

        private string mInput;
        private Match mCurrentMatch;
        /// <summary>
        /// -1 means the last item reported was a tag, so the text after it still has to be checked;
        /// otherwise it marks where the reported text began.
        /// </summary>
        private int mTextStartIndex;

        private HtmlElementType mCurrElementType;
        private TagType mCurrTagType;
        private string mCurrText;
        private Dictionary<string, string> mAttributes;

        public HtmlReader(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("Input can not be null!");
            }

            mInput = input;
            mCurrentMatch = null;
            mTextStartIndex = -1;
        }

        public bool MoveNext()
        {
            if (mCurrentMatch == null)
            {
                mCurrentMatch = mTagsRegex.Match(mInput);
            }
            else
            {
                // After a tag, look at the text up to the next match; if it is blank, fall through
                // and report that next tag in the same call.
                if (mTextStartIndex == -1)
                {
                    mTextStartIndex = mCurrentMatch.Index + mCurrentMatch.Length;
                    mCurrentMatch = mCurrentMatch.NextMatch();

                    if (mCurrentMatch.Success)
                    {
                        mCurrText = mInput.
                            Substring(mTextStartIndex, mCurrentMatch.Index - mTextStartIndex).Trim();

                        if (!string.IsNullOrEmpty(mCurrText))
                        {
                            mCurrElementType = HtmlElementType.Text;
                            mCurrTagType = TagType.ContentLess;
                            mAttributes = null;
                            // The next match is kept and mTextStartIndex stays set, so the
                            // following call reports that tag directly.
                            return true;
                        }
                    }
                }
            }

            if (!mCurrentMatch.Success)
            {
                return false;
            }

            mCurrElementType = HtmlElementType.Tag;
            ParseCurrentMatch();
            mTextStartIndex = -1;
            return true;
        }

        /// <summary>
        /// For a closing tag, strips '&lt;/' and '&gt;'. Otherwise, skips whitespace backward from
        /// the character before '&gt;', and a slash there marks a content-less tag and is dropped.
        /// So &lt;br /&gt; gives br and ContentLess, and &lt;a href=x &gt; gives 'a href=x' and
        /// Open.
        /// </summary>
        public string ParseTag(string tag, out TagType tagType)
        {
            tagType = TagType.Open;

            if (tag.StartsWith("</"))
            {
                tagType = TagType.Close;
                return tag.Substring(2, tag.Length - 3).Trim();
            }

            var tagArr = tag.ToCharArray();
            int end = tagArr.Length - 2;

            for (; end > 0 && Char.IsWhiteSpace(tagArr[end]); end--) ;

            if (tagArr[end] == '/')
            {
                tagType = TagType.ContentLess;
            }
            else
            {
                end++;
            }

            return tag.Substring(1, end - 1).Trim();
        }

        /// <summary>
        /// Returns the text up to its first whitespace, or the whole text when it has none or
        /// starts with whitespace, so 'a href=x' gives 'a'.
        /// </summary>
        public string ParseTagName(string text)
        {
            var en = -1;
            var s = text;
            for (var i = 0; i < s.Length; i++)
            {
                if (Char.IsWhiteSpace(s[i])) break;
                en++;
            }

            return en != -1 ? text.Substring(0, en + 1) : text;
        }

        /// <summary>
        /// Runs over the whole tag text, including the name, which is skipped because it has no
        /// '='; empty text gives an empty dictionary.
        /// </summary>
        public Dictionary<string, string> ParseAttributes(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException();
            }

            var attr = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);

            if (text == string.Empty)
            {
                return attr;
            }

            foreach (Match match in mAttributesRegex.Matches(text))
            {

                // When the same name comes twice in any letter case, the first one is kept.
                var delim = match.Value.IndexOf('=');
                var name = match.Value.Substring(0, delim).Trim();
                string value;

                // Quotes are stripped and inner spaces kept, so title="a b" gives a b; an unquoted
                // value is trimmed.
                if (match.Value.EndsWith("\"") || match.Value.EndsWith("'"))
                {
                    var attrStart = match.Value.IndexOfAny(QUOTES, delim);
                    value = match.Value.Substring(attrStart + 1, match.Value.Length - attrStart - 2);
                }
                else
                {
                    value = match.Value.Substring(delim + 1).Trim();
                }

                if (!attr.ContainsKey(name))
                {
                    attr.Add(name, value);
                }
            }

            return attr;

        }

        private void ParseCurrentMatch()
        {
            var tag = ParseTag(mCurrentMatch.Value, out mCurrTagType);
            mCurrText = ParseTagName(tag);
            mAttributes = ParseAttributes(tag);
        }

        public HtmlElementType ElementType
        {
            get { return mCurrElementType; }
        }

        public TagType TagType
        {
            get { return mCurrTagType; }
        }

        public string Text
        {
            get { return mCurrText; }
        }

        public Dictionary<string, string> Attributes
        {
            get { return mAttributes; }
        }
    }
}
