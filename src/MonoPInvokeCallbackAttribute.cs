using System;
using System.Runtime.CompilerServices;
using AOT;
using UnityEngine;

/// <summary>
/// Delegate type for Unity delegate transfers with IL2CPP
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    /// <summary>
    /// The type argument is only there to satisfy the attribute syntax; nothing is stored.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) { }
}
