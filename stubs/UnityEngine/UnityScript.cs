// A plain stand-in for the UnityScript runtime that Unity ships beside its engine.
using System;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Any boxed number as a double.</summary>
        public static double UnboxDouble(object value) { return Convert.ToDouble(value); }
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's untyped, growing array.</summary>
    public class Array
    {
        readonly List<object> items = new List<object>();

        public int length { get { return items.Count; } }

        public void Add(object value) { items.Add(value); }

        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
    }
}
