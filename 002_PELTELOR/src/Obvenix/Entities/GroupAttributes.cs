/*
 * Option groups on a profile property. Items lists the options as "key=value" (an entry without
 * "=" is its own value); the key is the option's caption, the value what a check box reports.
 */
using System;
using System.Collections.Generic;

namespace Obvenix.Entities
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RadioButtonGroupAttribute : Attribute
    {
        public string Label { get; set; }

        public int TabIndex { get; set; }

        public string[] Items { get; set; }

        public IDictionary<string, string> DataSource
        {
            get
            {
                Dictionary<string, string> source = new Dictionary<string, string>();
                if (Items != null)
                {
                    foreach (string item in Items)
                    {
                        int split = item.IndexOf('=');
                        if (split < 0)
                            source[item] = item;
                        else
                            source[item.Substring(0, split)] = item.Substring(split + 1);
                    }
                }
                return source;
            }
        }
    }

    /// <summary>
    /// 多选组特性；MinSelectedAmount 为最少选中项数。
    /// </summary>
    public class CheckBoxGroupAttribute : RadioButtonGroupAttribute
    {
        public int MinSelectedAmount { get; set; }
    }
}
