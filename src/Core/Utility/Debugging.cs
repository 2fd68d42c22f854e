using System;
using System.Diagnostics;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// Assertions for conditions a caller must already guarantee. A failed assertion is logged with
    /// its stack and the program goes on: they are checks for developers, not argument exceptions.
    /// </summary>
    public static class Debugging
    {
        public static void AssertObject(object value, string message)
        {
            if (value == null)
                Fail(message);
        }

        public static void AssertString(string value, string message)
        {
            if (string.IsNullOrEmpty(value))
                Fail(message);
        }

        public static void AssertCondition(bool condition, string message)
        {
            if (!condition)
                Fail(message);
        }

        public static void CheckCondition(bool condition)
        {
            if (!condition)
                Fail("Condition failed.");
        }

        private static void Fail(string message)
        {
            Log.Error("Assertion failed: " + message + Environment.NewLine + new StackTrace(2, false));
            Debug.WriteLine("Assertion failed: " + message);
        }
    }

    /// <summary>
    /// Marks the places where a type's invariant must hold (its constructors); it checks nothing by
    /// itself, the type's IsValid does.
    /// </summary>
    public static class Contract
    {
        public static void Invariant()
        {
        }
    }

    /// <summary>
    /// The program's exception for states the code does not expect (a new enum value, a frozen
    /// object changed...).
    /// </summary>
    public class IXRARIXException : Exception
    {
        public IXRARIXException(string message) : base(message)
        {
        }

        public IXRARIXException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The messages of an exception and of all its inner exceptions, one a line.
        /// </summary>
        public static string GetExceptionMessages(Exception e)
        {
            var text = new System.Text.StringBuilder();
            for (var current = e; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                    text.AppendLine();
                text.Append(current.Message);
            }
            return text.ToString();
        }
    }
}
