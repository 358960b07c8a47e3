/*
 * Pulls element content and plain text out of HTML strings with regular expressions, not a parser.
 * The tag, class and tag-plus-class lookups all go through MatchElements, which builds a pattern
 * whose lookbehind and lookahead take in only the text between an opening tag and its closing tag.
 * GetElementById uses its own pattern and returns one match. RemoveHTMLTags reduces markup to
 * trimmed text, and no method keeps state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ETRIMP_BusinessLogic
{
    public class HtmlProcess
    {

        #region 根据ID获取页面元素
        /// <summary> 
        /// 根据Id获取html标签中间元素 
        /// </summary>
        /// <param name="html">页面解析语句</param> 
        /// <param name="id">HTML标签id</param> 
        /// <returns>返回element值</returns> 
        public static string GetElementById(string html, string id)
        {
            // The lookbehind needs a "<", then any text, then id= directly followed by the escaped
            // id and a quote; the match starts at the next ">" and runs lazily to the next "<", so
            // the result keeps both delimiters, like ">text<".
            string pattern = @"(?<=<(?s:.)+id={0}['""].*?)>(?s:.+?)<";
            // Regex.Escape keeps characters such as "." in the id literal before string.Format
            // puts it in at {0}.
            pattern = string.Format(pattern, Regex.Escape(id));
            //初始化正则表达式  
            Match matchResult = Regex.Match(html, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            //开始匹配  
            if (matchResult.Success)
            {
                return matchResult.Value;
            }
            else
            {
                // When nothing matches, the result is an empty string, not null.
                return "";
            }
        }
        #endregion

        #region 根据ClassName获取元素组
        /// <summary>
        /// 根据class获取html元素
        /// </summary>
        /// <param name="html">html文本</param>
        /// <param name="className">class名称</param>
        /// <returns></returns>
        public static string[] GetElementsByClass(string html, string className)
        {
            return MatchElements(html, "", className);
        }
        #endregion

        #region 根据tagName获取元素组
        /// <summary> 
        /// 根据标签名获取html元素 
        /// </summary> 
        /// <param name="html">html文本</param> 
        /// <param name="tagName">标签名称</param> 
        /// <returns></returns> 
        public static string[] GetElementsByTagName(string html, string tagName)
        {
            return MatchElements(html, tagName, "");
        }
        #endregion

        #region 根据tag和class获取元素组
        /// <summary> 
        /// 根据标签和class获取html元素 
        /// </summary> 
        /// <param name="html">html文本</param> 
        /// <param name="className">class名称</param> 
        /// <param name="tagName">标签名称</param> 
        /// <returns></returns> 
        public static string[] GetElementsByTagAndClass(string html, string tagName, string className)
        {
            return MatchElements(html, tagName, className);
        }

        private static string[] MatchElements(string html, string tagName, string className)
        {
            string pattern;
            // An empty string, not null, marks a criterion as unused; if both are empty, the
            // result is an empty array.
            if (tagName != "" && className != "")
            {
                // The class text may appear anywhere in the opening tag, and the content ends at
                // the first closing tag of that name, so "<div class=a><div>x</div>y</div>" yields
                // "<div>x".
                pattern = @"(?<=<{0}[^<]+?{1}[^<]+?>)[\S\s]*?(?=</{0}>)";
                pattern = string.Format(pattern, Regex.Escape(tagName), Regex.Escape(className));
            }
            else if (tagName == "" && className != "")
            {
                // The Tag group holds the text after "<", and the \k<Tag> backreference makes the
                // lookahead need a closing tag with that same text.
                pattern = @"(?<=<(?<Tag>[^<]*?)[^<]+?{0}[^<]+?>).*?(?=</\k<Tag>>)";
                pattern = string.Format(pattern, Regex.Escape(className));
            }
            else if (tagName != "" && className == "")
            {
                // [^<]*? lets the opening tag have attributes or none.
                pattern = @"(?<=<{0}[^<]*?>)[\S\s]*?(?=</{0}>)";
                pattern = string.Format(pattern, Regex.Escape(tagName));
            }
            else
            {
                return new string[] { };
            }
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<string> resultList = new List<string>();
            Match ma = null;
            while (ma == null || ma.Success)
            {
                // The first pass calls Match and later passes call NextMatch, so each search
                // resumes after the previous match and the results never overlap.
                ma = (ma == null ? reg.Match(html) : ma.NextMatch());
                if (!ma.Success)
                {
                    break;
                }
                resultList.Add(ma.Value);
            }
            return resultList.ToArray();
        }
        #endregion

        #region 剥离HTML标记
        /// <summary>
        /// 剥离HTML标记
        /// </summary>
        /// <param name="htmlStream">HTML字符串</param>
        /// <returns></returns>
        public static string RemoveHTMLTags(string htmlStream)
        {
            if (htmlStream == null)
            {
                return null;
            }
            // Script blocks go first, with their contents, because the general tag removal below
            // would leave the script code behind as text.
            htmlStream = Regex.Replace(htmlStream, @"<script(?:(?!</script>).)*(?:.|\n)</script>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Only &nbsp; is turned into a space; other entities stay as written.
            htmlStream = Regex.Replace(htmlStream, "&nbsp;", " ");
            htmlStream = Regex.Replace(htmlStream, @"<(?:.|\n)*?>", "");
            return htmlStream.Trim();
        }
        #endregion
    }
}
