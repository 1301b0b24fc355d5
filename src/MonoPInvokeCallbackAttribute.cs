/*
 * Empty attribute whose constructor takes a Type and keeps nothing; it only tags its target.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
