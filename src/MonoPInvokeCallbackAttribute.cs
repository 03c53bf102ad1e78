/*
 * Marks methods as native-to-managed callbacks; the constructor ignores its Type argument.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {

    }
}
